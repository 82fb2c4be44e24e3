using ActivationLib;
using Mars.Common;
using Mars.Common.Logging;
using Microsoft.Win32;

namespace Mars.quariVia.Core.Protection
{
	/// <summary>
	/// Checks the activation of this copy: the serial number and the activation code kept in the program's
	/// registry key, confirmed by the activation server. A copy that is not confirmed runs in demo mode.
	/// </summary>
	public static class ActivationCheck
	{
		private static string serialNumber = string.Empty;

		/// <summary>
		/// The serial number of the activated copy; empty in demo mode.
		/// </summary>
		public static string SerialNumber
		{
			get { return serialNumber; }
		}

		/// <summary>
		/// The check of the program with a window: it goes on, activated or in demo mode.
		/// </summary>
		public static bool Handle(string commandLine, ActivationParams activationParams)
		{
			CheckActivationDataResult result = Check(activationParams);
			// The flag is reset on every check, so a later failed check puts an activated copy
			// back in demo mode; the window program goes on either way.
			ProtectionStatus.DemoMode = result != CheckActivationDataResult.Ok;
			Log.InfoFormat("Activation check: {0}", result);
			return true;
		}

		/// <summary>
		/// The check of the command-line program: true only for an activated copy.
		/// </summary>
		public static bool Verify(string commandLine)
		{
			// Handle always returns true, so only the demo flag decides this result.
			return Handle(commandLine, null) && !ProtectionStatus.DemoMode;
		}

		private static CheckActivationDataResult Check(ActivationParams activationParams)
		{
			string serial = null;
			string activationCode = null;
			using (RegistryKey key = AppInfo.OpenAppRegKey())
			{
				if (key != null)
				{
					serial = key.GetValue("SerialNumber") as string;
					activationCode = key.GetValue("ActivationCode") as string;
				}
			}

			// A missing registry key, or a value stored as a non-string type, leaves it null and
			// ends here.
			if (string.IsNullOrEmpty(serial))
				return CheckActivationDataResult.InvalidSerialNumber;
			// The server is asked only when both values are present.
			if (string.IsNullOrEmpty(activationCode) || !ActivationServer.Confirm(activationParams, ProtectionStatus.AppCode, serial, activationCode))
				return CheckActivationDataResult.InvalidActivationCode;

			// Only a confirmed check sets the serial number; a failed one leaves the value of an
			// earlier success.
			serialNumber = serial;
			return CheckActivationDataResult.Ok;
		}
	}
}
