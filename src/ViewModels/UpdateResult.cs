namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// The outcome of an update, as UpdateViewModel.UpdateResult holds it.
    /// </summary>
    public class UpdateResult
    {
    }
}
