using Torritix.Clarity.MVVM;
using Torritix.FlashUtility.ComponentInformation;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// One firmware component as the update page and the System details window list it.
    /// </summary>
    public class ComponentInfoViewModel : ViewModel
    {
        private int _index;
        private string _name;
        private string _installedVersion;
        private string _newVersion;
        private UpdateStatus _status;

        public ComponentInfoViewModel(ComponentInfoItem item)
        {
            _index = item.Index;
            _name = item.Name;
            _installedVersion = item.InstalledVersion;
            _newVersion = item.NewVersion;
        }

        #region Public Properties

        /// <summary>
        /// The engine's index of the component, which its status reports name.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string InstalledVersion
        {
            get { return _installedVersion; }
        }

        public string NewVersion
        {
            get { return _newVersion; }
        }

        /// <summary>
        /// Set from the engine's reports while the flash process runs.
        /// </summary>
        public UpdateStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => this.Status);
            }
        }

        #endregion
    }
}
