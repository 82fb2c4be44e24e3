/*
 * Builds a relative file name from today's date, a prefix, an optional zero-padded counter and the
 * encoder's file extension. It also picks a free path by adding a " (n)" suffix. Generate reads
 * every setting through a Params snapshot. When that snapshot was built with persistence on,
 * AdvanceCounter increments the stored counter and saves the settings, so every generated name
 * with the counter enabled uses up one number. GetCurrentName uses the caller's Params, so whether
 * the counter moves depends on how that Params was built.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Mars.quariVia.Core.Processing
{
	internal static class FileNameGenerator
	{
		/// <summary>
		/// Builds Params with persistence on, so when the counter is enabled each call increments
		/// and saves the stored counter.
		/// </summary>
		internal static string Generate(ImageFormat format)
		{
			return Generate(format, new Params(true));
		}

		private static string Generate(ImageFormat format, Params @params)
		{
			string newName = string.Empty;
			string outputFilePrefix = @params.ImagePrefix;
			string counter = @params.ImageCounter.ToString();
			bool flattenDate = @params.FlattenDate;
			bool separateYear = @params.SeparateYear;
			bool separateMonth = @params.SeparateMonth;
			bool separateDay = @params.SeparateDay;
			var dateTime = System.DateTime.Today;
			string dayValue = dateTime.Day.ToString().PadLeft(2, '0');
			string monthValue = dateTime.Month.ToString().PadLeft(2, '0');
			// Keeps the last two digits of the four-digit year.
			string yearValue = dateTime.Year.ToString().Substring(2, 2);
			char dirSeparator = System.IO.Path.DirectorySeparatorChar;
			string separator = dirSeparator.ToString();
			// With flattenDate the enabled parts are joined by dashes into one folder name, for
			// example year and day only give "YY-DD". Otherwise each part becomes its own nested
			// folder, as in "YY\MM\DD".
			if (flattenDate)
			{
				if (separateYear)
					newName += yearValue;
				if (separateMonth)
				{
					if (separateYear)
						newName += "-";
					newName += monthValue;
				}
				if (separateDay)
				{
					if (separateYear || separateMonth)
						newName += "-";
					newName += dayValue;
				}
			}
			else
			{
				if (separateYear)
					newName += yearValue;
				if (separateMonth)
				{
					if (separateYear)
						newName += separator;
					newName += monthValue;
				}
				if (separateDay)
				{
					if (separateYear || separateMonth)
						newName += separator;
					newName += dayValue;
				}
			}

			// A trailing separator is added only when some date part was written, so with all
			// parts off the name starts directly with the prefix.
			if (!newName.EndsWith(separator) && !string.IsNullOrEmpty(newName))
				newName += separator;

			newName += outputFilePrefix;

			if (@params.UseImageCounter)
			{
				// Counter 7 becomes "0007"; values with more than four digits are kept whole.
				string serial = counter.PadLeft(4, '0');
				newName += serial;
				// The increment happens after the serial is appended, so the name carries the
				// value from before the increment.
				@params.AdvanceCounter();
			}

			newName += GetTextExtension(format);
			return newName;
		}

		internal static string GetCurrentName(ImageFormat format, Params @params)
		{
			return Generate(format, @params);
		}

		[Common.CanBeNull]
		private static string GetTextExtension(ImageFormat format)
		{
			// Finds the GDI+ encoder whose FormatID matches the format's Guid; a format with no
			// encoder gets an empty extension.
			var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(ici => ici.FormatID == format.Guid);
			if (codec == null)
				return string.Empty;

			string[] extensions = codec.FilenameExtension.Split(';');
			if (extensions.Length == 0)
				return string.Empty;

			// Takes only the first pattern of the semicolon list, lowercased and with its leading
			// asterisk removed, so "*.JPG;*.JPEG" gives ".jpg".
			string extension = extensions[0].ToLowerInvariant();
			if (extension.StartsWith("*"))
				extension = extension.Remove(0, 1);

			return extension;
		}

		internal static string GetNewFileName(string filePathName, bool overwrite)
		{
			// The path is returned unchanged when overwriting is allowed or nothing exists there
			// yet.
			if (overwrite || !File.Exists(filePathName))
				return filePathName;

			int serial = 1;
			string folder = Path.GetDirectoryName(filePathName);
			// Strips every " (n)" group from the name before numbering, so a taken "photo (2).jpg"
			// leads to trying "photo (1).jpg", then "photo (2).jpg", and so on until a free name
			// is found.
			string originalFileName = GetOriginalFileName(Path.GetFileNameWithoutExtension(filePathName));
			string ext = Path.GetExtension(filePathName);
			string newPath;
			do
			{
				string name = Path.Combine(folder, originalFileName);
				newPath = string.Format("{0} ({1}){2}", name, serial, ext);
				serial++;
			} while (File.Exists(newPath));
			return newPath;
		}

		private static string GetOriginalFileName(string fileName)
		{
			return Regex.Replace(fileName, @"\s\(\d+\)", "");
		}

		/// <summary>
		/// Snapshot of the naming settings. With persistChanges false, save stays a no-op and
		/// AdvanceCounter changes nothing, so names can be previewed without using up a counter
		/// value.
		/// </summary>
		internal class Params
		{
			private readonly Action save = () => { };

			public Params(bool persistChanges)
			{
				ImagePrefix = Properties.Settings.Default.ImagePrefix;
				UseImageCounter = Properties.Settings.Default.UseImageCounter;
				ImageCounter = Properties.Settings.Default.ImageCounter;
				FlattenDate = Properties.Settings.Default.FlattenDate;
				SeparateYear = Properties.Settings.Default.SeparateYear;
				SeparateMonth = Properties.Settings.Default.SeparateMonth;
				SeparateDay = Properties.Settings.Default.SeparateDay;
				ShouldAdvanceCounter = persistChanges;
				if (ShouldAdvanceCounter)
					save = () =>
					{
						Properties.Settings.Default.ImageCounter = ImageCounter;
						Properties.Settings.Default.Save();
					};
			}

			internal string ImagePrefix { get; set; }
			internal bool UseImageCounter { get; set; }
			internal int ImageCounter { get; set; }
			internal bool FlattenDate { get; set; }
			internal bool SeparateYear { get; set; }
			internal bool SeparateMonth { get; set; }
			internal bool SeparateDay { get; set; }

			private bool ShouldAdvanceCounter { get; set; }

			public void AdvanceCounter()
			{
				if (ShouldAdvanceCounter)
				{
					ImageCounter += 1;
					save();
				}
			}
		}
	}
}
