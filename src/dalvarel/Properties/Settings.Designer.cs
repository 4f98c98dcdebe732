using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

namespace dalvarel.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string open_recent_items
        {
            get { return ((string)(this["open_recent_items"])); }
            set { this["open_recent_items"] = value; }
        }
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string license_data
        {
            get { return ((string)(this["license_data"])); }
            set { this["license_data"] = value; }
        }
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string last_opp_date
        {
            get { return ((string)(this["last_opp_date"])); }
            set { this["last_opp_date"] = value; }
        }
        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e) {}
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {}
    }
}
