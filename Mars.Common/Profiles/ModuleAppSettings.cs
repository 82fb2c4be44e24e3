using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Mars.Common.Tools;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// A module's part in the profiles: its settings, the names of the settings of each
    /// <see cref="SettingsType"/> and the callbacks that tell the module about profile changes.
    /// </summary>
    public abstract class ModuleAppSettings
    {
        private readonly Dictionary<SettingsType, List<string>> configSettings = new Dictionary<SettingsType, List<string>>();

        #region Events

        /// <summary>
        /// Raised after a profile was applied to all modules (after their own callbacks).
        /// </summary>
        public static event EventHandler<EventArgs<string>> ProfileChanged = (s, e) => { };

        /// <summary>
        /// Raised after a profile was saved.
        /// </summary>
        public static event EventHandler<EventArgs<string>> ProfileUpdated = (s, e) => { };

        /// <summary>
        /// Raised before a profile is saved, so that the modules can store their pending values.
        /// </summary>
        public static event EventHandler ProfileSaving = (s, e) => { };

        /// <summary>
        /// Raised when a setting held by the last applied profile changes.
        /// </summary>
        public static event EventHandler LatestProfileModified = (s, e) => { };

        #endregion

        #region Module

        public abstract ApplicationSettingsBase ModuleSettings { get; }

        public abstract string ModuleId { get; }

        public abstract Action<string> ProfileChangedCallback { get; }

        public abstract Action<string> ProfileUpdatedCallback { get; }

        public abstract Action ProfileSavingCallback { get; }

        public abstract Action LatestProfileModifiedCallback { get; }

        #endregion

        #region Config settings

        protected PropertyNames<TSettings> PropertiesFor<TSettings>()
        {
            return new PropertyNames<TSettings>();
        }

        /// <summary>
        /// Adds settings, named as in <see cref="ModuleSettings"/>, to those that profiles of the type hold.
        /// </summary>
        protected void AddConfigSettings(IEnumerable<string> names, SettingsType type)
        {
            List<string> list;
            if (!configSettings.TryGetValue(type, out list))
            {
                list = new List<string>();
                configSettings.Add(type, list);
            }
            list.AddRange(names);
        }

        internal IEnumerable<string> GetConfigSettings(IEnumerable<SettingsType> types)
        {
            return types.Where(configSettings.ContainsKey).SelectMany(type => configSettings[type]);
        }

        #endregion

        #region Notifications

        internal static void NotifyProfileChanged(IEnumerable<ModuleAppSettings> modules, string name)
        {
            foreach (ModuleAppSettings module in modules)
            {
                module.ProfileChangedCallback(name);
            }
            ProfileChanged(null, new EventArgs<string> { Data = name });
        }

        internal static void NotifyProfileUpdated(IEnumerable<ModuleAppSettings> modules, string name)
        {
            foreach (ModuleAppSettings module in modules)
            {
                module.ProfileUpdatedCallback(name);
            }
            ProfileUpdated(null, new EventArgs<string> { Data = name });
        }

        internal static void NotifyProfileSaving(IEnumerable<ModuleAppSettings> modules)
        {
            foreach (ModuleAppSettings module in modules)
            {
                module.ProfileSavingCallback();
            }
            ProfileSaving(null, EventArgs.Empty);
        }

        internal static void NotifyLatestProfileModified(IEnumerable<ModuleAppSettings> modules)
        {
            foreach (ModuleAppSettings module in modules)
            {
                module.LatestProfileModifiedCallback();
            }
            LatestProfileModified(null, EventArgs.Empty);
        }

        #endregion
    }
}
