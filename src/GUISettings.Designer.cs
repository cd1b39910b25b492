namespace Torritix.FlashUtility.GUI {
    using System;
    using System.Diagnostics;
#if !SILVERLIGHT
    using System.Resources;
#endif
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.ComponentModel;
    using System.Configuration;
    using Torritix.FlashUtility.Preferences;
    using System.Xml.Serialization;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(Torritix.FlashUtility.Preferences.PreferencesSettingsProvider))]
    public sealed class GUISettings : global::System.Configuration.ApplicationSettingsBase {

        private static GUISettings defaultInstance = ((GUISettings)(global::System.Configuration.SettingsBase.Synchronized(new GUISettings())));

        public GUISettings() {
            SettingChanging += new global::System.Configuration.SettingChangingEventHandler(this.OnSettingValueChanging);
            PropertyChanged += new PropertyChangedEventHandler(OnSettingPropertyChangeCommit);
            SettingsSaving += new global::System.Configuration.SettingsSavingEventHandler(this.OnSettingsSave);
        }

        #region "Events related to User Object's Property change."
        
        /// <summary>
        /// This method calls the Base Class method to save the Pending Settings, if any.
        /// In this process the Setting Value will be written to the Underlying Backend.
        /// </summary>
        private void OnSettingPropertyChangeCommit(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Save();
            }
            catch(Exception)
            {
            }
        }
        #endregion

        #region "Events fired by SettingsBase."
        /// <summary>
        /// This event is fired whenever a specific property value is changing.
        /// </summary>
        private void OnSettingValueChanging(object sender, System.Configuration.SettingChangingEventArgs e) 
        {
        }

        /// <summary>
        /// This event is fired when the new setting values are going to be saved in the underlying system.
        /// </summary>
        private void OnSettingsSave(object sender, System.ComponentModel.CancelEventArgs e) {
        }
        #endregion

        public static GUISettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        #region "User Preferences Property Declarations with their Default Values"

        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("False")]
        public bool ExpandCriticality
        {
            get
            {
                return ((bool)(this["ExpandCriticality"]));
            }
            set
            {
                this["ExpandCriticality"] = value;
            }
        }

        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("False")]
        public bool ExpandUpdateType
        {
            get
            {
                return ((bool)(this["ExpandUpdateType"]));
            }
            set
            {
                this["ExpandUpdateType"] = value;
            }
        }

        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("False")]
        public bool ExpandDeviceCategory
        {
            get
            {
                return ((bool)(this["ExpandDeviceCategory"]));
            }
            set
            {
                this["ExpandDeviceCategory"] = value;
            }
        }

        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("False")]
        public bool AutoReboot
        {
            get
            {
                return ((bool)(this["AutoReboot"]));
            }
            set
            {
                this["AutoReboot"] = value;
            }
        }
		

		[UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("1200")]
        public double Width
        {
            get
            {
                return ((double)(this["Width"]));
            }
            set
            {
                this["Width"] = value;
            }
        }

		[UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("700")]
        public double Height
        {
            get
            {
                return ((double)(this["Height"]));
            }
            set
            {
                this["Height"] = value;
            }
        }

		[UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("Normal")]
        public WindowState WindowState
        {
            get
            {
                return ((WindowState)(this["WindowState"]));
            }
            set
            {
                this["WindowState"] = value;
            }
        }
        
        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("")]
        public string SystemDetailsSortColumn
        {
            get
            {
                return ((string)(this["SystemDetailsSortColumn"]));
            }
            set
            {
                this["SystemDetailsSortColumn"] = value;
            }
        }
        
        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection SystemDetailsSortDirection
        {
            get
            {
                return ((ListSortDirection)(this["SystemDetailsSortDirection"]));
            }
            set
            {
                this["SystemDetailsSortDirection"] = value;
            }
        }
        
        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("")]
        public string EventLogSortColumn
        {
            get
            {
                return ((string)(this["EventLogSortColumn"]));
            }
            set
            {
                this["EventLogSortColumn"] = value;
            }
        }
        
        [UserScopedSetting()]
        [DebuggerNonUserCode()]
        [DefaultSettingValue("Ascending")]
        public ListSortDirection EventLogSortDirection
        {
            get
            {
                return ((ListSortDirection)(this["EventLogSortDirection"]));
            }
            set
            {
                this["EventLogSortDirection"] = value;
            }
        }
		
        #endregion

    }
}
