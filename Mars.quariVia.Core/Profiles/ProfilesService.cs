/*
 * Manages named profiles, each kept in a file by CoreSettingsProvider, and tracks which one is
 * current through Settings.Default.Profile, where an empty string means none. Create saves the
 * chosen setting types to the file and then applies it. Apply checks that the file exists before
 * it makes the profile current. Rename and Delete keep the current name in step with the file.
 */
using System.IO;
using System.Linq;
using Mars.Common.Logging;
using Mars.Common.Profiles;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Profiles
{
	/// <summary>
	/// Keeps the profiles, the modules' settings saved by name, and the current profile (<see cref="Settings.Profile"/>).
	/// </summary>
	internal class ProfilesService : IProfilesService
	{
		#region Current profile

		public string CurrentProfile
		{
			get { return Settings.Default.Profile; }
		}

		public void ResetCurrentProfile()
		{
			SetCurrentProfile(string.Empty);
		}

		private static void SetCurrentProfile(string name)
		{
			Settings.Default.Profile = name;
			// Saved at once so that the choice survives a restart.
			Settings.Default.Save();
		}

		public void Create(string name, SettingsType[] types)
		{
			CoreSettingsProvider.SaveProfile(name, types);
			Apply(name);
		}

		public void Apply(string name)
		{
			// A missing file is logged, and if it was the current profile the current name is
			// cleared rather than left naming nothing.
			if (!File.Exists(CoreSettingsProvider.GetProfileFile(name)))
			{
				Log.WarnFormat("Profile '{0}' not found", name);
				if (name == CurrentProfile)
				{
					ResetCurrentProfile();
				}
				return;
			}

			SetCurrentProfile(name);
			CoreSettingsProvider.ApplyProfile(name);
		}

		public void Update(string name)
		{
			// Saves again with the types recorded for this profile, not with a new choice.
			CoreSettingsProvider.SaveProfile(name, ProfileInfo(name).Types);
		}

		#endregion

		#region Profile files

		public string[] Profiles
		{
			get { return CoreSettingsProvider.GetProfiles().Select(profile => profile.Name).ToArray(); }
		}

		public IProfileInfo ProfileInfo(string name)
		{
			return CoreSettingsProvider.GetProfiles().FirstOrDefault(profile => profile.Name == name);
		}

		public void Rename(string oldName, string newName)
		{
			File.Move(CoreSettingsProvider.GetProfileFile(oldName), CoreSettingsProvider.GetProfileFile(newName));
			if (oldName == CurrentProfile)
			{
				SetCurrentProfile(newName);
			}
		}

		public void Delete(string name)
		{
			File.Delete(CoreSettingsProvider.GetProfileFile(name));
			if (name == CurrentProfile)
			{
				ResetCurrentProfile();
			}
		}

		public void Copy(string src, string dst)
		{
			File.Copy(CoreSettingsProvider.GetProfileFile(src), CoreSettingsProvider.GetProfileFile(dst));
		}

		#endregion
	}
}
