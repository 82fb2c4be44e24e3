namespace Mars.Common.Profiles
{
    /// <summary>
    /// The kinds of settings that a profile can hold; each module names its settings of each kind.
    /// </summary>
    public enum SettingsType
    {
        User,
        Roaming,
        Local,
        System,
        General
    }
}
