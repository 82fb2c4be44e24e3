/*
 * Settings provider for most Settings properties, passing "Ps" to its CoreSettingsProvider base.
 */
using Mars.Common.Profiles;

namespace Mars.quariVia.Ps
{
    public class PSSettingsProvider : CoreSettingsProvider
    {
        public PSSettingsProvider()
            : base("Ps")
        { }
    }
}
