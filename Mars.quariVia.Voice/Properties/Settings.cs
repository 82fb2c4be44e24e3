/*
 * Typed user-scoped settings for voice commands and the shooting countdown, read and written by
 * name through the ApplicationSettingsBase indexer and stored by VoiceSettingsProvider. All code
 * here reaches them through the one shared Default instance, so a value the options page sets is
 * what the command listener sees on its next read.
 */
namespace Mars.quariVia.Voice.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized, which
        /// matters because recognition callbacks read VoiceCommandsEnabled off the UI thread.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Voice.VoiceSettingsProvider))]
        public bool VoiceCommandsEnabled {
            get {
                return ((bool)(this["VoiceCommandsEnabled"]));
            }
            set {
                // Setting through the indexer raises PropertyChanged with this name, which
                // QuariViaCommandListener uses to start or stop listening at once; nothing is
                // persisted until Save.
                this["VoiceCommandsEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Voice.VoiceSettingsProvider))]
        public bool InformantEnabled {
            get {
                return ((bool)(this["InformantEnabled"]));
            }
            set {
                this["InformantEnabled"] = value;
            }
        }
        
        /// <summary>
        /// The default of 3 matches what VoiceOptionsPage.Reset sets; the setting itself has no
        /// range, only the options page limits it to 1..10.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Voice.VoiceSettingsProvider))]
        public int InformantSeconds {
            get {
                return ((int)(this["InformantSeconds"]));
            }
            set {
                this["InformantSeconds"] = value;
            }
        }
    }
}
