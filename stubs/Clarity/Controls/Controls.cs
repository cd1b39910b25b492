// Stand-in for the maker's Clarity control library (assembly Clarity): the plain controls that the
// GUI's XAML uses, each the WPF control it stands for, styled in ResourceLibrary.xaml.
using System.Windows;
using System.Windows.Controls;

namespace Torritix.Clarity.Controls
{
    /// <summary>
    /// A window that carries the name under which it is stacked among the program's windows.
    /// </summary>
    public class Torritix_Window : Window
    {
        public string WindowStackId { get; set; }
    }

    public class Torritix_Button : Button
    {
    }

    public class Torritix_ListView : ListView
    {
    }

    public class Torritix_ScrollViewer : ScrollViewer
    {
    }

    public class SizeResponsiveTextBlock : TextBlock
    {
    }

    /// <summary>
    /// A message line that is hidden while its content is null or empty.
    /// </summary>
    public class Torritix_Alert : ContentControl
    {
        public Torritix_Alert()
        {
            Visibility = Visibility.Collapsed;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            Visibility = string.IsNullOrEmpty(newContent as string) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
