/*
 * Settings provider that passes "PsGui", the same text as PSGuiModuleId, to CoreSettingsProvider.
 */
using Mars.Common.Profiles;

namespace Mars.quariVia.Ps.Gui
{
    public class PSGuiSettingsProvider : CoreSettingsProvider
    {
        public PSGuiSettingsProvider():base("PsGui")
        {
        }
    }
}
