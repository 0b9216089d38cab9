#pragma warning disable 1591

namespace WindowsFormsApplication1 {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings_forApp : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings_forApp defaultInstance = ((Settings_forApp)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings_forApp())));
        
        public static Settings_forApp Default {
            get {
                return defaultInstance;
            }
        } // End Prop Default
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Test User Setting value")]
        public string TestUserSetting1
        {
            get
            {
                return ((string)(this["TestUserSetting1"]));
            }
            set
            {
                this["TestUserSetting1"] = value;
            }
        } // End Prop TestUserSetting1 
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Test App setting value")]
        public string TestAppSetting1
        {
            get
            {
                return ((string)(this["TestAppSetting1"]));
            }
        } // End Prop TestAppSetting1 
        
    } // End Class Settings_forApp 
    
} // End Namespace
#pragma warning restore 1591
