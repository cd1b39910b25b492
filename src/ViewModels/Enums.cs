/*
 * Status and error category values shared by the view models; none carry explicit numbers or
 * logic.
 */
namespace Torritix.FlashUtility.GUI.ViewModels
{
    public enum UpdateStatus
    {
        NotAttempted,
        Processing,
        Loaded,
        Updated,
        Failed,
        Warning,
        Skipped
    };

    public enum ApplicationErrorType
   {
      Error,
      FatalError
   }

  public enum FinishStatus
   {
      Complete,
      Error,
   }
}
