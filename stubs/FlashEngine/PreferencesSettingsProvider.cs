// Stand-in for the flash engine (Torritix.FlashUtility.Preferences): the settings provider of the
// GUI's saved preferences, which the framework's LocalFileSettingsProvider serves.
using System.Configuration;

namespace Torritix.FlashUtility.Preferences
{
    public class PreferencesSettingsProvider : LocalFileSettingsProvider
    {
    }
}
