/*
 * Shows the command-line help window, bound to the shared CommandLineHelpViewModel from
 * MainViewModel, and its close button just closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.FlashUtility.GUI.ViewModels;

namespace Torritix.FlashUtility.GUI.Views
{
    public partial class CommandLineHelpView : Torritix.Clarity.Controls.Torritix_Window
    {
        //https://stackoverflow.com/questions/30654029/how-to-set-datacontext-in-wpf-through-xaml
        //Properties

        #region private CommandLineHelpViewModel VM
        private CommandLineHelpViewModel _vm = MainViewModel.CommandLine;
        #endregion private CommandLineHelpViewModel VM

        //Constructors
        public CommandLineHelpView()
        {
            InitializeComponent();

            // Set after InitializeComponent; XAML bindings then resolve against the shared view
            // model.
            DataContext = _vm;
        }

        //methods
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }
}
