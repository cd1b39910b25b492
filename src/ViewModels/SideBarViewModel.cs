using System.Windows.Input;
using Torritix.Clarity.MVVM;
using Torritix.FlashUtility.GUI.Views;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// ViewModel class for the side bar: the system's values, its power source and the link to the
    /// System details window.
    /// </summary>
    public class SideBarViewModel : ViewModel
    {
        /// <summary>
        /// Cleared from the worker thread while a flash step runs.
        /// </summary>
        private bool _sysInfo_On = true;

        #region Public Properties

        public bool SysInfo_On
        {
            get { return _sysInfo_On; }
            set
            {
                _sysInfo_On = value;
                RaisePropertyChanged(() => this.SysInfo_On);
            }
        }

        public string ModelName
        {
            get { return MainViewModel.ResourceData.ModelName; }
        }

        public string BiosVersion
        {
            get { return MainViewModel.ResourceData.BiosVersion; }
        }

        public string ModelNumber
        {
            get { return MainViewModel.ResourceData.ModelNumber; }
        }

        public string ServiceTag
        {
            get { return MainViewModel.ResourceData.ServiceTag; }
        }

        /// <summary>
        /// The power source in words: the adapter, or the battery with its charge. Worked out when
        /// a binding reads it, which WPF does on the UI thread.
        /// </summary>
        public string PowerSource
        {
            get
            {
                if (MainViewModel.IsPowerAdapterConnected)
                {
                    return App.TryLoadResource<string>("localPowerSourceAdapter");
                }
                return string.Format(App.TryLoadResource<string>("localPowerSourceBattery"), MainViewModel.BatteryLifePercent);
            }
        }

        #endregion

        /// <summary>
        /// Called by MainViewModel after it has read the power state.
        /// </summary>
        public void UpdateSystemPowerState()
        {
            RaisePropertyChanged(() => this.PowerSource);
        }

        #region CommandSystemInfo

        private DelegateCommand _sysInfoCmd;

        public ICommand SystemInfoCommand
        {
            get
            {
                if (_sysInfoCmd == null)
                {
                    _sysInfoCmd = new DelegateCommand(DoLaunchSystemInfoCommand);
                }
                return _sysInfoCmd;
            }
        }

        private void DoLaunchSystemInfoCommand()
        {
            var details = new SystemDetailsView();
            details.Owner = MainWindow.Instance;
            details.ShowDialog();
        }

        #endregion
    }
}
