using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Mars.Common;
using Mars.Common.Exceptions;
using Mars.Common.Logging;

namespace Mars.quariVia.Core.Services
{
	/// <summary>
	/// Opens the help document that ships with the program and makes error reports for the user to send.
	/// </summary>
	internal class HelpService : IHelpService
	{
		private const string HelpFileName = "quariVia.html";

		private readonly IMessagingService messagingService;

		public HelpService(IMessagingService messagingService)
		{
			this.messagingService = messagingService;
		}

		public void ShowHelpContent()
		{
			// The help file is looked up next to the program in AppInfo.AppDir.
			string fileName = Path.Combine(AppInfo.AppDir, HelpFileName);
			if (!Open(fileName))
			{
				messagingService.Warn(string.Format("No program is found to open the help. Open this file in a web browser:{0}{1}",
					Environment.NewLine, fileName));
			}
		}

		/// <summary>
		/// Opens the file with the system's viewer; Mono does not pass documents to xdg-open itself, so that is tried next.
		/// </summary>
		private static bool Open(string fileName)
		{
			// Only Win32Exception leads to the xdg-open attempt; other exceptions propagate. False
			// means both attempts failed.
			try
			{
				Process.Start(fileName);
				return true;
			}
			catch (Win32Exception e)
			{
				Log.WarnFormat("Cannot open {0}: {1}", fileName, e.Message);
			}
			try
			{
				Process.Start("xdg-open", "\"" + fileName + "\"");
				return true;
			}
			catch (Win32Exception e)
			{
				Log.WarnFormat("Cannot open {0} with xdg-open: {1}", fileName, e.Message);
				return false;
			}
		}

		public ErrorReport CreateErrorReport()
		{
			return new ErrorReport(null, AppInfo.ConfigFiles);
		}

		public void SendErrorReport()
		{
			string fileName;
			// Only IOException is reported to the user here; other failures propagate to the
			// caller.
			try
			{
				fileName = CreateErrorReport().Save();
			}
			catch (IOException e)
			{
				messagingService.Error("The error report cannot be saved: " + e.Message);
				return;
			}
			Log.InfoFormat("Error report saved in {0}", fileName);
			messagingService.Info(string.Format("The error report is saved in{0}{1}{0}{0}Please send this file to the support of {2}.",
				Environment.NewLine, fileName, AppInfo.ProductName));
		}
	}
}
