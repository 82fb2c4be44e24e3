/*
 * Saves each module's settings as name and value pairs in an XML file in the data folder, named
 * after the module id. The same XML format is used for profiles: named files that hold, for each
 * module registered through Init, its settings of chosen types. SaveProfile writes the current
 * values out to a profile file, and ApplyProfile reads them back into the modules' settings and
 * saves those. The static state, the registered modules and the last profile applied, is shared by
 * every instance. It lets SetPropertyValues send the modules a notice when a save changes a
 * setting that the applied profile covers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// Keeps the settings of a module in an XML file in the data folder (subclasses name the module);
    /// also keeps the profiles, named sets of the modules' settings, in the Profiles folder.
    /// </summary>
    public class CoreSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        /// <summary>
        /// Profiles are the files in the Profiles folder with this extension, and a profile's name
        /// is its file name without the extension.
        /// </summary>
        private const string ProfileExtension = ".xml";

        /// <summary>
        /// Shared by all instances and replaced by Init; it starts empty, so profiles cover no
        /// modules until Init runs.
        /// </summary>
        private static ModuleAppSettings[] modules = new ModuleAppSettings[0];
        /// <summary>
        /// The profile most recently applied, or null after Init and during ApplyProfile;
        /// SetPropertyValues uses it to tell the modules when that profile's settings are edited.
        /// </summary>
        private static IProfileInfo latestProfile;

        private readonly string moduleId;
        /// <summary>
        /// Set by Reset and cleared by the next GetPropertyValues or SetPropertyValues, so only one
        /// save right after a reset is skipped.
        /// </summary>
        private bool resetPending;

        public CoreSettingsProvider(string moduleId)
        {
            this.moduleId = moduleId;
        }

        #region Settings provider

        public override string ApplicationName { get; set; }

        private string SettingsFile
        {
            get { return Path.Combine(AppInfo.DataDir, moduleId + ".settings.xml"); }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // ProviderBase rejects a null or empty name, so the type's name is used instead.
            base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            // Reading the values again ends any pending reset, so a save that follows a reload is
            // written normally.
            resetPending = false;
            Dictionary<string, string> stored = ReadValues(SettingsFile);
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                // The default is given as the serialized value too: Mono saves an unread value as empty otherwise.
                var value = new SettingsPropertyValue(property);
                string text;
                value.SerializedValue = stored.TryGetValue(property.Name, out text) ? text : property.DefaultValue;
                // Loaded values start out clean, so only values changed afterwards count as
                // changed.
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            if (resetPending)
            {
                // Mono saves the old values right after a reset: they must not come back.
                resetPending = false;
                return;
            }
            Dictionary<string, string> stored = ReadValues(SettingsFile);
            var changed = new List<string>();
            foreach (SettingsPropertyValue value in values)
            {
                string text = value.SerializedValue as string;
                string old;
                // A name missing from the file is compared with its default: with a default of
                // "800", saving "800" is not a change but saving "900" is.
                if (!stored.TryGetValue(value.Name, out old))
                {
                    old = value.Property.DefaultValue as string;
                }
                if (text != old)
                {
                    changed.Add(value.Name);
                }
                // Names already in the file that are not in this collection stay in the dictionary
                // and are written back unchanged.
                stored[value.Name] = text;
            }
            // The whole file is rewritten; WriteValues leaves out null values, so such a setting
            // falls back to its default on the next read.
            WriteValues(new XElement("settings"), stored).Save(SettingsFile);

            ModuleAppSettings module = modules.FirstOrDefault(m => m.ModuleId == moduleId);
            // The notice is sent only when a profile has been applied and one of the changed names
            // is among this module's settings for that profile's types.
            if (latestProfile != null && module != null && module.GetConfigSettings(latestProfile.Types).Intersect(changed).Any())
            {
                ModuleAppSettings.NotifyLatestProfileModified(modules);
            }
        }

        /// <summary>
        /// Forgets the stored values of the module: its settings go back to their defaults.
        /// </summary>
        public void Reset(SettingsContext context)
        {
            // File.Delete does not throw when the file is already missing, so a second reset also
            // succeeds.
            File.Delete(SettingsFile);
            resetPending = true;
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            return new SettingsPropertyValue(property);
        }

        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
        }

        #endregion

        #region Profiles

        /// <summary>
        /// Registers the settings of the modules, the ones that profiles save and apply.
        /// </summary>
        public static void Init(ModuleAppSettings[] modulesSettings)
        {
            // Replaces the registered modules and forgets the last applied profile.
            modules = modulesSettings;
            latestProfile = null;
        }

        public static string ProfilesDir
        {
            get { return Path.Combine(AppInfo.DataDir, "Profiles"); }
        }

        public static string GetProfileFile(string name)
        {
            return Path.Combine(ProfilesDir, name + ProfileExtension);
        }

        public static IProfileInfo[] GetProfiles()
        {
            if (!Directory.Exists(ProfilesDir))
            {
                return new IProfileInfo[0];
            }
            // Profiles are listed by name and read from each file; a missing folder gives an empty
            // array.
            return Directory.GetFiles(ProfilesDir, "*" + ProfileExtension)
                .Select(file => ReadProfileInfo(Path.GetFileNameWithoutExtension(file), XElement.Load(file)))
                .OrderBy(profile => profile.Name)
                .ToArray();
        }

        /// <summary>
        /// Saves, as the profile of the name, the current values of the modules' settings of the types.
        /// </summary>
        public static void SaveProfile(string name, SettingsType[] types)
        {
            // The modules are notified before their values are read, so they can update their
            // settings first.
            ModuleAppSettings.NotifyProfileSaving(modules);

            // The types are stored as comma-joined enum names, which ReadProfileInfo parses back.
            var profile = new XElement("profile", new XAttribute("types", string.Join(",", types)));
            foreach (ModuleAppSettings module in modules)
            {
                ApplicationSettingsBase settings = module.ModuleSettings;
                var values = new Dictionary<string, string>();
                foreach (string setting in module.GetConfigSettings(types))
                {
                    // Each value is serialised the same way the settings file stores it, through
                    // its SettingsProperty.
                    var value = new SettingsPropertyValue(settings.Properties[setting]) { PropertyValue = settings[setting] };
                    values[setting] = value.SerializedValue as string;
                }
                profile.Add(WriteValues(new XElement("module", new XAttribute("id", module.ModuleId)), values));
            }
            // Creates the folder if it is missing; saving then creates the profile file or
            // replaces one of the same name.
            Directory.CreateDirectory(ProfilesDir);
            profile.Save(GetProfileFile(name));

            ModuleAppSettings.NotifyProfileUpdated(modules, name);
        }

        /// <summary>
        /// Loads the values of the profile into the modules' settings and saves them.
        /// </summary>
        public static void ApplyProfile(string name)
        {
            XElement profile = XElement.Load(GetProfileFile(name));
            // Cleared while the modules save, so SetPropertyValues sends no "latest profile
            // modified" notice for the applied values when the modules are saved through this
            // provider.
            latestProfile = null;
            foreach (ModuleAppSettings module in modules)
            {
                XElement element = profile.Elements("module").FirstOrDefault(e => (string)e.Attribute("id") == module.ModuleId);
                // Modules that the profile does not mention keep their current settings.
                if (element == null)
                {
                    continue;
                }
                ApplicationSettingsBase settings = module.ModuleSettings;
                foreach (KeyValuePair<string, string> stored in ReadValues(element))
                {
                    SettingsProperty property = settings.Properties[stored.Key];
                    // Names in the profile that the module no longer defines are skipped.
                    if (property != null)
                    {
                        // The stored text is turned back into a typed value through the property's
                        // own serialisation.
                        settings[stored.Key] = new SettingsPropertyValue(property) { SerializedValue = stored.Value }.PropertyValue;
                    }
                }
                settings.Save();
            }
            // Set only after every module has saved, so later edits to these settings are noticed.
            latestProfile = ReadProfileInfo(name, profile);

            ModuleAppSettings.NotifyProfileChanged(modules, name);
        }

        #endregion

        #region XML

        private static Dictionary<string, string> ReadValues(string file)
        {
            // A missing file reads as no stored values, so every setting uses its default.
            return File.Exists(file) ? ReadValues(XElement.Load(file)) : new Dictionary<string, string>();
        }

        private static Dictionary<string, string> ReadValues(XElement element)
        {
            // Two settings with the same name make ToDictionary throw.
            return element.Elements("setting").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
        }

        private static XElement WriteValues(XElement element, Dictionary<string, string> values)
        {
            // Null values are not written, so no element ever holds a null setting.
            foreach (KeyValuePair<string, string> value in values.Where(v => v.Value != null))
            {
                element.Add(new XElement("setting", new XAttribute("name", value.Key), value.Value));
            }
            return element;
        }

        private static IProfileInfo ReadProfileInfo(string name, XElement profile)
        {
            // An empty types attribute gives an empty array; a name that is not a SettingsType
            // makes Enum.Parse throw.
            SettingsType[] types = ((string)profile.Attribute("types")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(type => (SettingsType)Enum.Parse(typeof(SettingsType), type))
                .ToArray();
            return new ProfileInfo(name, types);
        }

        /// <summary>
        /// Holds a profile's name and types as given; Types returns the array itself, not a copy.
        /// </summary>
        private class ProfileInfo : IProfileInfo
        {
            private readonly string name;
            private readonly SettingsType[] types;

            public ProfileInfo(string name, SettingsType[] types)
            {
                this.name = name;
                this.types = types;
            }

            public string Name
            {
                get { return name; }
            }

            public SettingsType[] Types
            {
                get { return types; }
            }
        }

        #endregion
    }
}
