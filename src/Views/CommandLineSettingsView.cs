/*
 * Lets the user edit the command-line options given to the flashing core and then start an update.
 * Settings reads the options from the core lazily and caches them in a static field shared by
 * every window instance. The input box is filled from that cache. Accepting sends the text to the
 * core. On success the window closes, and RunFirstUpdate runs the flash process on a new thread,
 * turning UI switches on the shared view models off during the run and back on afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.FlashUtility.GUI.ViewModels;
using Torritix.FlashUtility.Interop;

namespace Torritix.FlashUtility.GUI.Views
{
    public partial class CommandLineSettingsView : Torritix.Clarity.Controls.Torritix_Window
    {
        #region Static Properties

        /// <summary>
        /// Null means not read yet or invalidated; a failed read leaves it null, so the next get
        /// tries the core again.
        /// </summary>
        private static string input;

        public static string Settings
        {
            get
            {
                if (input == null)
                {
                    string commandOptions = null;
                    uint Result = 0;

                    // The core writes the option text into the ref argument and returns an exit
                    // code.
                    Result = Core.Commands.GetCommandLineOptions(ref commandOptions);

                    if (Result == (uint)Core.ApplicationExitCode.Success)
                    {
                        input = commandOptions;
                    }
                }

                return input;
            }

            // Private; AcceptClick stores the edited text here and later sets null to force a
            // fresh read.
            private set { input = value; }
        }
        #endregion Static Properties

        //https://stackoverflow.com/questions/30654029/how-to-set-datacontext-in-wpf-through-xaml
        //Properties

        #region private CommandLineSettingsViewModel VM
        private CommandLineSettingsViewModel _vm = MainViewModel.CommandLineSettings;
        #endregion private CommandLineSettingsViewModel VM

        //Constructors
        public CommandLineSettingsView()
        {
            InitializeComponent();

            DataContext = _vm;

            input_box.Text = Settings;
        }

        //methods

        #region Private Method for calling the First Update
        private void RunFirstUpdate(ref uint UpdateFlag, UI_CALLBACK Callback, ref COMInterop.FLASHCALLBACK_DATA Context, ref uint Result)
        {
            // Runs on the worker thread started by AcceptClick. These switches are cleared first,
            // so update, exit, system info, header and settings controls stay off while flashing.
            MainViewModel.Update.Update_On = false;
            MainViewModel.Update.Exit_On = false;
            MainViewModel.SideBar.SysInfo_On = false;
            MainViewModel.Update.Header_Enabled = false;
            MainViewModel.Update.CommandSettings_Enabled = false;

            // Blocks this worker thread until the core returns; the resulting UpdateFlag is then
            // handed to MainWindow.ProcessFlag.
            Result = Core.Commands.FlashProcessDispatcher(ref UpdateFlag, Callback, ref Context);

            MainWindow.ProcessFlag(ref UpdateFlag);
            // Only these three switches are turned back on here; Update_On and Exit_On stay as
            // ProcessFlag leaves them.
            MainViewModel.Update.Header_Enabled = true;
            MainViewModel.Update.CommandSettings_Enabled = true;
            MainViewModel.SideBar.SysInfo_On = true;
        }
        #endregion Private Method for calling the First Update

        private void AcceptClick(object sender, RoutedEventArgs e)
        {
            COMInterop.FLASHCALLBACK_DATA Context;
            uint UpdateFlag = 0;
            UI_CALLBACK cb = new UI_CALLBACK();
            Context = new COMInterop.FLASHCALLBACK_DATA();
            uint Result = 0;

            // Cleared before any check, so it stays cleared even when the options are rejected
            // below.
            MainViewModel.Update.BitlockerSuspend_On = false;
            Settings = input_box.Text;
            string flashcommandSettings = Settings;

            // Lowercasing makes "/S" match too, and the window stays open after the message.
            if (flashcommandSettings.ToLower().Contains("/s"))
            {
                MessageBox.Show("/s Parameter is forbidden in graphic mode, please try again!!!");
                return;
            }

            Result = Core.Commands.SetCommandLineOptions(ref flashcommandSettings);

            // Cleared whatever the result, so the next read of Settings asks the core again.
            Settings = null;

            // Options that Core rejects keep the window open, and no update starts.
            if (Result != (uint)Core.ApplicationExitCode.Success)
            {
                App.ShowWindowAlert("localApplicationActionError", MessageBoxImage.Error);
                return;
            }

            // The window closes before the worker starts, and the lambda captures the locals, so
            // the ref arguments refer to those captured variables.
            Close();

            System.Threading.Thread t = new System.Threading.Thread(() =>
            {
                RunFirstUpdate(ref UpdateFlag, cb, ref Context, ref Result);
            });
            t.Start();
            // Runs on the UI thread right after the worker starts, so it happens while the flash
            // is already running.
            MainViewModel.Update.EraseCollection();
        }

        private void input_box_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter follows the same path as the Accept button.
            if (e.Key == Key.Return) AcceptClick(sender, e);
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
