/*
 * Holds the application's identity, flags and module settings, all fixed at construction.
 * Initialize is the only entry point: it passes the identity and flags to AppInfo with an empty
 * config file list, loads the customized strings, and then hands the module settings to
 * CoreSettingsProvider.
 */
using System.Collections.Generic;
using System.Linq;

using Mars.Common;
using Mars.Common.Profiles;

namespace Mars.quariVia.Core
{
	public class ApplicationInformation
	{
		private readonly string name;

		public DeviceType DeviceType { get; private set; } 
		public ProductType ProductType { get; private set; }
		public bool IsCli { get; private set; }
		public byte ProtectionCode { get; private set; }
		public ModuleAppSettings[] ModulesSettings { get; private set; }
		public IEnumerable<string> ConfigFiles { get; private set; }

		public ApplicationInformation(string name, DeviceType deviceType, ProductType productType, bool isCli, byte protectionCode, ModuleAppSettings[] modulesSettings)
		{
			ProtectionCode = protectionCode;
			ProductType = productType;
			DeviceType = deviceType;
			IsCli = isCli;
			ModulesSettings = modulesSettings;

			this.name = name;
		}

		/// <summary>
		/// AppInfo is initialized before the settings provider, and ConfigFiles stays null until
		/// this runs.
		/// </summary>
		internal void Initialize()
		{
			InitAppInfo();
			InitSettings();
		}

		private void InitSettings()
		{
			CoreSettingsProvider.Init(ModulesSettings);
		}

		private void InitAppInfo()
		{
			// ConfigFiles is always empty here, so AppInfo receives a zero-length array.
			ConfigFiles = Enumerable.Empty<string>();

			AppInfo.Init(name, DeviceType, ProductType, IsCli, ConfigFiles.ToArray());
			AppInfo.LoadCustomizedStrings();
		}
	}
}
