// Stand-in for the flash engine (Torritix.FlashUtility.Core): its exit codes and the settings that
// the GUI reads.
using System.Configuration;
using System.Diagnostics;

namespace Torritix.FlashUtility.Core
{
    public enum ApplicationExitCode : uint
    {
        Success = 0
    }

    public sealed class InternalSettings : ApplicationSettingsBase
    {
        private static InternalSettings defaultInstance = ((InternalSettings)(SettingsBase.Synchronized(new InternalSettings())));

        public static InternalSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// When true, the GUI loads its string files from beside the program.
        /// </summary>
        [ApplicationScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("False")]
        public bool ExternalLocalizationData
        {
            get
            {
                return ((bool)(this["ExternalLocalizationData"]));
            }
        }

        [ApplicationScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("1000")]
        public double MainWindowMinWidth
        {
            get
            {
                return ((double)(this["MainWindowMinWidth"]));
            }
        }

        [ApplicationScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("600")]
        public double MainWindowMinHeight
        {
            get
            {
                return ((double)(this["MainWindowMinHeight"]));
            }
        }
    }

    public sealed class UserSettings : ApplicationSettingsBase
    {
        private static UserSettings defaultInstance = ((UserSettings)(SettingsBase.Synchronized(new UserSettings())));

        public static UserSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The language tag of the GUI, such as "de" or "de-AT"; empty for the UI culture.
        /// </summary>
        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("")]
        public string Language
        {
            get
            {
                return ((string)(this["Language"]));
            }
        }
    }
}
