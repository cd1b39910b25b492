/*
 * Maps each report of the flash engine onto the update page's view model by its type. A list
 * report reloads the components, status reports set the matching components' statuses, progress
 * reports drive the bar and its headings, and message reports copy their text into the field for
 * that kind. Each report touches only the fields its type uses, and a type outside these cases is
 * ignored.
 */
using static Torritix.FlashUtility.Interop.COMInterop;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// The GUI's callback for the flash engine: turns each report into the update page's state. It
    /// runs on the engine's worker thread; the component list marshals its own changes to the UI
    /// thread, and WPF does so for the property changes.
    /// </summary>
    public class UI_CALLBACK : UI_CALLBACK_WRAPPER
    {
        public override void Callback(ref FLASHCALLBACK_DATA data)
        {
            // Read at each report, so reports reach whatever update page MainViewModel holds at
            // that moment.
            UpdateViewModel update = MainViewModel.Update;

            switch (data.Type)
            {
                case CALLBACK_TYPE.ComponentList:
                    update.LoadComponentList();
                    break;

                case CALLBACK_TYPE.ComponentStatus:
                    // Every component whose index matches gets the status, and an index with no
                    // match changes nothing.
                    foreach (ComponentInfoViewModel component in update.ComponentList)
                    {
                        if (component.Index == data.Index)
                        {
                            component.Status = (UpdateStatus)data.Status;
                        }
                    }
                    break;

                case CALLBACK_TYPE.Progress:
                    update.Progress_On = true;
                    // With 2 of 3 the installing heading shows; 3 of 3 shows Complete instead; a
                    // progress above its total shows neither.
                    update.InstallingHeading_On = data.Progress < data.ProgressTotal;
                    update.Complete_On = data.Progress == data.ProgressTotal;
                    update.ProgressMaximum = data.ProgressTotal;
                    update.ProgressValue = data.Progress;
                    update.ProgressText = data.Message;
                    break;

                case CALLBACK_TYPE.ErrorMessage:
                    update.ErrorMessage = data.Message;
                    break;

                case CALLBACK_TYPE.WarningMessage:
                    update.WarningMessage = data.Message;
                    break;

                case CALLBACK_TYPE.InfoMessage:
                    update.InfoMessage = data.Message;
                    break;

                case CALLBACK_TYPE.ConfirmMessage:
                    update.ConfirmMessage = data.Message;
                    break;

                case CALLBACK_TYPE.PostUpdateErrorMessage:
                    update.PostUpdateErrorMessage = data.Message;
                    break;

                case CALLBACK_TYPE.PostUpdateWarningMessage:
                    update.PostUpdateWarningMessage = data.Message;
                    break;

                case CALLBACK_TYPE.PostUpdateInfoMessage:
                    update.PostUpdateInfoMessage = data.Message;
                    break;
            }
        }
    }
}
