/*
 * Update screen user control bound to the shared UpdateViewModel. On its first Loaded event it
 * initializes the view model once. The OK button, or Enter in the password box, first passes a
 * BIOS password to the core when one is required. It then starts the flash process on a new thread
 * through RunFirstUpdate, which follows the same switch-off, dispatch and switch-on order as the
 * command-line settings window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.FlashUtility.GUI.ViewModels;
using Torritix.FlashUtility.Core;
using System.Threading;
using Torritix.FlashUtility.Interop;
using Torritix.Clarity.Controls;
using System.Windows.Media.Animation;

namespace Torritix.FlashUtility.GUI.Views
{
    /// <summary>
    /// Interaction logic for UpdateView.xaml
    /// </summary>
    public partial class UpdateView : UserControl
    {
        //https://stackoverflow.com/questions/30654029/how-to-set-datacontext-in-wpf-through-xaml
        //Properties

        #region private UpdateViewModel VM
        private UpdateViewModel _vm = MainViewModel.Update;
        #endregion private UpdateViewModel VM
        
        //Constructors
        public UpdateView()
        {
            InitializeComponent();

            this.DataContext = _vm;
            this.Loaded += UpdateView_Loaded;
        }

        /// <summary>
        /// WPF can raise Loaded again when the control re-enters the visual tree, so this flag
        /// limits Initialize to one call.
        /// </summary>
        private bool _isLoaded;
        private void UpdateView_Loaded(object sender, RoutedEventArgs e)
        {
            // Marked handled so the routed event does not travel further up the tree.
            e.Handled = true;
            if (_isLoaded)
                return;
            _isLoaded = true;

            _vm.Initialize();
        }
  
        #region //No Update Screen Turn Off Logic
        public void turnoff(int selector)
        {
            // Sets the buttons' IsEnabled directly rather than through the view model.
            update_button.IsEnabled = false;
            exit_button.IsEnabled = false;
        }
        #endregion //No Update Screen Turn Off Logic

        #region Private Method for calling the First Update
        private void RunFirstUpdate(ref uint UpdateFlag, UI_CALLBACK Callback, ref COMInterop.FLASHCALLBACK_DATA Context, ref uint Result)
        {
            // Runs on the worker thread started by OkClick, keeping controls off while the core
            // flashes.
            MainViewModel.Update.Update_On = false;
            MainViewModel.Update.Exit_On = false;
            MainViewModel.SideBar.SysInfo_On = false;
            MainViewModel.Update.Header_Enabled = false;
            MainViewModel.Update.CommandSettings_Enabled = false;

            // Blocks the worker until flashing ends; the flag it returns is then handed to
            // MainWindow.ProcessFlag.
            Result = Core.Commands.FlashProcessDispatcher(ref UpdateFlag, Callback, ref Context);

            MainWindow.ProcessFlag(ref UpdateFlag);
            MainViewModel.Update.Header_Enabled = true;
            MainViewModel.Update.CommandSettings_Enabled = true;
            MainViewModel.SideBar.SysInfo_On = true;
        }
        #endregion

        private void OkClick(object sender, RoutedEventArgs e)
        {
            COMInterop.FLASHCALLBACK_DATA Context;
            uint UpdateFlag = 0;
            UI_CALLBACK cb = new UI_CALLBACK();
            Context = new COMInterop.FLASHCALLBACK_DATA();
            uint Result = 0;

            // The password is read only when the view model asks for one, and the box is cleared
            // right after the core receives it.
            if (MainViewModel.Update.Password_On == true)
            {
                string pass = BiosPassword.Password;
               
                Core.Commands.SetBiosPassword(ref pass);
                BiosPassword.Clear();
            }
            // OkClick returns as soon as the thread starts, so the UI thread is not blocked during
            // flashing.
            Thread t = new Thread(() =>
            {
                RunFirstUpdate(ref UpdateFlag, cb, ref Context, ref Result);
            });
            t.Start();

        }

        private void BiosPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box submits just like the OK button.
            if (e.Key == Key.Return) OkClick(sender, e);            
        }

        private void Torritix_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

    }
}
