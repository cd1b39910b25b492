/*
 * Window for system details, bound to the shared SystemDetailsViewModel from MainViewModel, with
 * no logic beyond building its XAML and setting the data context.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.FlashUtility.GUI.ViewModels;
using Torritix.FlashUtility.Core;
using Torritix.FlashUtility.Interop;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using Torritix.Clarity.Controls;
using System.Windows.Controls.Primitives;

namespace Torritix.FlashUtility.GUI.Views
{
    /// <summary>
    /// Interaction logic for SystemDetailsView.xaml
    /// </summary>
    public partial class SystemDetailsView : Torritix_Window
    {
        //https://stackoverflow.com/questions/30654029/how-to-set-datacontext-in-wpf-through-xaml
        //Properties

        #region private SystemDetailsViewModel VM
        private SystemDetailsViewModel _vm = MainViewModel.SystemDetails;
        #endregion private SystemDetailsViewModel VM
      
        
        //Constructors
        public SystemDetailsView()
        {
            InitializeComponent();

            // Every window instance binds to the same view model object, so its state carries over
            // between openings.
            DataContext = _vm;
        }      
      
    }
}
