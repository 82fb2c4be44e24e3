/*
 * Keeps the library's user-scoped update settings in an ApplicationSettingsBase subclass whose
 * values are loaded and stored through CommonSettingsProvider. Code reaches them through the one
 * shared Default instance.
 */
using System;
using System.Configuration;
using Mars.Common.Profiles;
using Mars.Common.Updates;

namespace Mars.Common.Properties
{
    /// <summary>
    /// The settings of the library: the update check.
    /// </summary>
    [SettingsProvider(typeof(CommonSettingsProvider))]
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that its members can be used from several threads.
        /// All callers share this one object.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Weekly")]
        public UpdatePeriod UpdatePeriod
        {
            // The indexer key must match the property name. The stored object is cast back, so a
            // value of another type would throw InvalidCastException.
            get { return (UpdatePeriod)this["UpdatePeriod"]; }
            set { this["UpdatePeriod"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UpdateSource
        {
            get { return (string)this["UpdateSource"]; }
            set { this["UpdateSource"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01")]
        public DateTime LastUpdateCheck
        {
            get { return (DateTime)this["LastUpdateCheck"]; }
            set { this["LastUpdateCheck"] = value; }
        }
    }

    internal class CommonSettingsProvider : CoreSettingsProvider
    {
        public CommonSettingsProvider()
            : base("Common")
        {
        }
    }
}
