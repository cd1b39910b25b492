using System;

namespace Torritix.FlashUtility.GUI
{
    /// <summary>
    /// Entry class for the GUI.
    /// </summary>
    public sealed class RunExe
    {
        /// <summary>
        /// The actual main entry from .NET.
        /// </summary>
        /// <param name="args">Arguments from CMD.</param>
        [STAThread]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Global application object pointer.")]
        public static void Main(string[] args)
        {
            // The App has to be created and run on the STA thread that the attribute gives Main,
            // as WPF requires.
            App app = new App();

            try
            {
                // Exceptions that escape Run are discarded here and not left unhandled.
                app.Run();
            }
            catch (Exception)
            {
            }

        }
    }
}
