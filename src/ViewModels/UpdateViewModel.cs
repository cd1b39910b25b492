/*
 * Backs the update page: it holds the flags that show, hide and enable parts of the page, the
 * label texts read by numeric resource ID, the list of components, and the commands that exit,
 * restart or start the flash. Most show/hide flags are static fields, so every instance of the
 * class shares them, while change notifications come only from the instance whose setter ran. Each
 * label getter asks Commands.GetStringResource for its text on first read and keeps it only when
 * the returned code equals ApplicationExitCode.Success, so a failed lookup is retried on the next
 * read. Initialize has to run on the UI thread before anything else, because it captures that
 * thread's dispatcher. The update command starts a worker thread. That thread disables the header,
 * the command settings and the side-bar system-info pane through MainViewModel, blocks in
 * Commands.FlashProcessDispatcher, passes the resulting flag to MainWindow.ProcessFlag and then
 * enables those controls again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;
using Torritix.Clarity;
using Torritix.Clarity.MVVM;
using Torritix.FlashUtility.Core;
using Torritix.FlashUtility.ComponentInformation;
using static Torritix.FlashUtility.Interop.COMInterop;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// This handles all the activity on the update page
    /// </summary>
    public class UpdateViewModel : ViewModel
    {
        /// <summary>
        /// Set once by Initialize from the dispatcher of the thread that called it.
        /// </summary>
        private Dispatcher _uiDispatcher;
        /// <summary>
        /// Guards Initialize so that only its first call captures the dispatcher and resets the
        /// progress text. Later calls return at once.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// These flags are static and shared by every instance. Their starting values give the
        /// first-run layout: the header is shown and enabled, the command settings are enabled, the
        /// description is shown, the box read by Restart is checked, and every other part of the
        /// page is hidden.
        /// </summary>
        private static bool notUpdating = true;
        private static bool componentList_On = false;
        private static bool confirm_On = false;
        private static bool exit_On = false;
        private static bool update_On = false;
        private static bool restart_On = false;
        private static bool header_On = true;
        private static bool header_Enabled = true;
        /// <summary>
        /// Public as well as static, so other code can write this field directly. A direct write
        /// skips the change notification that CommandSettings_Enabled raises.
        /// </summary>
        public static bool commandSettings_Enabled = true;
        private static bool description_On = true;
        private static bool bitlockerSuspend_On = false;
        private static bool bitlockerSuspend_IsChecked = true;
        private static bool preUpdateWarning_On = false;
        private static bool installingHeading_On = false;
        private static bool complete_On = false;
        private static bool progress_On = false;
        private static bool progressHeading_On = false;
        private static bool password_On = false;
        private static bool finishList_On = false;
        /// <summary>
        /// Static, so EraseCollection calls on any instance are serialized, even though each
        /// instance owns its own _componentList.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Plain storage with no change notification, so a binding to Index does not refresh when
        /// the value changes.
        /// </summary>
        private int index; 
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Reads and writes the shared static field. Writing through one instance notifies only
        /// that instance's bindings.
        /// </summary>
        public bool NotUpdating
        {
            get { return notUpdating; }
            set
            {
                notUpdating = value;
                RaisePropertyChanged(() => NotUpdating);
            }
        }

        /// <summary>
        /// Same pattern as NotUpdating: a shared static field plus a notification on the instance
        /// whose setter ran.
        /// </summary>
        public bool ComponentList_On
        {
              get { return componentList_On; }
              set
              {
                  componentList_On = value;
                  RaisePropertyChanged(() => ComponentList_On);
              }
        }

        public bool Confirm_On
        {
              get { return confirm_On; }
              set
              {
                  confirm_On = value;
                  RaisePropertyChanged(() => Confirm_On);
              }
        }

        public bool Exit_On
        {
              get { return exit_On; }
              set
              {
                  exit_On = value;
                  RaisePropertyChanged(() => Exit_On);
              }
        }

        /// <summary>
        /// LoadComponentList sets this to false on MainViewModel.Update when the component query
        /// returns nothing or throws.
        /// </summary>
        public bool Update_On
        {
              get { return update_On; }
              set
              {
                  update_On = value;
                  RaisePropertyChanged(() => Update_On);
              }
        }

        public bool Restart_On
        {
              get { return restart_On; }
              set
              {
                  restart_On = value;
                  RaisePropertyChanged(() => Restart_On);
              }
        }

        public bool Header_On
        {
              get { return header_On; }
              set
              {
                  header_On = value;
                  RaisePropertyChanged(() => Header_On);
              }
        }

        /// <summary>
        /// Besides notifying, the setter forwards the new state to MainViewModel.NotUpdating with
        /// this instance as sender. RunUpdate sets it to false before the flash and to true
        /// afterwards, so that handler hears of both changes.
        /// </summary>
        public bool Header_Enabled
        {
              get { return header_Enabled; }
              set
              {
                  header_Enabled = value;
                  RaisePropertyChanged(() => Header_Enabled);

                        // The BoolEvent always carries the same value as the new flag: false when
                        // the header is disabled, true when it is enabled.
                        if(header_Enabled == false)
                        {
                            MainViewModel.NotUpdating(this, new BoolEvent(false));
                        }
                        else
                        {
                            MainViewModel.NotUpdating(this, new BoolEvent(true));
                        }

                }
        
        }

        /// <summary>
        /// RunUpdate turns this off for the length of the flash and back on afterwards, through
        /// MainViewModel.Update.
        /// </summary>
        public bool CommandSettings_Enabled
        {
            get { return commandSettings_Enabled; }
            set
            {
                commandSettings_Enabled = value;
                RaisePropertyChanged(() => CommandSettings_Enabled);
            }
        }
        
        public bool Description_On
        {
            get { return description_On; }
            set
            {
                description_On = value;
                RaisePropertyChanged(() => Description_On);
            }
        }

        public bool BitlockerSuspend_On
        {
            get { return bitlockerSuspend_On; }
            set
            {
                bitlockerSuspend_On = value;
                RaisePropertyChanged(() => BitlockerSuspend_On);
            }
        }

        /// <summary>
        /// Restart reads this to choose between the two exit flag values it can pass. It starts as
        /// true.
        /// </summary>
        public bool BitlockerSuspend_IsChecked
        {
                  get { return bitlockerSuspend_IsChecked; }
                  set
                  {
                      bitlockerSuspend_IsChecked = value;
                      RaisePropertyChanged(() => BitlockerSuspend_IsChecked);
                  }
        }


        public bool PreUpdateWarning_On
        {
                  get { return preUpdateWarning_On; }
                  set
                  {
                      preUpdateWarning_On = value;
                      RaisePropertyChanged(() => PreUpdateWarning_On);
                  }
        }

        public bool InstallingHeading_On
        {
                  get { return installingHeading_On; }
                  set
                  {
                      installingHeading_On = value;
                      RaisePropertyChanged(() => InstallingHeading_On);
                  }

        }

        public bool Complete_On
        {
              get { return complete_On; }
              set
              {
                  complete_On = value;
                  RaisePropertyChanged(() => Complete_On);
              }

        }

        public bool Progress_On
        {
              get { return progress_On; }
              set
              {
                  progress_On = value;
                  RaisePropertyChanged(() => Progress_On);
              }

        }

        public bool ProgressHeading_On
        {
              get { return progressHeading_On; }
              set
              {
                  progressHeading_On = value;
                  RaisePropertyChanged(() => ProgressHeading_On);
              }

        }

        public bool Password_On
        {
                  get { return password_On; }
                  set
                  {
                      password_On = value;
                      RaisePropertyChanged(() => Password_On);
                  }

        }
        
        public bool FinishList_On
        {
            get { return finishList_On; }
            set
            {
                finishList_On = value;
                RaisePropertyChanged(() => FinishList_On);
            }

        }

        /// <summary>
        /// Every local... getter below works the same way. On the first read the backing field is
        /// null, so the text is requested by ID and written into res through the ref parameter. It
        /// is cached only when the returned code matches Success. If the lookup fails the getter
        /// returns null and tries again on the next read. The setter replaces the cached text and
        /// notifies.
        /// </summary>
        public string localEnterPassword
        {
            get
            {
                if (_localEnterPassword == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    // The returned UInt32 code and the text are separate: the code decides
                    // success, and res carries the string.
                    rc = Commands.GetStringResource(9, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localEnterPassword = res.ToString();
                    }
                }
                return _localEnterPassword;
            }
            set 
            { 
                _localEnterPassword = value;
                RaisePropertyChanged(() => localEnterPassword);
            }
        }
        private string _localEnterPassword;

        /// <summary>
        /// Uses the same resource ID as localWarningLabel and localWarningLabelWithSpace. Each has
        /// its own cache, so the same text can be fetched once per property.
        /// </summary>
        public string localOnOpenWarningLabel
        {
            get
            {
                if (_localOnOpenWarningLabel == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(19, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localOnOpenWarningLabel = res.ToString();
                    }
                }
                return _localOnOpenWarningLabel;
            }
            set
            {
                _localOnOpenWarningLabel = value;
                RaisePropertyChanged(() => localOnOpenWarningLabel);
            }
        }
        private string _localOnOpenWarningLabel;

        /// <summary>
        /// Shares its resource ID with localFlashUtilityPreUpdateWarning and caches separately.
        /// </summary>
        public string localOnOpenWarning
        {
            get
            {
                if (_localOnOpenWarning == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(30, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localOnOpenWarning = res.ToString();
                    }

                }
                return _localOnOpenWarning;
            }
            set
            {
                _localOnOpenWarning = value;
                RaisePropertyChanged(() => localOnOpenWarning);
            }
        }
        private string _localOnOpenWarning;
        
        /// <summary>
        /// Of these getters, only this one has a fallback. When the lookup fails it takes
        /// MainViewModel.ResourceData.FlashUtilityHeader, so after the first read the header is
        /// cached whichever path ran, unless that fallback is itself null.
        /// </summary>
        public string localFlashUtilityHeader
        {
            get
            {
                if (_localFlashUtilityHeader == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(2, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localFlashUtilityHeader = res.ToString();                        
                    }
                    else
                    {
                        // Once stored, this fallback is never replaced by a later successful
                        // lookup, because the null check above no longer passes.
                        _localFlashUtilityHeader = MainViewModel.ResourceData.FlashUtilityHeader;
                    }

                }
                return _localFlashUtilityHeader;
            }
            set
            {
                _localFlashUtilityHeader = value;
                RaisePropertyChanged(() => localFlashUtilityHeader);
            }
        }
        private string _localFlashUtilityHeader;

        public string localFlashUtilityDescription
        {
            get
            {
                if (_localFlashUtilityDescription == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(3, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localFlashUtilityDescription = res.ToString();
                    }
                }
                return _localFlashUtilityDescription;
            }
            set
            {
                _localFlashUtilityDescription = value;
                RaisePropertyChanged(() => localFlashUtilityDescription);
            }
        }
        private string _localFlashUtilityDescription;

        /// <summary>
        /// Label text for the option whose state BitlockerSuspend_IsChecked holds.
        /// </summary>
        public string localBitLockerSuspend
        {
                get
                {
                    if (_localBitLockerSuspend == null)
                    {
                        String res = null;
                        UInt32 rc = 0;
                        rc = Commands.GetStringResource(42, ref res);
                        if (rc == (uint)ApplicationExitCode.Success)
                        {
                            _localBitLockerSuspend = res.ToString();
                        }
                    }
                    return _localBitLockerSuspend;
                }
                set
                {
                    _localBitLockerSuspend = value;
                    RaisePropertyChanged(() => localBitLockerSuspend);
                }
        }
        private string _localBitLockerSuspend;

        /// <summary>
        /// Same ID as localOnOpenWarningLabel, with a separate cache.
        /// </summary>
        public string localWarningLabel
        {
            get
            {
                if (_localWarningLabel == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(19, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localWarningLabel = res.ToString();
                    }
                }
                return _localWarningLabel;
            }
            set
            {
                _localWarningLabel = value;
                RaisePropertyChanged(() => localWarningLabel);
            }
        }
        private string _localWarningLabel;
        
        /// <summary>
        /// Same ID as localOnOpenWarning, with a separate cache.
        /// </summary>
        public string localFlashUtilityPreUpdateWarning
        {
            get
            {
                if (_localFlashUtilityPreUpdateWarning == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(30, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localFlashUtilityPreUpdateWarning = res.ToString();
                    }

                }
                return _localFlashUtilityPreUpdateWarning;
            }
            set
            {
                _localFlashUtilityPreUpdateWarning = value;
                RaisePropertyChanged(() => localFlashUtilityPreUpdateWarning);
            }
        }
        private string _localFlashUtilityPreUpdateWarning;

        public string localUpdateStatus
        {
            get
            {
                if (_localUpdateStatus == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(20, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localUpdateStatus = res.ToString();
                    }

                }
                return _localUpdateStatus;
            }
            set
            {
                _localUpdateStatus = value;
                RaisePropertyChanged(() => localUpdateStatus);
            }
        }
        private string _localUpdateStatus;

        public string localPayloadNameHeader
        {
            get
            {
                if (_localPayloadNameHeader == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(21, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localPayloadNameHeader = res.ToString();
                    }

                }
                return _localPayloadNameHeader;
            }
            set
            {
                _localPayloadNameHeader = value;
                RaisePropertyChanged(() => localPayloadNameHeader);
            }
        }
        private string _localPayloadNameHeader;

        /// <summary>
        /// Follows the same lazy lookup and caching pattern as the other labels.
        /// </summary>
        public string localNewVersionHeader
        {
            get
            {
                if (_localNewVersionHeader == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(2147483657, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localNewVersionHeader = res.ToString();
                    }

                }
                return _localNewVersionHeader;
            }
            set
            {
                _localNewVersionHeader = value;
                RaisePropertyChanged(() => localNewVersionHeader);
            }
        }
        private string _localNewVersionHeader;

        public string localInstalledVersionHeader
        {
            get
            {
                if (_localInstalledVersionHeader == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(23, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localInstalledVersionHeader = res.ToString();
                    }

                }
                return _localInstalledVersionHeader;
            }
            set
            {
                _localInstalledVersionHeader = value;
                RaisePropertyChanged(() => localInstalledVersionHeader);
            }
        }
        private string _localInstalledVersionHeader;

        public string localProgressDetailsHeader
        {
            get
            {
                if (_localProgressDetailsHeader == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(24, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localProgressDetailsHeader = res.ToString();
                    }

                }
                return _localProgressDetailsHeader;
            }
            set
            {
                _localProgressDetailsHeader = value;
                RaisePropertyChanged(() => localProgressDetailsHeader);
            }
        }
        private string _localProgressDetailsHeader;

        public string localInstallationComplete
        {
            get
            {
                if (_localInstallationComplete == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(25, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localInstallationComplete = res.ToString();
                    }

                }
                return _localInstallationComplete;
            }
            set
            {
                _localInstallationComplete = value;
                RaisePropertyChanged(() => localInstallationComplete);
            }
        }
        private string _localInstallationComplete;

        /// <summary>
        /// Button captions below use the same lazy lookup. Until a lookup succeeds the caption
        /// reads as null.
        /// </summary>
        public string localUpdateButton
        {
            get
            {
                if (_localUpdateButton == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(12, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localUpdateButton = res.ToString();
                    }

                }
                return _localUpdateButton;
            }
            set
            {
                _localUpdateButton = value;
                RaisePropertyChanged(() => localUpdateButton);
            }
        }
        private string _localUpdateButton;

        public string localSystemRestartButton
        {
            get
            {
                if (_localSystemRestartButton == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(13, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localSystemRestartButton = res.ToString();
                    }

                }
                return _localSystemRestartButton;
            }
            set
            {
                _localSystemRestartButton = value;
                RaisePropertyChanged(() => localSystemRestartButton);
            }
        }
        private string _localSystemRestartButton;

        public string localExitButton
        {
            get
            {
                if (_localExitButton == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(14, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localExitButton = res.ToString();
                    }

                }
                return _localExitButton;
            }
            set
            {
                _localExitButton = value;
                RaisePropertyChanged(() => localExitButton);
            }
        }
        private string _localExitButton;

        /// <summary>
        /// Getter-only. It returns null on every read and makes no resource lookup.
        /// </summary>
        public string localErrorLabelWithSpace
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Unlike the other labels, this getter appends a single space character to the fetched
        /// text before it checks the return code, so a successful lookup of text T caches T
        /// followed by one space.
        /// </summary>
        public string localWarningLabelWithSpace
        {
            get
            {
                if (_localWarningLabelWithSpace == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(19, ref res);
                    // string.Concat here takes the text and a boxed char. A null res still yields
                    // a one-character string, but that value is kept only when the code reports
                    // success.
                    res = string.Concat(res, ' ');
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localWarningLabelWithSpace = res.ToString();
                    }

                }
                return _localWarningLabelWithSpace;
            }
            set
            {
                _localWarningLabelWithSpace = value;
                RaisePropertyChanged(() => localWarningLabelWithSpace);
            }
        }
        private string _localWarningLabelWithSpace;

        /// <summary>
        /// Getter-only, and it returns null on every read without a lookup.
        /// </summary>
        public string localNoteLabelWithSpace
        {
            get
            {
                return null;
            }
        }

        public string localAcceptButton
        {
            get
            {
                if (_localAcceptButton == null)
                {
                    String res = null;
                    UInt32 rc = 0;
                    rc = Commands.GetStringResource(27, ref res);
                    if (rc == (uint)ApplicationExitCode.Success)
                    {
                        _localAcceptButton = res.ToString();
                    }

                }
                return _localAcceptButton;
            }
            set
            {
                _localAcceptButton = value;
                RaisePropertyChanged(() => localAcceptButton);
            }
        }
        private string _localAcceptButton;
        
        /// <summary>
        /// The message fields start as empty strings rather than null, so bound text shows nothing
        /// until a message is set.
        /// </summary>
        private string _errorMessage = string.Empty;
        private string _warningMessage = string.Empty;
        private string _infoMessage = string.Empty;
        private string _confirmMessage = string.Empty;
        private string _postUpdateErrorMessage = string.Empty;
        private string _postUpdateWarningMessage = string.Empty;
        private string _postUpdateInfoMessage = string.Empty;
        /// <summary>
        /// Starting sort settings: the Index column, descending.
        /// </summary>
        private string _sortColumn = "Index";
        private ListSortDirection _sortDirection = ListSortDirection.Descending;
        private ObservableCollection<ComponentInfoViewModel> _componentList = new ObservableCollection<ComponentInfoViewModel>();

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; RaisePropertyChanged(() => ErrorMessage); }
        }
        public string WarningMessage
        {
            get { return _warningMessage; }
            set { _warningMessage = value; RaisePropertyChanged(() => WarningMessage); }
        }
        public string InfoMessage
        {
            get { return _infoMessage; }
            set { _infoMessage = value; RaisePropertyChanged(() => InfoMessage); }
        }
        public string ConfirmMessage
        {
            get { return _confirmMessage; }
            set { _confirmMessage = value; RaisePropertyChanged(() => ConfirmMessage); }
        }
        public string PostUpdateErrorMessage
        {
            get { return _postUpdateErrorMessage; }
            set { _postUpdateErrorMessage = value; RaisePropertyChanged(() => PostUpdateErrorMessage); }
        }
        public string PostUpdateWarningMessage
        {
            get { return _postUpdateWarningMessage; }
            set { _postUpdateWarningMessage = value; RaisePropertyChanged(() => PostUpdateWarningMessage); }
        }
        public string PostUpdateInfoMessage
        {
            get { return _postUpdateInfoMessage; }
            set { _postUpdateInfoMessage = value; RaisePropertyChanged(() => PostUpdateInfoMessage); }
        }

        public string SortColumn
        {
            get { return _sortColumn; }
            set { RaisePropertyChanged(() => SortColumn); }
        }
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }

            set
            {
                _sortDirection = ListSortDirection.Descending;
                RaisePropertyChanged(() => SortDirection);
            }
        }


        /// <summary>
        /// Unlike the page flags above, this is an instance field, so each instance has its own
        /// visibility.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        private bool _isVisible;

        /// <summary>
        /// Replacing the collection through this setter raises a notification. LoadComponentList
        /// assigns the backing field directly instead and relies on its later notify-all call.
        /// </summary>
        public ObservableCollection<ComponentInfoViewModel> ComponentList
        {
            get { return _componentList; }
            set
            {
                _componentList = value;
                RaisePropertyChanged(() => ComponentList);
            }
        }

        /// <summary>
        /// This prepares the view model the first time it is called
        /// </summary>
        public void Initialize()
        {
            // A second call returns here, so the dispatcher captured first and the progress state
            // are not touched again.
            if (_isInitialized)
                return;
            _isInitialized = true;
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, creating
            // one if that thread has none. It is the UI dispatcher only when Initialize runs on
            // the UI thread.
            _uiDispatcher = Dispatcher.CurrentDispatcher;
            // Puts the progress text back to its first-run empty value.
            StartOver();
        }

        /// <summary>
        /// This clears the ComponentList collection to prepare for a fresh query
        /// </summary>
        public void EraseCollection()
        {
            // Copies the items into a snapshot first, because removing items from an
            // ObservableCollection while enumerating it throws InvalidOperationException.
            lock (_lock)
            {
                var TempCollection = new ObservableCollection<ComponentInfoViewModel>();
                foreach (ComponentInfoViewModel cVM in _componentList)
                {
                    TempCollection.Add(cVM);
                }

                // Removes one item at a time, so each removal raises its own CollectionChanged.
                // Each removal goes through Application.Current.Dispatcher.Invoke, so collections
                // bound to WPF views change on the UI thread. Invoke blocks until the removal has
                // run, and it runs directly when already on that thread.
                foreach (ComponentInfoViewModel remove in TempCollection)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        _componentList.Remove(remove);
                    }));
                }
            }
        }

        /// <summary>
        /// This calls to find out what components are supported and populates their information. It turns the update off if no components are found. 
        /// </summary>
        public void LoadComponentList()
        {

            // The new items are gathered in a separate collection. _componentList is replaced only
            // after every item has been wrapped, so a failure partway never leaves a half-filled
            // list in place.
            var results = new ObservableCollection<ComponentInfoViewModel>();

            try
            {
                // Skips the lock and the dispatcher round trips when there is nothing to remove.
                if (_componentList.Count > 0)
                {
                    EraseCollection();
                }

                List<ComponentInfoItem> list = MainViewModel.ApiCommand.GetComponentList();
                // A null or empty result turns the update off on MainViewModel.Update.
                // _componentList then stays as EraseCollection left it, which is empty whenever it
                // held items before.
                if ((list != null) && (list.Count > 0))
                {
                    foreach (ComponentInfoItem item in list)
                    {
                        // Null entries are skipped, so the view can show fewer rows than the API
                        // returned. For example, a list of 3 with one null entry yields 2 view
                        // models.
                        if (item != null)
                        {
                            var componentViewModel = new ComponentInfoViewModel(item);
                            // The Index is copied onto the view model explicitly after
                            // construction.
                            componentViewModel.Index = item.Index;
                            results.Add(componentViewModel);
                        }
                    }
                    // A reference swap rather than an in-place fill. Views bound to the old
                    // collection see the new one only after the notification below.
                    _componentList = results;
                }
                else
                {

                    MainViewModel.Update.Update_On = false;
                }
            }
            catch (Exception)
            {
                MainViewModel.Update.Update_On = false;
                EraseCollection();
            }
            // The direct field assignment above raises no notification of its own. This call comes
            // after it on every path, success or failure.
            RaiseAllPropertiesChanged();
            // CommandManager.InvalidateRequerySuggested makes WPF ask each command's CanExecute
            // again, so buttons reflect the new state.
            CommandManager.InvalidateRequerySuggested();

        }

        /// <summary>
        /// Created on first read of ExitCommand. The same command instance is returned on every
        /// later read.
        /// </summary>
        private ICommand _exitCmd;

        public ICommand ExitCommand
        {
            get
            {

                if (_exitCmd == null)
                {
                    _exitCmd = new DelegateCommand(DoExit);  
                }
                return _exitCmd;
            }
        }

        /// <summary>
        /// This exits the program without flashing the bios
        /// </summary>
        private void DoExit()
        {
            // The exit path passes 258, while Restart passes 1 or 2. The flag is set before
            // Shutdown so it is recorded before the application closes.
            UInt32 exit_flag = 258;
            Commands.SetUIExitFlag(exit_flag);
            // The value of App.ReturnCodes.Normal, cast to int, becomes the process exit code
            // passed to Shutdown.
            Application.Current.Shutdown((int)App.ReturnCodes.Normal);            
        }

        /// <summary>
        /// Created lazily by SystemRestartCommand, like the exit command.
        /// </summary>
        private DelegateCommand _restartCmd;

        public ICommand SystemRestartCommand
        {
            get
            {

                if (_restartCmd == null)
                {
                    _restartCmd = new DelegateCommand(Restart);  
                }
                return _restartCmd;
            }
        }

        /// <summary>
        /// This exits the program and requests a system restart
        /// </summary>
        private void Restart()
        {

            // Defaults to 1 and becomes 2 when BitlockerSuspend_IsChecked is true. Because that
            // flag starts checked, a user who never touches the box sends 2.
            UInt32 exit_flag = 1;
            if (BitlockerSuspend_IsChecked)
            {
                exit_flag = 2;
            }
            // Must come before Shutdown, for the same reason as in DoExit.
            Commands.SetUIExitFlag(exit_flag);
            Application.Current.Shutdown((int)App.ReturnCodes.Normal);
            
        }

        /// <summary>
        /// This method returns to a first-run visual state
        /// </summary>
        private void StartOver()
        {
            // Clears only the progress text. The page flags and the component list are left
            // unchanged.
            ProgressText = string.Empty;
        }

        private string _progressText = string.Empty;
        /// <summary>
        /// The text displayed along with the progress bar
        /// </summary>
        public string ProgressText
        {
            get { return _progressText; }
            set
            {
                _progressText = value;
                RaisePropertyChanged(() => ProgressText);
            }
        }

        /// <summary>
        /// The progress fields start at their defaults: false, and 0 for minimum, maximum and
        /// value, until the update code sets them.
        /// </summary>
        private bool _progressIsIndeterminate;
        public bool ProgressIsIndeterminate
        {
            get { return _progressIsIndeterminate; }
            set
            {
                _progressIsIndeterminate = value;
                RaisePropertyChanged(() => ProgressIsIndeterminate);
            }
        }

        private double _progressMin;
        /// <summary>
        /// The progress bar minimum
        /// </summary>
        public double ProgressMinimum
        {
            get { return _progressMin; }
            set
            {
                _progressMin = value;
                RaisePropertyChanged(() => ProgressMinimum);
            }
        }

        private double _progressMax;
        /// <summary>
        /// The progress bar maximum
        /// </summary>
        public double ProgressMaximum
        {
            get { return _progressMax; }
            set
            {
                _progressMax = value;
                RaisePropertyChanged(() => ProgressMaximum);
            }
        }

        private double _progressVal;
        /// <summary>
        /// The progress bar value
        /// </summary>
        public double ProgressValue
        {
            get { return _progressVal; }
            set
            {
                _progressVal = value;
                RaisePropertyChanged(() => ProgressValue);
            }
        }

        /// <summary>
        /// Created on first read of InstallUpdatesCommand and bound to Update.
        /// </summary>
        private DelegateCommand _installDownloadsCmd;

        /// <summary>
        /// This is the <see cref="ICommand"/> that is used to start the update
        /// </summary>
        public ICommand InstallUpdatesCommand
        {
            get
            {

                if (_installDownloadsCmd == null)
                {
                    _installDownloadsCmd = new DelegateCommand(Update);  
                }
                return _installDownloadsCmd;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by Update. It hides this instance's IsOn content and
        /// disables the controls through the shared MainViewModel references before the flash
        /// starts. It then blocks in FlashProcessDispatcher with the callback and context passed by
        /// reference, and hands UpdateFlag, as the dispatcher left it, to ProcessFlag.
        /// </summary>
        private void RunUpdate(ref uint UpdateFlag, UI_CALLBACK Callback, ref FLASHCALLBACK_DATA Context, ref uint Result)
        {
            IsOn = false;
            MainViewModel.SideBar.SysInfo_On = false;
            MainViewModel.Update.Header_Enabled = false;
            MainViewModel.Update.CommandSettings_Enabled = false;
            // The dispatcher's return code is written through the ref parameter into the variable
            // captured by Update's lambda.
            Result = Commands.FlashProcessDispatcher(ref UpdateFlag, Callback, ref Context);
            // ProcessFlag receives UpdateFlag by reference after the dispatcher call, so it sees
            // any value the dispatcher wrote into it.
            MainWindow.ProcessFlag(ref UpdateFlag);
            // The header, the command settings and the system-info pane come back only after
            // ProcessFlag has returned.
            MainViewModel.Update.Header_Enabled = true;
            MainViewModel.Update.CommandSettings_Enabled = true;
            MainViewModel.SideBar.SysInfo_On = true;

        }

        /// <summary>
        /// Instance field that starts true. RunUpdate sets it to false as the flash begins.
        /// </summary>
        private bool isOn = true;
        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
                RaisePropertyChanged(() => IsOn);
            }
        }



        /// <summary>
        /// Each call starts from fresh state: UpdateFlag and Result begin at zero, Context is a new
        /// default FLASHCALLBACK_DATA, and the callback object is new.
        /// </summary>
        private void Update()
        {
            FLASHCALLBACK_DATA Context;
            uint UpdateFlag = 0;
            uint Result = 0;
            Context = new FLASHCALLBACK_DATA();
            var cb = new UI_CALLBACK();
            // The lambda captures UpdateFlag, Context and Result in a closure, so the ref arguments
            // refer to closure fields that outlive this method. Update returns at once, and the UI
            // thread is not blocked while the flash runs. A new Thread is a foreground thread by
            // default, so the process stays alive until RunUpdate returns.
            Thread updateThread = new Thread(() => RunUpdate(ref UpdateFlag, cb, ref Context, ref Result));
            updateThread.Start();
        }
        /// <summary>
        /// Starts empty, and the setter notifies bound status text.
        /// </summary>
        private string _installStatus = string.Empty;

        public string InstallingStatus
        {
            get { return _installStatus; }
            set { _installStatus = value; RaisePropertyChanged(() => InstallingStatus); }
        }
        /// <summary>
        /// Plain storage that starts at 0 and raises no change notification, unlike most properties
        /// here.
        /// </summary>
        private int _payloadIndex = 0;
        public int PayloadIndex
        {
            set
            {
                _payloadIndex = value;
            }
            get
            {
                return _payloadIndex;
            }
        }
        /// <summary>
        /// Outside code can only read this. The setter is private and raises a notification.
        /// </summary>
        private UpdateResult _updateResult;

        public UpdateResult UpdateResult
        {
            get { return _updateResult; }
            private set
            {
                _updateResult = value;
                RaisePropertyChanged(() => UpdateResult);
            }
        }


    }
}
