/*
 * Holds the GUI's user-scoped settings: where the camera controls sit, the zoom hot keys and two
 * zoom step sizes. Each property reads and writes the base class's string-keyed indexer under its
 * own name. Its attributes give it a default text and name PSGuiSettingsProvider as the provider
 * that stores it. Code shares the single instance from Default, which
 * ApplicationSettingsBase.Synchronized wraps so that calls through it from several threads are
 * serialized.
 */
namespace Mars.quariVia.Ps.Gui.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once, when the type is first used; the Synchronized wrapper locks around its
        /// members, so a read on one thread does not interleave with a write on another.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller gets this same instance, so a value set through it is seen by all readers,
        /// whether or not Save has been called yet.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// When no stored value exists, the default text "100, 100" is converted to a Point, giving
        /// X = 100 and Y = 100; user scope means each user keeps a value of their own.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::System.Drawing.Point CameraControlsLocation {
            // The indexer returns object, so this cast unboxes it; a stored value of another type
            // would throw InvalidCastException here.
            get {
                return ((global::System.Drawing.Point)(this["CameraControlsLocation"]));
            }
            // Assigning changes the value in memory only; it is written out through the provider
            // when Save is called on the settings.
            set {
                this["CameraControlsLocation"] = value;
            }
        }
        
        /// <summary>
        /// When nothing is stored, the settings infrastructure converts the default text "Ctrl+End"
        /// to a HotKey, so that text has to be in a form HotKey's conversion accepts.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+End")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomMaxHotKey {
            // The key string must match a declared setting name exactly, or the base indexer
            // throws SettingsPropertyNotFoundException.
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomMaxHotKey"]));
            }
            set {
                this["ZoomMaxHotKey"] = value;
            }
        }
        
        /// <summary>
        /// Same pattern as ZoomMaxHotKey, with "Ctrl+Home" as its default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+Home")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomMinHotKey {
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomMinHotKey"]));
            }
            set {
                this["ZoomMinHotKey"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to "Ctrl+Down"; its Shift variant is ZoomMinusLargeHotKey below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+Down")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomMinusHotKey {
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomMinusHotKey"]));
            }
            set {
                this["ZoomMinusHotKey"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to "Ctrl+Shift+Down", the Ctrl+Down default of ZoomMinusHotKey with Shift
        /// added.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+Shift+Down")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomMinusLargeHotKey {
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomMinusLargeHotKey"]));
            }
            set {
                this["ZoomMinusLargeHotKey"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to "Ctrl+Up"; its Shift variant is ZoomPlusLargeHotKey below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+Up")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomPlusHotKey {
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomPlusHotKey"]));
            }
            set {
                this["ZoomPlusHotKey"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to "Ctrl+Shift+Up", mirroring ZoomMinusLargeHotKey in the other direction.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ctrl+Shift+Up")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public global::Mars.Common.Controls.HotKey ZoomPlusLargeHotKey {
            get {
                return ((global::Mars.Common.Controls.HotKey)(this["ZoomPlusLargeHotKey"]));
            }
            set {
                this["ZoomPlusLargeHotKey"] = value;
            }
        }
        
        /// <summary>
        /// An int setting with default text "1"; the getter unboxes it, so the stored value must be
        /// an int.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public int ZoomStep {
            get {
                return ((int)(this["ZoomStep"]));
            }
            set {
                this["ZoomStep"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to 5, five times the ZoomStep default; nothing here checks how the two values
        /// relate.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Ps.Gui.PSGuiSettingsProvider))]
        public int ZoomStepLarge {
            get {
                return ((int)(this["ZoomStepLarge"]));
            }
            set {
                this["ZoomStepLarge"] = value;
            }
        }
    }
}
