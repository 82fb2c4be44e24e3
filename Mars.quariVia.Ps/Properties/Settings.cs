using System;
using System.Diagnostics;

namespace Mars.quariVia.Ps.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        #region Parameters

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [DebuggerNonUserCode]
        public bool ControlRecPause
        {
            get
            {
                return ((bool)(this["ControlRecPause"]));
            }
            set
            {
                this["ControlRecPause"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [DebuggerNonUserCode]
        public Int32 CPZoom
        {
            get
            {
                return ((Int32)(this["CPZoom"]));
            }
            set
            {
                this["CPZoom"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPMeteringType
        {
            get
            {
                return ((string)(this["CPMeteringType"]));
            }
            set
            {
                this["CPMeteringType"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPResolution
        {
            get
            {
                return ((string)(this["CPResolution"]));
            }
            set
            {
                this["CPResolution"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPImageQuality
        {
            get
            {
                return ((string)(this["CPImageQuality"]));
            }
            set
            {
                this["CPImageQuality"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPWhiteBalance
        {
            get
            {
                return ((string)(this["CPWhiteBalance"]));
            }
            set
            {
                this["CPWhiteBalance"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        [DebuggerNonUserCode]
        public string CPISOSpeed
        {
            get
            {
                return ((string)(this["CPISOSpeed"]));
            }
            set
            {
                this["CPISOSpeed"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [DebuggerNonUserCode]
        public string CPFocusingZone
        {
            get
            {
                return ((string)(this["CPFocusingZone"]));
            }
            set
            {
                this["CPFocusingZone"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPFlashMode
        {
            get
            {
                return ((string)(this["CPFlashMode"]));
            }
            set
            {
                this["CPFlashMode"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPTV
        {
            get
            {
                return ((string)(this["CPTV"]));
            }
            set
            {
                this["CPTV"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPAV
        {
            get
            {
                return ((string)(this["CPAV"]));
            }
            set
            {
                this["CPAV"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [DebuggerNonUserCode]
        public string CPExpComp
        {
            get
            {
                return ((string)(this["CPExpComp"]));
            }
            set
            {
                this["CPExpComp"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [DebuggerNonUserCode]
        public string CPFlashComp
        {
            get
            {
                return ((string)(this["CPFlashComp"]));
            }
            set
            {
                this["CPFlashComp"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [DebuggerNonUserCode]
        public string CPRedEyeCorr
        {
            get
            {
                return ((string)(this["CPRedEyeCorr"]));
            }
            set
            {
                this["CPRedEyeCorr"] = value;
            }
        }

        [global::System.Configuration.SettingsProviderAttribute(typeof(PSSettingsProvider))]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        [DebuggerNonUserCode]
        public string CPFlashPower
        {
            get
            {
                return ((string)(this["CPFlashPower"]));
            }
            set
            {
                this["CPFlashPower"] = value;
            }
        }
        #endregion
    }
}
