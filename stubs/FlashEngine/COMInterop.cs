// Stand-in for the flash engine (Torritix.FlashUtility.Interop): the types through which the engine
// reports its progress to the GUI.
namespace Torritix.FlashUtility.Interop
{
    public class COMInterop
    {
        /// <summary>
        /// What one report of the engine is about.
        /// </summary>
        public enum CALLBACK_TYPE : uint
        {
            ComponentList,
            ComponentStatus,
            Progress,
            ErrorMessage,
            WarningMessage,
            InfoMessage,
            ConfirmMessage,
            PostUpdateErrorMessage,
            PostUpdateWarningMessage,
            PostUpdateInfoMessage
        }

        /// <summary>
        /// One report: a component's index and status, a progress step out of a total, or a
        /// message text, as its Type says.
        /// </summary>
        public struct FLASHCALLBACK_DATA
        {
            public CALLBACK_TYPE Type;
            public int Index;
            public uint Status;
            public uint Progress;
            public uint ProgressTotal;
            public string Message;
        }

        /// <summary>
        /// The callback that the engine calls with each report while the flash dispatcher works.
        /// </summary>
        public abstract class UI_CALLBACK_WRAPPER
        {
            public abstract void Callback(ref FLASHCALLBACK_DATA data);
        }
    }
}
