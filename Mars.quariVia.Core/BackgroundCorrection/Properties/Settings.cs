/*
 * Holds the four user-scoped background correction settings: Enabled, Mode, Preset and
 * ProcessPreview. Each property reads or writes the base class's indexer under its own name and
 * casts the stored object back to its type. When no value is stored, the settings system converts
 * the DefaultSettingValue string, so "False" becomes false and "Auto" becomes
 * BackgroundCorrectionMode.Auto. Every property is read and written through
 * BackgroundCorrectionSettingsProvider, which passes the name "BackgroundCorrection" to
 * CoreSettingsProvider.
 */
namespace BackgroundCorrection.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single shared instance so that its members are accessed under a
        /// lock when several threads use it.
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
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::BackgroundCorrection.Properties.BackgroundCorrectionSettingsProvider))]
        public bool Enabled {
            get {
                // The cast unboxes the stored object; a value of another type here throws
                // InvalidCastException.
                return ((bool)(this["Enabled"]));
            }
            set {
                this["Enabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::BackgroundCorrection.Properties.BackgroundCorrectionSettingsProvider))]
        public global::BackgroundCorrection.BackgroundCorrectionMode Mode {
            get {
                // The default "Auto" is the enum member name; Mode chooses between automatic
                // normalisation and the gains of a preset.
                return ((global::BackgroundCorrection.BackgroundCorrectionMode)(this["Mode"]));
            }
            set {
                this["Mode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::BackgroundCorrection.Properties.BackgroundCorrectionSettingsProvider))]
        public string Preset {
            get {
                // This is a preset name for CorrectionPreset.FindByName. The default "White"
                // matches the first preset; a name that matches no preset gives null there.
                return ((string)(this["Preset"]));
            }
            set {
                this["Preset"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::BackgroundCorrection.Properties.BackgroundCorrectionSettingsProvider))]
        public bool ProcessPreview {
            get {
                return ((bool)(this["ProcessPreview"]));
            }
            set {
                this["ProcessPreview"] = value;
            }
        }
    }
    
    /// <summary>
    /// Keeps the background correction settings in the module's settings file.
    /// </summary>
    public class BackgroundCorrectionSettingsProvider : global::Mars.Common.Profiles.CoreSettingsProvider {
        
        /// <summary>
        /// The base constructor receives the same name for all four settings, so they are handled
        /// together.
        /// </summary>
        public BackgroundCorrectionSettingsProvider() : base("BackgroundCorrection") {
        }
    }
}
