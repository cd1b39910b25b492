/*
 * Hosts the main window as a static singleton, runs the first flash-utility update pass on a
 * background thread when the window loads, and turns the returned update flag into view-model
 * visibility switches. The constructor registers itself as the instance, attaches a MainViewModel
 * and routes unhandled dispatcher exceptions to MainViewModel.ApplicationError. RunFirstUpdate
 * disables header and settings controls, calls Commands.FlashProcessDispatcher, hands the flag to
 * ProcessFlag, then enables those controls again.
 */
using Torritix.FlashUtility.GUI.ViewModels;
using static Torritix.FlashUtility.Interop.COMInterop;
using System;
using System.Windows;
using System.Threading;
using Torritix.FlashUtility.Core;
using System.Windows.Threading;

namespace Torritix.FlashUtility.GUI
{
    #region Tasktray Icon
    public enum TaskTrayIcons
    {
        None,
        Normal,
        Normal_Alert,
        Scan,
        Scan_Alert,
        Download,
        Download_Alert,
        Install,
        Install_Alert
    }
    #endregion

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {   
        private static MainWindow _instance = null;
        private static bool isRestarted = false;

        #region Constructors
        /// <summary>
        /// Builds a window lazily when none exists; the constructor assigns _instance itself, so
        /// the getter returns that object rather than the result of new.
        /// </summary>
        public static MainWindow Instance
        {
            get 
            {
                if (_instance == null)
                {
                    new MainWindow();
                }

                return _instance; 
            }
        }

        public MainWindow()
        {
            InitializeComponent();
            WindowStackId = "MainWindow";
            DataContext = new MainViewModel();

            _instance = this;

            //Crash dump catch for all UI error primarily
            Application.Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
        }
        #endregion

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs ea)
        {
            // Every unhandled exception on the UI dispatcher is reported as a fatal error under
            // the code GUI-MW1.
            MainViewModel.ApplicationError(ea.Exception, "GUI-MW1", ApplicationErrorType.FatalError, true);
        }

        void sidebar_Loaded(object sender, RoutedEventArgs e)
        {
          
        }

        void update_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        
        /// <summary>
        /// Runs on the background thread started by THIS_Loaded; header, settings and system-info
        /// controls stay disabled while the dispatcher call runs, and Update_On and Exit_On are not
        /// restored here but set again by ProcessFlag.
        /// </summary>
        private void RunFirstUpdate(ref uint UpdateFlag, UI_CALLBACK Callback, ref FLASHCALLBACK_DATA Context, ref uint Result)
       {
           MainViewModel.Update.Update_On = false;
           MainViewModel.Update.Exit_On = false;
           MainViewModel.SideBar.SysInfo_On = false;
           MainViewModel.Update.Header_Enabled = false;
           MainViewModel.Update.CommandSettings_Enabled = false;

           // UpdateFlag is passed by ref and read afterwards by ProcessFlag, so any bits the
           // dispatcher leaves in it decide which update controls appear.
           Result = Commands.FlashProcessDispatcher(ref UpdateFlag, Callback, ref Context);
           ProcessFlag(ref UpdateFlag);

           MainViewModel.Update.Header_Enabled = true;
           MainViewModel.SideBar.SysInfo_On = true;
           MainViewModel.Update.CommandSettings_Enabled = true;
       }

        public static bool IsRestarted { get => isRestarted; set => isRestarted = value; }

        void THIS_Loaded(object sender, RoutedEventArgs e)
       {
            FLASHCALLBACK_DATA Context;

            uint UpdateFlag = 0;
            uint Result = 0;

            UI_CALLBACK cb = new UI_CALLBACK();
            Context = new FLASHCALLBACK_DATA();

            // Create a non-UI thread (true asynchronous thread) to execute startup tasks so
            // that the UI won't hang / unreachable (for UI loading efficiency)
            Thread th = new Thread(() => RunFirstUpdate(ref UpdateFlag, cb, ref Context, ref Result));
            // The loaded handler returns at once; the header close handler is attached right after
            // the thread starts, without waiting for it to finish.
            th.Start();
           
            // Subscribe to the header's CloseClick event handler
            this.header.CloseClick += header_CloseClick;
       }
          

        #region Event Handler for closing Torritix Flash Utility from Title Bar
        private void header_CloseClick(object sender, RoutedEventArgs e)
        {
            uint ExitFlag = 258;
            // Only records the exit request with the fixed value 258; the window itself is not
            // closed here.
            Commands.SetUIExitFlag(ExitFlag);
        }
        #endregion

        public static void HideAll()
        {
            MainViewModel.Update.Confirm_On = false;
            MainViewModel.Update.Update_On = false;
            MainViewModel.Update.Restart_On = false;
            MainViewModel.Update.Exit_On = false;
        }

        #region Update Flag Manipulation
        /// <summary>
        /// HideAll first clears four switches so that only bits set in this flag turn them on; for
        /// example UpdateFlag 2304 (2048 + 256) turns on Confirm_On and Update_On while Exit_On and
        /// Restart_On stay off.
        /// </summary>
        public static void ProcessFlag(ref uint UpdateFlag)
        {
            HideAll();
            MainViewModel.Update.IsOn = true;

            if ((UpdateFlag & 256u) != 0)
            {
                MainViewModel.Update.Confirm_On = true;
            }

            if ((UpdateFlag & 512u) != 0)
            {
                MainViewModel.Update.Exit_On = true;
            }

            if ((UpdateFlag & 1024u) != 0)
            {
                MainViewModel.Update.Restart_On = true;
            }

            if ((UpdateFlag & 2048u) != 0)
            {
                MainViewModel.Update.Update_On = true;
            }

            // HideAll does not touch Password_On, so it is set explicitly in both branches.
            if ((UpdateFlag & 131072u) != 0)
            {
                MainViewModel.Update.Password_On = true;
            }
            else
            {
                MainViewModel.Update.Password_On = false;
            }
        }
        #endregion
    }
}
