/*
 * Every Settings property names this provider, which passes the module id to its base provider.
 */
using System.Windows.Forms;

using Mars.Common.Logging;
using Mars.Common.Profiles;

namespace ImageProcessorModule
{
	class IPMSettingsProvider : CoreSettingsProvider
	{
		public IPMSettingsProvider() : base(IMPModuleAppSettings.IMPModuleId) { }
	}

}
