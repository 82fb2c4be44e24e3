/*
 * Exposes the core module's stored options as typed properties of one shared instance,
 * Settings.Default. Each property reads and writes through the ApplicationSettingsBase indexer
 * under its own name, and its SettingsProvider attribute sends loading and saving to
 * CoreModuleSettingsProvider. When nothing is stored, the DefaultSettingValue text is converted to
 * the property's type, so "True" becomes true, "0, 0" an empty Point or Size and "Blue" a Color. A
 * setter changes only the loaded copy; the value is written out when Save is called, as
 * ProfilesService does right after it changes Profile.
 */
namespace Mars.quariVia.Core.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Created once when the type is first used and wrapped by Synchronized, so every caller of
        /// Default shares one instance and one set of loaded values, and a change made through it
        /// anywhere is seen everywhere.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// The instance that ProfilesService and DestinationFormatProvider read; a second new
        /// Settings would load and hold its own separate copy of every value.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default text "True" is converted to the bool true whenever nothing is stored for
        /// this setting.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool HideToTray {
            get {
                // The indexer returns object, so the cast unboxes it; a stored value of another
                // type makes the cast throw InvalidCastException instead of returning a bool.
                return ((bool)(this["HideToTray"]));
            }
            set {
                // Only the loaded value changes here; it reaches storage through the provider when
                // Save runs.
                this["HideToTray"] = value;
            }
        }
        
        /// <summary>
        /// The string key must equal the property name, because the base class finds each setting
        /// by the name of its property; a mismatch makes the indexer throw rather than return a
        /// value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool CloseOnCapture {
            get {
                return ((bool)(this["CloseOnCapture"]));
            }
            set {
                this["CloseOnCapture"] = value;
            }
        }
        
        /// <summary>
        /// Off by default: the text "False" becomes false until a value is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool TouchscreenInterface {
            get {
                return ((bool)(this["TouchscreenInterface"]));
            }
            set {
                this["TouchscreenInterface"] = value;
            }
        }
        
        /// <summary>
        /// Off by default, set independently of TouchscreenInterface; nothing in this class ties
        /// the two flags together.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool CompactMode {
            get {
                return ((bool)(this["CompactMode"]));
            }
            set {
                this["CompactMode"] = value;
            }
        }
        
        /// <summary>
        /// The seven Show...Button flags below all default to true and are independent; turning one
        /// off changes none of the others.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowProfileButton {
            get {
                return ((bool)(this["ShowProfileButton"]));
            }
            set {
                this["ShowProfileButton"] = value;
            }
        }
        
        /// <summary>
        /// Default true, and like the other button flags it is read fresh through the indexer on
        /// every get.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowCloseButton {
            get {
                return ((bool)(this["ShowCloseButton"]));
            }
            set {
                this["ShowCloseButton"] = value;
            }
        }
        
        /// <summary>
        /// Default true; the name is kept as it stands and is also the key under which the value is
        /// stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowCaptureToTwainButton {
            get {
                return ((bool)(this["ShowCaptureToTwainButton"]));
            }
            set {
                this["ShowCaptureToTwainButton"] = value;
            }
        }
        
        /// <summary>
        /// Default true; independent of ShowCaptureToTwainButton and ShowCaptureToClipboardButton.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowCaptureToFileButton {
            get {
                return ((bool)(this["ShowCaptureToFileButton"]));
            }
            set {
                this["ShowCaptureToFileButton"] = value;
            }
        }
        
        /// <summary>
        /// Default true; turning it off leaves the other capture button flags as they are.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowCaptureToClipboardButton {
            get {
                return ((bool)(this["ShowCaptureToClipboardButton"]));
            }
            set {
                this["ShowCaptureToClipboardButton"] = value;
            }
        }
        
        /// <summary>
        /// Default true; the name is kept as it stands, and the string key must keep matching it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowUpdateAeAfButton {
            get {
                return ((bool)(this["ShowUpdateAeAfButton"]));
            }
            set {
                this["ShowUpdateAeAfButton"] = value;
            }
        }
        
        /// <summary>
        /// Last of the seven button flags, default true like the rest.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool ShowCameraSettingsButton {
            get {
                return ((bool)(this["ShowCameraSettingsButton"]));
            }
            set {
                this["ShowCameraSettingsButton"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to an empty string rather than null, so string methods can be called on a fresh
        /// value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string Language {
            get {
                // Casting object to string passes a null stored value through as null instead of
                // throwing.
                return ((string)(this["Language"]));
            }
            set {
                this["Language"] = value;
            }
        }
        
        /// <summary>
        /// Name of the current profile as ProfilesService reads it. The default empty string, also
        /// written by ResetCurrentProfile, means no profile is current; in that case ProfilesUI
        /// opens the new profile wizard instead of offering an update.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string Profile {
            get {
                return ((string)(this["Profile"]));
            }
            set {
                // ProfilesService writes here and saves straight away; a write from anywhere else
                // stays in memory until the next Save.
                this["Profile"] = value;
            }
        }
        
        /// <summary>
        /// Plain text with an empty default; this class checks nothing about it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string CameraName {
            get {
                return ((string)(this["CameraName"]));
            }
            set {
                this["CameraName"] = value;
            }
        }
        
        /// <summary>
        /// Empty by default; this class does not check that the text is a path or that any folder
        /// exists.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string ImageFolder {
            get {
                return ((string)(this["ImageFolder"]));
            }
            set {
                this["ImageFolder"] = value;
            }
        }
        
        /// <summary>
        /// Default text "Image"; it is kept exactly as typed, with no trimming here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Image")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string ImagePrefix {
            get {
                return ((string)(this["ImagePrefix"]));
            }
            set {
                this["ImagePrefix"] = value;
            }
        }
        
        /// <summary>
        /// On by default; ImageCounter keeps its number whether or not this flag is on.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool UseImageCounter {
            get {
                return ((bool)(this["UseImageCounter"]));
            }
            set {
                this["UseImageCounter"] = value;
            }
        }
        
        /// <summary>
        /// Default 1, stored as an int; nothing in this class increments it or limits its range.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int ImageCounter {
            get {
                return ((int)(this["ImageCounter"]));
            }
            set {
                this["ImageCounter"] = value;
            }
        }
        
        /// <summary>
        /// The date flags FlattenDate, SeparateYear, SeparateMonth and SeparateDay all default to
        /// false and are stored separately.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool FlattenDate {
            get {
                return ((bool)(this["FlattenDate"]));
            }
            set {
                this["FlattenDate"] = value;
            }
        }
        
        /// <summary>
        /// Independent of SeparateMonth and SeparateDay; nothing here stops SeparateDay being on
        /// while SeparateYear is off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool SeparateYear {
            get {
                return ((bool)(this["SeparateYear"]));
            }
            set {
                this["SeparateYear"] = value;
            }
        }
        
        /// <summary>
        /// Default false; its value is stored apart from the year and day flags.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool SeparateMonth {
            get {
                return ((bool)(this["SeparateMonth"]));
            }
            set {
                this["SeparateMonth"] = value;
            }
        }
        
        /// <summary>
        /// Default false; each of the date flags is read on its own through the indexer.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool SeparateDay {
            get {
                return ((bool)(this["SeparateDay"]));
            }
            set {
                this["SeparateDay"] = value;
            }
        }
        
        /// <summary>
        /// Default false; the text "False" is converted to the bool when nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool OverwriteExistingImage {
            get {
                return ((bool)(this["OverwriteExistingImage"]));
            }
            set {
                this["OverwriteExistingImage"] = value;
            }
        }
        
        /// <summary>
        /// Default false, independent of OverwriteExistingImage.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool AskBeforeSave {
            get {
                return ((bool)(this["AskBeforeSave"]));
            }
            set {
                this["AskBeforeSave"] = value;
            }
        }
        
        /// <summary>
        /// DestinationFormatProvider.Get matches this text against each entry of
        /// ImageFormatConverter.Infos; with the default ".jpg" the first entry whose Match accepts
        /// it is used, and a text that no entry accepts falls back to the JPEG entry.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".jpg")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string ImageFormat {
            get {
                // Read again on every call, so a format changed here is picked up the next time
                // DestinationFormatProvider.Get runs.
                return ((string)(this["ImageFormat"]));
            }
            set {
                this["ImageFormat"] = value;
            }
        }
        
        /// <summary>
        /// Percent in the sense ConstImageCompressionStrategy gives its argument, quality = 100 -
        /// compression; if this default 10 is passed there, the JPEG quality is 100 - 10 = 90.
        /// Nothing here keeps it at or under MaxImageCompression.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int ImageCompression {
            get {
                return ((int)(this["ImageCompression"]));
            }
            set {
                this["ImageCompression"] = value;
            }
        }
        
        /// <summary>
        /// Default 50, which under the same formula means quality 100 - 50 = 50; the property is a
        /// plain int with no range check in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int MaxImageCompression {
            get {
                return ((int)(this["MaxImageCompression"]));
            }
            set {
                this["MaxImageCompression"] = value;
            }
        }
        
        /// <summary>
        /// Off by default; ImageSizeLimit keeps its number whether or not this flag is on.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool LimitImageSize {
            get {
                return ((bool)(this["LimitImageSize"]));
            }
            set {
                this["LimitImageSize"] = value;
            }
        }
        
        /// <summary>
        /// Default 500, stored as an int with no range check in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int ImageSizeLimit {
            get {
                return ((int)(this["ImageSizeLimit"]));
            }
            set {
                this["ImageSizeLimit"] = value;
            }
        }
        
        /// <summary>
        /// Off by default; ImageResolution keeps its number whether or not this flag is on.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool SetImageResolution {
            get {
                return ((bool)(this["SetImageResolution"]));
            }
            set {
                this["SetImageResolution"] = value;
            }
        }
        
        /// <summary>
        /// Default 300. ExifHelper.SetImageResolution takes dots per inch as an int and writes it
        /// as the rational dpi/1, so a value of 300 passed there is stored as 300/1 in both
        /// resolution tags.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int ImageResolution {
            get {
                return ((int)(this["ImageResolution"]));
            }
            set {
                this["ImageResolution"] = value;
            }
        }
        
        /// <summary>
        /// Off by default, unlike EnableFaceDetection, which defaults to true.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool EnableImageProcessing {
            get {
                return ((bool)(this["EnableImageProcessing"]));
            }
            set {
                this["EnableImageProcessing"] = value;
            }
        }
        
        /// <summary>
        /// On by default; stored apart from EnableFaceTracking, which defaults to off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool EnableFaceDetection {
            get {
                return ((bool)(this["EnableFaceDetection"]));
            }
            set {
                this["EnableFaceDetection"] = value;
            }
        }
        
        /// <summary>
        /// Default false; this class does not make it depend on EnableFaceDetection.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool EnableFaceTracking {
            get {
                return ((bool)(this["EnableFaceTracking"]));
            }
            set {
                this["EnableFaceTracking"] = value;
            }
        }
        
        /// <summary>
        /// Default 10, stored as an int with no range check in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int FaceTrackingSpeed {
            get {
                return ((int)(this["FaceTrackingSpeed"]));
            }
            set {
                this["FaceTrackingSpeed"] = value;
            }
        }
        
        /// <summary>
        /// Kept as a plain int rather than an enum, so any stored whole number loads without an
        /// enum conversion; the default is 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int ProcessingWindowMode {
            get {
                return ((int)(this["ProcessingWindowMode"]));
            }
            set {
                this["ProcessingWindowMode"] = value;
            }
        }
        
        /// <summary>
        /// The default text "None" is converted to the Processors.Rotation member of that name; a
        /// stored name that is no member of the enum would not convert.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::Mars.quariVia.Core.Processors.Rotation Rotation {
            get {
                // Unboxes to the enum type; a value stored as some other type makes this cast
                // throw.
                return ((global::Mars.quariVia.Core.Processors.Rotation)(this["Rotation"]));
            }
            set {
                this["Rotation"] = value;
            }
        }
        
        /// <summary>
        /// Default 5, stored as an int; its unit is not stated in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public int TlcInterval {
            get {
                return ((int)(this["TlcInterval"]));
            }
            set {
                this["TlcInterval"] = value;
            }
        }
        
        /// <summary>
        /// Default 20, below ZebraMaxLightness's 235; this class does not enforce that order, so a
        /// stored minimum can exceed the maximum.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public float ZebraMinLightness {
            get {
                // Stored as float, so the default text "20" becomes 20.0f; a setting stored as
                // another numeric type would fail this unboxing cast.
                return ((float)(this["ZebraMinLightness"]));
            }
            set {
                this["ZebraMinLightness"] = value;
            }
        }
        
        /// <summary>
        /// Default 235, above ZebraMinLightness's 20; the two are saved separately and never
        /// compared here.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("235")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public float ZebraMaxLightness {
            get {
                return ((float)(this["ZebraMaxLightness"]));
            }
            set {
                this["ZebraMaxLightness"] = value;
            }
        }
        
        /// <summary>
        /// The default text "Blue" is converted by the Color type converter from the known color
        /// name, giving Color.Blue.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::System.Drawing.Color ZebraUnderExpositionColor {
            get {
                return ((global::System.Drawing.Color)(this["ZebraUnderExpositionColor"]));
            }
            set {
                this["ZebraUnderExpositionColor"] = value;
            }
        }
        
        /// <summary>
        /// The default text "Red" is converted to Color.Red the same way as the under-exposure
        /// color.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::System.Drawing.Color ZebraOverExpositionColor {
            get {
                return ((global::System.Drawing.Color)(this["ZebraOverExpositionColor"]));
            }
            set {
                this["ZebraOverExpositionColor"] = value;
            }
        }
        
        /// <summary>
        /// The Point converter reads "0, 0" as x = 0 and y = 0, which equals Point.Empty.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::System.Drawing.Point MainFormLocation {
            get {
                // Point is a struct, so the caller gets a copy; changing its X or Y changes
                // nothing stored until the whole value is assigned back.
                return ((global::System.Drawing.Point)(this["MainFormLocation"]));
            }
            set {
                this["MainFormLocation"] = value;
            }
        }
        
        /// <summary>
        /// The default "0, 0" converts to a Size whose IsEmpty is true.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::System.Drawing.Size MainFormSize {
            get {
                // Size is a struct, so as with the location only a full assignment through the
                // setter changes the stored value.
                return ((global::System.Drawing.Size)(this["MainFormSize"]));
            }
            set {
                this["MainFormSize"] = value;
            }
        }
        
        /// <summary>
        /// The default text "Normal" converts to FormWindowState.Normal.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public global::System.Windows.Forms.FormWindowState MainFormWindowState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["MainFormWindowState"]));
            }
            set {
                this["MainFormWindowState"] = value;
            }
        }
        
        /// <summary>
        /// A string setting with an empty default, read and written through the indexer like the
        /// others.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string AdminPassword {
            get {
                return ((string)(this["AdminPassword"]));
            }
            set {
                this["AdminPassword"] = value;
            }
        }
        
        /// <summary>
        /// Off by default, stored apart from LockOnExit.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool LockedMode {
            get {
                return ((bool)(this["LockedMode"]));
            }
            set {
                this["LockedMode"] = value;
            }
        }
        
        /// <summary>
        /// Default false; this class sets no link between this flag and LockedMode.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public bool LockOnExit {
            get {
                return ((bool)(this["LockOnExit"]));
            }
            set {
                this["LockOnExit"] = value;
            }
        }
        
        /// <summary>
        /// Kept as one string with an empty default; any list it holds has to be packed into that
        /// text by whoever writes it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsProviderAttribute(typeof(global::Mars.quariVia.Core.CoreModuleSettingsProvider))]
        public string ExternalTools {
            get {
                return ((string)(this["ExternalTools"]));
            }
            set {
                this["ExternalTools"] = value;
            }
        }
    }
}
