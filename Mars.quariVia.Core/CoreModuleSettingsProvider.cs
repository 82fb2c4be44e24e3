/*
 * Settings provider bound to the core module through its CoreModuleId.
 */
using Mars.Common.Profiles;

namespace Mars.quariVia.Core
{
	public class CoreModuleSettingsProvider : CoreSettingsProvider
	{
		public CoreModuleSettingsProvider() : base(CoreModuleAppSettings.CoreModuleId)
		{
		}
	}
}
