// Stand-in for the maker's Clarity control library (assembly Clarity): the program's message box,
// shown here through System.Windows.MessageBox.
using System.Windows;
using System.Windows.Media;

namespace Torritix.Clarity.Controls
{
    public static class Torritix_MessageBox
    {
        /// <summary>
        /// The caption used where a caller gives none.
        /// </summary>
        public static string DefaultTitle { get; set; }

        /// <summary>
        /// The icon and button texts that the program hands over. The system message box that this
        /// stand-in shows draws its own icon and button texts, so these are only kept.
        /// </summary>
        public static ImageSource DefaultIcon { get; set; }
        public static string OkText { get; set; }
        public static string CancelText { get; set; }
        public static string YesText { get; set; }
        public static string NoText { get; set; }

        public static MessageBoxResult Show(string caption, string text, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(text, caption, button, icon, MessageBoxResult.None, false);
        }

        /// <summary>
        /// The body comes first and the caption second, as in System.Windows.MessageBox.Show. The
        /// last flag changes nothing in this stand-in.
        /// </summary>
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, bool flag)
        {
            return MessageBox.Show(text, string.IsNullOrEmpty(caption) ? DefaultTitle : caption, button, icon, defaultResult);
        }
    }
}
