namespace ImageProcessorModule.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool ApplyCropSettings {
            get {
                return ((bool)(this["ApplyCropSettings"]));
            }
            set {
                this["ApplyCropSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public decimal WidthRatio {
            get {
                return ((decimal)(this["WidthRatio"]));
            }
            set {
                this["WidthRatio"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public decimal HeightRatio {
            get {
                return ((decimal)(this["HeightRatio"]));
            }
            set {
                this["HeightRatio"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int Brightness {
            get {
                return ((int)(this["Brightness"]));
            }
            set {
                this["Brightness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int Contrast {
            get {
                return ((int)(this["Contrast"]));
            }
            set {
                this["Contrast"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public float Gamma {
            get {
                return ((float)(this["Gamma"]));
            }
            set {
                this["Gamma"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int Sharpness {
            get {
                return ((int)(this["Sharpness"]));
            }
            set {
                this["Sharpness"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public global::System.Drawing.Point ProcessingWindowLocation {
            get {
                return ((global::System.Drawing.Point)(this["ProcessingWindowLocation"]));
            }
            set {
                this["ProcessingWindowLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool ResizingEnabled {
            get {
                return ((bool)(this["ResizingEnabled"]));
            }
            set {
                this["ResizingEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public global::System.Drawing.Size ResultSize {
            get {
                return ((global::System.Drawing.Size)(this["ResultSize"]));
            }
            set {
                this["ResultSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int ZoomV2 {
            get {
                return ((int)(this["ZoomV2"]));
            }
            set {
                this["ZoomV2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int VerticalOffsetV2 {
            get {
                return ((int)(this["VerticalOffsetV2"]));
            }
            set {
                this["VerticalOffsetV2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int HorizontalOffsetV2 {
            get {
                return ((int)(this["HorizontalOffsetV2"]));
            }
            set {
                this["HorizontalOffsetV2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public int FrameEffect {
            get {
                return ((int)(this["FrameEffect"]));
            }
            set {
                this["FrameEffect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public uint RoundedCornerRad {
            get {
                return ((uint)(this["RoundedCornerRad"]));
            }
            set {
                this["RoundedCornerRad"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public global::System.Drawing.Color RoundedCornerBackground {
            get {
                return ((global::System.Drawing.Color)(this["RoundedCornerBackground"]));
            }
            set {
                this["RoundedCornerBackground"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool EnlargeEnabled {
            get {
                return ((bool)(this["EnlargeEnabled"]));
            }
            set {
                this["EnlargeEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool ShowFaceRectangle {
            get {
                return ((bool)(this["ShowFaceRectangle"]));
            }
            set {
                this["ShowFaceRectangle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool ShowFaceCenter {
            get {
                return ((bool)(this["ShowFaceCenter"]));
            }
            set {
                this["ShowFaceCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IDImageProcessing")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public string ImageProcessingType {
            get {
                return ((string)(this["ImageProcessingType"]));
            }
            set {
                this["ImageProcessingType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::ImageProcessorModule.IPMSettingsProvider))]
        public bool ConvertToGrayscale {
            get {
                return ((bool)(this["ConvertToGrayscale"]));
            }
            set {
                this["ConvertToGrayscale"] = value;
            }
        }
    }
}
