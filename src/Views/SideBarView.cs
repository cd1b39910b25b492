/*
 * Side bar user control bound to the shared SideBarViewModel. When its image element loads, it
 * asks the core for image resource 1 as a path string and shows that picture. If the core returns
 * a code other than success, the image keeps its XAML source. The other two handlers have empty
 * bodies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Torritix.FlashUtility.GUI.ViewModels;
using Torritix.FlashUtility.Core;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace Torritix.FlashUtility.GUI.Views
{
    public partial class SideBarView : UserControl
    {
        //https://stackoverflow.com/questions/30654029/how-to-set-datacontext-in-wpf-through-xaml
        //Properties

        #region private SideBarViewModel VM
        private SideBarViewModel _vm = MainViewModel.SideBar;
        #endregion private SideBarViewModel VM

        //Constructors
        public SideBarView()
        {
            InitializeComponent();

            // Set after InitializeComponent so XAML bindings resolve against the shared view
            // model.
            DataContext = _vm;
        }

        //methods

        #region Private Method for First Loading
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion //Private Method for First Loading

        #region Private Method for Image load fail
        private void UserSystemImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }
        #endregion Private Method for Image load fail

        #region Private Method for Image load
        private void Image_Loaded(object sender, RoutedEventArgs e)
        {
            var frame = sender as Image;
            uint Result = 0;
            string PcImg = null;
            // The core fills PcImg through the ref argument.
            Result = Commands.GetImageResource(1, ref PcImg);
            if (Result == (uint)ApplicationExitCode.Success)
            {
                // new Uri(string) needs an absolute path or URI; a relative one throws
                // UriFormatException here.
                BitmapImage logo = new BitmapImage(new Uri(PcImg));
                frame.Source = logo;
            }
        }
        #endregion Private Method for Image load
    }
}
