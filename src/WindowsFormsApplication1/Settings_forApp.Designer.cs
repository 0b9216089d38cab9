#pragma warning disable 1591

namespace WindowsFormsApplication1.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Fixed3D")]
        public global::System.Windows.Forms.BorderStyle testsetting
        {
            get
            {
                return ((global::System.Windows.Forms.BorderStyle)(this["testsetting"]));
            }
            set
            {
                this["testsetting"] = value;
            }
        } // End Prop testsetting 
        
    } // End Class Settings 
    
} // End Namespace
#pragma warning restore 1591
