/*
 * Builds the full path for saving an image. The name is generated for the destination format,
 * placed in the configured image folder (or My Pictures when none is set), and adjusted by
 * FileNameGenerator according to the overwrite setting. When AskBeforeSave is on, the user
 * confirms or changes the path in a save dialog run on the UI scheduler. The destination format is
 * read once, in the constructor.
 */
using System;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Processing
{
	public class FileNameProvider : IFileNameProvider
	{
		private readonly IScheduler uiScheduler;
		private readonly ImageFormatConverter.ImageFormatInfo destinationFormatInfo;

		public FileNameProvider(IScheduler uiScheduler, DestinationFormatProvider destinationFormatProvider)
		{
			this.uiScheduler = uiScheduler;
			destinationFormatInfo = destinationFormatProvider.Get();
		}

		public bool GetFileName(out string fullFileName)
		{
			// A cancelled dialog returns false before any directory is created.
			if (!GetFileNameCore(out fullFileName))
			{
				return false;
			}
			string directoryName = Path.GetDirectoryName(fullFileName);
			IOUtils.CreateDirectoryIfNotExists(directoryName);
			return true;
		}

		protected virtual bool GetFileNameCore(out string fullFileName)
		{
			string fileName = FileNameGenerator.Generate(destinationFormatInfo.ImageFormat);
			string folder = Settings.Default.ImageFolder;
			if (string.IsNullOrEmpty(folder))
			{
				folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}
			fullFileName = Path.Combine(folder, fileName);
			fullFileName = FileNameGenerator.GetNewFileName(fullFileName, Settings.Default.OverwriteExistingImage);
			if (Settings.Default.AskBeforeSave && !AskForFilePath(ref fullFileName))
			{
				return false;
			}
			return true;
		}

		private bool AskForFilePath(ref string fullFileName)
		{
			string dir = Path.GetDirectoryName(fullFileName);
			string fileName = Path.GetFileName(fullFileName);
			IOUtils.CreateDirectoryIfNotExists(dir);
			string localFileName = fullFileName;
			// The dialog runs on the UI scheduler while this thread blocks in Observable.First for
			// its result; localFileName carries the chosen path back.
			Func<bool> func = () =>
				{
					string filter = "*" + destinationFormatInfo.Extension;
					using (var saveFileDialog = new SaveFileDialog())
					{
						saveFileDialog.InitialDirectory = dir;
						saveFileDialog.FileName = fileName;
						saveFileDialog.OverwritePrompt = true;
						saveFileDialog.CheckPathExists = true;
						// With an extension of ".png" the filter is "*.png", DefaultExt becomes
						// "png" and Filter becomes "*.png|*.png".
						saveFileDialog.DefaultExt = filter.Remove(0, 2);
						saveFileDialog.Filter = filter + "|" + filter;
						var confirmed = saveFileDialog.ShowDialog() == DialogResult.OK;
						if (confirmed)
						{
							localFileName = saveFileDialog.FileName;
						}
						return confirmed;
					}
				};
			bool result = Observable.First(Observable.Start(func, uiScheduler));
			// On cancel, fullFileName keeps the generated path and false is returned.
			if (result)
			{
				fullFileName = localFileName;
			}
			return result;
		}
	}
}
