/*
 * Manages named settings profiles: create from chosen settings types, apply, update, rename, copy,
 * delete, and query the list, the current profile and a profile's info. IProfilesUI holds the
 * matching user commands: new profile, manager, a selection menu at a given point, and update.
 */
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Profiles;

namespace Mars.quariVia.Core.Profiles
{
    [ServiceMeta(Shared = true)]
    public interface IProfilesService : IService
    {
        void Create(string name, SettingsType[] types);
        void Apply(string name);
        void Update(string name);
        string[] Profiles { get; }
        string CurrentProfile { get; }
        void ResetCurrentProfile();
        IProfileInfo ProfileInfo(string name);
        void Rename(string oldName, string newName);
        void Delete(string name);
        void Copy(string src, string dst);
    }

    public interface IProfilesUI : IService
    {
        void NewProfile();
        void ShowManager();
        void ShowSelectProfileMenu(System.Drawing.Point location);
        void ShowUpdateProfile();
    }
}
