// Stand-in for the maker's Clarity control library (assembly Clarity): the title bar that sits at the
// top of a window. Its look is the template in ResourceLibrary.xaml.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torritix.Clarity.Controls
{
    /// <summary>
    /// Shows its window's title, the Settings and Help commands of its DataContext, and a close
    /// button that raises CloseClick and then closes the window.
    /// </summary>
    public class Torritix_WindowHeader : Control
    {
        public static readonly RoutedEvent CloseClickEvent = EventManager.RegisterRoutedEvent(
            "CloseClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Torritix_WindowHeader));

        public event RoutedEventHandler CloseClick
        {
            add { AddHandler(CloseClickEvent, value); }
            remove { RemoveHandler(CloseClickEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (GetTemplateChild("PART_Close") is ButtonBase close)
            {
                close.Click += Close_Click;
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CloseClickEvent, this));
            Window.GetWindow(this)?.Close();
        }
    }
}
