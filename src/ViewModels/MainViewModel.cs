/*
 * Central view model for the main window, also serving as a static hub that lazily creates and
 * shares the child view models, the Commands API object and the Resources snapshot. Construction
 * restores the saved window state and size from GUISettings and clamps them to the minimum size.
 * It then reads the power state once and refreshes it on a timer and on power status
 * notifications, all serialized by one lock. The static Updating event carries busy or idle
 * changes into IsApplicationIdle. ApplicationError reports GUI errors and may shut the application
 * down, and two commands open modal settings and help dialogs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading;

using Torritix.Clarity.MVVM;
using Torritix.FlashUtility.Core;
using Torritix.FlashUtility.GUI.Views;
using Torritix.Clarity.Controls;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// ViewModel class for the whole GUI.
    /// </summary>
    public class MainViewModel : ViewModel
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently created MainViewModel, or
        /// null before any is created.
        /// </summary>
        private static MainViewModel _instance = null;

        /// <summary>
        /// Created on first read by the static getters below, which take no lock, and then reused
        /// for the life of the process.
        /// </summary>
        private static UpdateViewModel _updateViewModel = null;
        private static SideBarViewModel _sidebarViewModel = null;
        private static SystemDetailsViewModel _sysDetailsViewModel = null;
        private static CommandLineHelpViewModel _commandLineViewModel = null;
        private static CommandLineSettingsViewModel _commandLineSettingsViewModel = null;

        private static Commands _cmd = null;
        private static Resources _resourceData = null;

        // Exposing these states for the GUI to consume and alter UI.
        private static bool _isPowerAdapterConnected = false;
        private static bool _isBatteryPresent = false;
        private static float _batteryLifePercent = 0f;

        #region Power Stats update

        /// <summary>
        /// Timer for power state refresh.
        /// </summary>
        private Timer _timerPowerStateRefresh;

        /// <summary>
        /// Serializes UpdateSystemPowerState between the constructor, thread-pool timer callbacks
        /// and power status notifications.
        /// </summary>
        private System.Object _powerlock = new System.Object();
        private int _intervalPowerStateRefresh = 5120; // 5.12 seconds

        #endregion

        #region Options

        /// <summary>
        /// Start values used when no saved size is restored, as in the Maximized and Minimized
        /// branches of the constructor, before the minimum-size clamp.
        /// </summary>
        private double _width = 1100d;
        private double _height = 650d;
        /// <summary>
        /// The constructor always replaces this and never leaves it Minimized.
        /// </summary>
        private WindowState _winState = WindowState.Minimized;

        #endregion

        /// <summary>
        /// Becomes false or true as Updating events arrive; see MainViewModel_Updating.
        /// </summary>
        private bool _isApplicationIdle = true;

        public MainViewModel()
            : base()
        {
            _instance = this;

            // Maximized restores only the state, and Normal also restores the saved size.
            // Minimized or any other value starts as Normal with the default 1100 x 650, so the
            // window never opens minimized. WindowState is set before the size so the width and
            // height setters see Normal and can persist.
            switch (GUISettings.Default.WindowState)
            {
                case WindowState.Maximized:
                    this.WindowState = GUISettings.Default.WindowState;
                    break;

                case WindowState.Normal:
                    this.WindowState = GUISettings.Default.WindowState;
                    this.WindowWidth = GUISettings.Default.Width;
                    this.WindowHeight = GUISettings.Default.Height;
                    break;

                case WindowState.Minimized:
                default:
                    this.WindowState = WindowState.Normal;
                    break;
            }

            // Clamp to the minimum size. Example: a saved Normal width of 800 with MinWidth 1000
            // is first stored without persisting, because 800 is under the minimum. It is then
            // raised to 1000 here, which is persisted since the state is Normal.
            if (this.WindowWidth < this.MinWidth)
            {
                this.WindowWidth = this.MinWidth;
            }

            if (this.WindowHeight < this.MinHeight)
            {
                this.WindowHeight = this.MinHeight;
            }

            // Sets the message box default title from ApplicationTitle, which queries string
            // resource 1 on every read.
            SetupResources();

            // Reads the power state synchronously once, which also creates the SideBar view model
            // on first use, so the UI has values before the first timer tick.
            UpdateSystemPowerState();
            // Start the periodic refresh after one interval
            _timerPowerStateRefresh = new Timer(this.UpdateSystemPowerState, null, Timeout.Infinite, Timeout.Infinite);
            // Created stopped with Infinite times and started here: the first tick comes after
            // 5120 ms, then every 5120 ms on a thread-pool thread, which is why
            // UpdateSystemPowerState takes a lock.
            _timerPowerStateRefresh.Change(_intervalPowerStateRefresh, _intervalPowerStateRefresh);
            
            // Power status notifications call Watch_OnPowerStatusChanged, which runs the same
            // refresh outside the timer schedule.
            ApiCommand.SetupPowerStatusWatch(Watch_OnPowerStatusChanged);

            // The shutdown handler disposes the timer. Subscribing to the static Updating event
            // keeps this instance reachable from it.
            App.OnShutdown += MainViewModel_OnApplicationShutdown;
            Updating += MainViewModel_Updating;
        }

        private void SetupResources()
        {
            Torritix_MessageBox.DefaultTitle = this.ApplicationTitle;
        }

        /// <summary>
        /// Update the four properties of this class:
        /// <see cref="IsPowerAdapterConnected"/> <see cref="IsBatteryPresent"/> <see cref="BatteryLifePercent"/> <see cref="SideBarViewModel.UpdateSystemPowerState()"/>
        /// </summary>
        /// <param name="state">timer state object, unused.</param>
        private void UpdateSystemPowerState(object state = null)
        {
            // Monitor.Enter with a ref flag sets lockTaken only when the lock is acquired, so the
            // finally block releases it only in that case, even if Enter itself is interrupted.
            var lockTaken = false;
            var powerLock = this._powerlock;

            try
            {
                Monitor.Enter(powerLock, ref lockTaken);
                // Call into torritix_com_api to retreive system power state:
                IsPowerAdapterConnected = ApiCommand.IsSystemPowerAdapterConnected();
                IsBatteryPresent = ApiCommand.IsBatteryPresent();
                // Without a battery the percentage is forced to 0 instead of asking the API.
                if (IsBatteryPresent)
                {
                    // The API value is multiplied by 100, so a reading of 0.42 is stored as 42.
                    BatteryLifePercent = ApiCommand.BatteryLifePercent() * 100.0f;
                }
                else
                {
                    BatteryLifePercent = 0f;
                }
                // Runs inside the lock so the side bar sees the three static values just written
                // by this same refresh.
                SideBar.UpdateSystemPowerState();
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(powerLock); }
            }
        }

        #region static properties

        /// <summary>
        /// The current instance of the main view model.
        /// </summary>
        public static MainViewModel Instance
        {
            get { return _instance; }
        }

        #region UI views Model access Properties

        /// <summary>
        /// Each of these getters creates its view model on the first read and returns the same
        /// object afterwards; nothing resets these fields.
        /// </summary>
        public static UpdateViewModel Update
        {
            get
            {
                if (_updateViewModel == null)
                {
                    _updateViewModel = new UpdateViewModel();
                }
                return _updateViewModel;
            }
        }

        public static SideBarViewModel SideBar
        {
            get
            {
                if (_sidebarViewModel == null)
                {
                    _sidebarViewModel = new SideBarViewModel();
                }
                return _sidebarViewModel;
            }
        }

        public static SystemDetailsViewModel SystemDetails
        {
            get
            {
                if (_sysDetailsViewModel == null)
                {
                    _sysDetailsViewModel = new SystemDetailsViewModel();
                }
                return _sysDetailsViewModel;
            }
        }

        public static CommandLineHelpViewModel CommandLine
        {
            get
            {
                if (_commandLineViewModel == null)
                {
                    _commandLineViewModel = new CommandLineHelpViewModel();
                }
                return _commandLineViewModel;
            }
        }

        public static CommandLineSettingsViewModel CommandLineSettings
        {
            get
            {
                if (_commandLineSettingsViewModel == null)
                {
                    _commandLineSettingsViewModel = new CommandLineSettingsViewModel();
                }
                return _commandLineSettingsViewModel;
            }
        }

        #endregion

        /// <summary>
        /// Setting up <see cref="MainViewModel.ApiCommand"/>
        /// </summary>
        public static Commands ApiCommand
        {
            get
            {
                // Shared by Resources, this class and the power refresh; created on the first
                // read.
                if (_cmd == null)
                {
                    _cmd = new Commands();
                }
                return _cmd;
            }
        }

        /// <summary>
        /// Get/Retreive the single object of <see cref="Resources"/> for a static resource.
        /// </summary>
        public static Resources ResourceData
        {
            get
            {
                // Creating Resources queries the system through ApiCommand once; later reads reuse
                // that snapshot.
                if (_resourceData == null)
                {
                    _resourceData = new Resources();
                }
                return _resourceData;
            }
        }

        /// <summary>
        /// Check if power adapter is connected.
        /// </summary>
        public static bool IsPowerAdapterConnected
        {
            // Written only by UpdateSystemPowerState, under its lock. No change notification is
            // raised, so readers see new values on their next read.
            get { return _isPowerAdapterConnected; }
            private set { _isPowerAdapterConnected = value; }
        }
        /// <summary>
        /// Check if battery is present.
        /// </summary>
        public static bool IsBatteryPresent
        {
            get { return _isBatteryPresent; }
            private set { _isBatteryPresent = value; }
        }
        /// <summary>
        /// Check battery life percentage.
        /// </summary>
        public static float BatteryLifePercent
        {
            get { return _batteryLifePercent; }
            private set { _batteryLifePercent = value; }
        }

        #endregion

        public static event EventHandler OnSystemInventoryChanged;

        #region Updating

        public static event EventHandler<BoolEvent> Updating;

        /// <summary>
        /// Raises Updating for all subscribers; a State of true marks the application idle through
        /// MainViewModel_Updating, and false marks it busy. Does nothing when there are no
        /// subscribers.
        /// </summary>
        public static void NotUpdating(object sender, BoolEvent e)
        {
            if (Updating != null)
            {
                Updating(sender, e);
            }
        }
        #endregion

        private void MainViewModel_OnApplicationShutdown(object sender, EventArgs ea)
        {
            // Stops further power refresh ticks; the timer is not restarted afterwards.
            _timerPowerStateRefresh.Dispose();
        }

        private void MainViewModel_Updating(object sender, BoolEvent e)
        {
            IsApplicationIdle = e.State;
        }


        /// <summary>
        /// Error reporting mechanism for all error reporting from the GUI
        /// </summary>
        /// <param name="error">Error exception object for the error being reported</param>
        /// <param name="location">Location of the error</param>
        public static void ApplicationError(Exception error, string location, ApplicationErrorType type = ApplicationErrorType.Error, bool alert = true)
        {
            try
            {
                // The inner catch swallows failures from resource lookup or the message box, so
                // the finally block below still runs.
                try
                {
                    string msg = (string)App.Current.FindResource(ApplicationErrorType.FatalError != type ? "localLogApplicationError" : "localLogApplicationFatalError");
                    // A dialog is shown when alert is true or the error is fatal, and only once a
                    // main window exists. For example, a fatal error with alert false still shows
                    // one.
                    if (alert ||
                       (ApplicationErrorType.FatalError == type))
                    {
                        if (App.Current.MainWindow != null)
                        {
                            var errorMsg = msg;
                            // msg now switches to the action text, while the log text passes as
                            // the first argument to the message box.
                            msg = (string)App.Current.FindResource(
                                ApplicationErrorType.FatalError != type ? "localApplicationActionError" : "localFatalApplicationError");

                            Torritix_MessageBox.Show(
                                errorMsg,
                                msg,
                                MessageBoxButton.OK,
                                MessageBoxImage.Error,
                                MessageBoxResult.None,
                                false
                                );
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs even when showing the dialog failed: a fatal error always attempts shutdown
                // with the FatalError return code, and other types return normally.
                if (ApplicationErrorType.FatalError == type)
                {
                    try
                    {
                        App.Current.Shutdown((int)App.ReturnCodes.FatalError);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region IViewModel Interface Properties

        public string ApplicationTitle
        {
            get
            {
                // Queried on every read, not cached.
                string val = null;
                Commands.GetStringResource(1, ref val);
                return val;
            }
        }

        public string Version
        {
            get
            {
                string val = default(string);
                string str = default(string);
                // Returns null unless the lookup reports Success. The getter queries afresh on
                // each read, which RefreshVersion relies on.
                var err = Commands.GetStringResource(2147483658u, ref str);
                if (err == (uint)ApplicationExitCode.Success)
                {
                    val = str;
                }
                return val;
            }
        }

        public void RefreshVersion()
        {
            // Raising PropertyChanged makes bindings call the Version getter again and pick up a
            // fresh lookup.
            this.RaisePropertyChanged(() => this.Version);
        }

        #region UI Bound Properties
        /// <summary>
        /// Minimum window width.
        /// </summary>
        public double MinWidth
        {
            get { return InternalSettings.Default.MainWindowMinWidth; }
        }
        /// <summary>
        /// Window width getter/setter
        /// </summary>
        public double WindowWidth
        {
            get { return _width; }
            set
            {
                _width = value;
                RaisePropertyChanged(() => this.WindowWidth);
                // Persists only a Normal-state width at or above the minimum, so a maximized size
                // or an undersized value never replaces the saved normal width. The field and
                // notification update regardless.
                if ((this.WindowState == WindowState.Normal) && (value >= this.MinWidth))
                {
                    GUISettings.Default.Width = value;
                }
            }
        }
        /// <summary>
        /// Minimum window height.
        /// </summary>
        public double MinHeight
        {
            get { return InternalSettings.Default.MainWindowMinHeight; }
        }
        public double WindowHeight
        {
            get { return _height; }
            set
            {
                _height = value;
                RaisePropertyChanged(() => this.WindowHeight);
                // Same rule as WindowWidth, applied to the saved height.
                if ((this.WindowState == WindowState.Normal) && value >= MinHeight)
                {
                    GUISettings.Default.Height = value;
                }
            }
        }

        /// <summary>
        /// Window state getter/setter
        /// </summary>
        public WindowState WindowState
        {
            get { return _winState; }
            set
            {
                _winState = value;
                RaisePropertyChanged(() => this.WindowState);
                // Every state is persisted, Minimized included; the constructor turns a saved
                // Minimized back into Normal at the next start.
                GUISettings.Default.WindowState = value;

            }
        }

        public bool IsApplicationIdle
        {
            get { return _isApplicationIdle; }
            private set
            {
                // Notifies only on an actual change, so repeated Updating events with the same
                // State raise nothing.
                if (value != _isApplicationIdle)
                {
                    _isApplicationIdle = value;
                    RaisePropertyChanged(() => this.IsApplicationIdle);
                }
            }
        }
        #endregion
        #endregion

        #region Watch Response functions

        private void Watch_OnPowerStatusChanged()
        {
            this.UpdateSystemPowerState();
        }

        #endregion

        #region Command Behaviours

        #region CommandSettings

        private DelegateCommand _settingsCmd;

        public ICommand SettingsCommand
        {
            get
            {
                if (_settingsCmd == null)
                {
                    // Built once on first read; CanLaunchSettingsCommand decides whether the
                    // command can execute.
                    _settingsCmd = new DelegateCommand((DoLaunchSettingsCommand), (CanLaunchSettingsCommand), false);
                }
                return _settingsCmd;
            }
        }

        private void DoLaunchSettingsCommand()
        {
            // Opens a modal dialog owned by the main window; ShowDialog blocks until it closes.
            var settings = new CommandLineSettingsView();
            settings.Owner = MainWindow.Instance;
            settings.ShowDialog();
        }

        private bool CanLaunchSettingsCommand()
        {
            // Availability follows the update view model's CommandSettings_Enabled flag.
            return Update.CommandSettings_Enabled;
        }

        #endregion

        #region CommandHelp

        private DelegateCommand _helpCmd;

        public ICommand ViewHelpCommand
        {
            get
            {
                if (_helpCmd == null)
                {
                    _helpCmd = new DelegateCommand((DoLaunchHelpCommand), (CanLaunchHelpCommand), false);
                }
                return _helpCmd;
            }
        }

        private void DoLaunchHelpCommand()
        {
            // Same modal pattern as the settings dialog, with the help view.
            var help = new CommandLineHelpView();
            help.Owner = MainWindow.Instance;
            help.ShowDialog();
        }

        private bool CanLaunchHelpCommand()
        {
            return Update.Header_Enabled;
        }

        #endregion
        #endregion

        #region MenuWrapper Control's Related Content

        public bool CanClose
        {
            // Closing uses the same Header_Enabled flag that gates the help command.
            get { return Update.Header_Enabled; }
        }
        #endregion

        #region Localization props
        /// <summary>
        /// MenuWrapper::Settings_Command_Display
        /// </summary>
        public string localSettings
        {
            get { return null; }
        }
        /// <summary>
        /// MenuWrapper::Help_Command_Display
        /// </summary>
        public string localHelp
        {
            get { return null; }
        }
        /// <summary>
        /// MenuWrapper::Close_Command_Display
        /// </summary>
        public string localClose
        {
            get { return null; }
        }
        /// <summary>
        /// MenuWrapper::Minimize_Command_Display
        /// </summary>
        public string localMinimize
        {
            get { return null; }
        }
        /// <summary>
        /// [ControlRootWindow]::MaximizeButton_Tooltip_Text
        /// </summary>
        public string localMaximize
        {
            get { return null; }
        }
        /// <summary>
        /// [ControlRootWindow]::RestoreButton_Tooltip_Text
        /// </summary>
        public string localRestore
        {
            get { return null; }
        }

        #endregion
    }
}
