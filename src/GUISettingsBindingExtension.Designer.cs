using System.Windows.Data;
using System.CodeDom.Compiler;
using System.Windows;
using Torritix.FlashUtility.Core;

namespace Torritix.FlashUtility.GUI
{
    /// <summary>
    /// Binding Extension for bindings to GUISettings.
    /// </summary>
    public class GUISettingsBindingExtension : Binding
    {
        /// <summary>
        /// Default constructor, sets the source to GUISettings.Default and Mode to TwoWay.
        /// </summary>
        public GUISettingsBindingExtension() 
            : base()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor taking a string for the path.
        /// </summary>
        /// <param name="path">Path string.</param>
        public GUISettingsBindingExtension(string path)
            : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            this.Source = GUISettings.Default;
            this.Mode = BindingMode.TwoWay;
        }
    }
}
