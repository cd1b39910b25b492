using System.Collections.Generic;
using System.Linq;
using Torritix.Clarity.MVVM;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// ViewModel class for the System details window.
    /// </summary>
    public class SystemDetailsViewModel : ViewModel
    {
        #region Public Properties

        /// <summary>
        /// The system's components with the versions installed now, asked of the engine at each
        /// read, so a window opened after a flash shows the new versions.
        /// </summary>
        public List<ComponentInfoViewModel> Components
        {
            get
            {
                return MainViewModel.ApiCommand.GetComponentList().Select(item => new ComponentInfoViewModel(item)).ToList();
            }
        }

        #endregion
    }
}
