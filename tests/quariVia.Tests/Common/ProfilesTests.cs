/*
 * Tests profile saving and applying in CoreSettingsProvider with a small module. StudioSettings
 * keeps its values through StudioProvider in a file named after ModuleId. StudioModule registers
 * Brightness as Roaming and Location as Local, so a profile saved for Roaming covers Brightness
 * only. It records every profile callback in Calls, so tests can check which ones ran and in what
 * order. NewModule deletes the settings and profile files and registers a new module for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using Mars.Common;
using Mars.Common.Profiles;
using Xunit;

namespace quariVia.Tests.Common
{
    public class ProfilesTests
    {
        /// <summary>
        /// Names both the module and its settings file, ProfilesTests.settings.xml in the data
        /// folder.
        /// </summary>
        private const string ModuleId = "ProfilesTests";

        [Fact]
        public void AppliedProfileBringsBackTheSavedSettingsOfItsTypesOnly()
        {
            StudioModule module = NewModule();
            module.Settings.Brightness = 5;
            module.Settings.Location = new Point(1, 2);
            // Only Roaming settings are saved, so the profile holds Brightness 5 but not the
            // Location (1, 2).
            CoreSettingsProvider.SaveProfile("Studio", new[] { SettingsType.Roaming });

            module.Settings.Brightness = 9;
            module.Settings.Location = new Point(3, 4);
            // Persists Brightness 9 and Location (3, 4) before the profile is applied.
            module.Settings.Save();
            CoreSettingsProvider.ApplyProfile("Studio");

            // Applying restores Brightness to 5, while Location stays (3, 4) because Local
            // settings are not part of the profile.
            Assert.Equal(5, module.Settings.Brightness);
            Assert.Equal(new Point(3, 4), module.Settings.Location);
            // A new settings object reads 5 from the file, so applying the profile also saved it.
            Assert.Equal(5, new StudioSettings().Brightness);
            // "saving" comes from SaveProfile; "updated" and then "changed" come from
            // ApplyProfile.
            Assert.Equal(new[] { "saving", "updated Studio", "changed Studio" }, module.Calls);
            Assert.Equal(new[] { SettingsType.Roaming }, CoreSettingsProvider.GetProfiles().Single(p => p.Name == "Studio").Types);
        }

        [Fact]
        public void ChangingASettingOfTheAppliedProfileReportsItModified()
        {
            StudioModule module = NewModule();
            CoreSettingsProvider.SaveProfile("Studio", new[] { SettingsType.Roaming });
            CoreSettingsProvider.ApplyProfile("Studio");
            // Cleared so that only calls caused by the saves below are counted.
            module.Calls.Clear();

            module.Settings.Location = new Point(3, 4);
            module.Settings.Save();
            // Changing the Local Location does not modify the Roaming profile, so no callback
            // runs.
            Assert.Empty(module.Calls);

            module.Settings.Brightness = 9;
            module.Settings.Save();
            // Changing the Roaming Brightness reports the applied profile as modified.
            Assert.Equal(new[] { "modified" }, module.Calls);
        }

        [Fact]
        public void SavingOneSettingKeepsTheDefaultsOfTheUnreadOnes()
        {
            NewModule();
            var settings = new StudioSettings { Brightness = 3 };
            // Only Brightness is assigned before Save; Prefix is never read or set.
            settings.Save();

            // Prefix still reads its default "Shot", so the save did not overwrite the value it
            // never loaded.
            Assert.Equal("Shot", new StudioSettings().Prefix);
        }

        private static StudioModule NewModule()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            // Removing the settings and profile files makes every test start from the declared
            // defaults.
            File.Delete(Path.Combine(AppInfo.DataDir, ModuleId + ".settings.xml"));
            File.Delete(CoreSettingsProvider.GetProfileFile("Studio"));

            var module = new StudioModule();
            // The module is registered with the provider only after it is constructed, so its
            // config settings are already declared.
            CoreSettingsProvider.Init(new ModuleAppSettings[] { module });
            return module;
        }

        private class StudioProvider : CoreSettingsProvider
        {
            /// <summary>
            /// Ties the provider to the module's id, and with it to the settings file name.
            /// </summary>
            public StudioProvider() : base(ModuleId) { }
        }

        private class StudioSettings : ApplicationSettingsBase
        {
            [UserScopedSetting, DefaultSettingValue("0"), SettingsProvider(typeof(StudioProvider))]
            public int Brightness
            {
                get { return (int)this["Brightness"]; }
                set { this["Brightness"] = value; }
            }

            /// <summary>
            /// The default string "0, 0" is turned into Point(0, 0) when the value is first read.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("0, 0"), SettingsProvider(typeof(StudioProvider))]
            public Point Location
            {
                get { return (Point)this["Location"]; }
                set { this["Location"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("Shot"), SettingsProvider(typeof(StudioProvider))]
            public string Prefix
            {
                get { return (string)this["Prefix"]; }
                set { this["Prefix"] = value; }
            }
        }

        private class StudioModule : ModuleAppSettings
        {
            public readonly StudioSettings Settings = new StudioSettings();
            public readonly List<string> Calls = new List<string>();

            public StudioModule()
            {
                // Brightness is registered as Roaming and Location as Local; Prefix belongs to
                // neither type.
                AddConfigSettings(PropertiesFor<StudioSettings>().Property(_ => _.Brightness).GetNames(), SettingsType.Roaming);
                AddConfigSettings(PropertiesFor<StudioSettings>().Property(_ => _.Location).GetNames(), SettingsType.Local);
            }

            public override ApplicationSettingsBase ModuleSettings { get { return Settings; } }
            public override string ModuleId { get { return ProfilesTests.ModuleId; } }
            /// <summary>
            /// Each callback returns a lambda that adds a label to Calls, naming the profile where
            /// one is given.
            /// </summary>
            public override Action<string> ProfileChangedCallback { get { return name => Calls.Add("changed " + name); } }
            public override Action<string> ProfileUpdatedCallback { get { return name => Calls.Add("updated " + name); } }
            public override Action ProfileSavingCallback { get { return () => Calls.Add("saving"); } }
            public override Action LatestProfileModifiedCallback { get { return () => Calls.Add("modified"); } }
        }
    }
}
