/*
 * Writes a captured frame to disk. It first checks the folder and prefix settings, reopening the
 * file options page until both are valid or the user cancels. It then encodes the image with the
 * chosen compression strategy and EXIF items into a temporary file. Next it asks the name provider
 * for a target path, gives that path a .jpg extension, and moves the temporary file there. Finally
 * it converts the file to the destination format and reports the converted path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Mars.Common;
using Mars.Common.Tools;
using Mars.quariVia.Core.Options;
using Mars.quariVia.Core.Processing.Exif;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core.Processing
{
	internal class ImageSaver : IImageSaver
	{
		/// <summary>
		/// Save records any encoding exception instead of throwing it, and Move rethrows it before
		/// touching the target. A failed encode therefore surfaces only after a file name has been
		/// chosen.
		/// </summary>
		private class TempImage : TempFile
		{
			private Exception error;

			public void Save(Image image, IEnumerable<PropertyItem> properties)
			{
				var encoding = GetCompressionStrategy();
				try
				{
					encoding.Execute(image);
					var items = properties.ToList();
					items.ForEach(image.SetPropertyItem);
					if (Settings.Default.SetImageResolution)
						ExifHelper.SetImageResolution(image, Settings.Default.ImageResolution);
					image.Save(Path, encoding.Encoder, encoding.EncoderParams);
				}
				catch (Exception e)
				{
					this.error = e;
				}
			}

			public void Move(string fileName)
			{
				if (error != null)
					throw error;
				// An existing target is deleted first because File.Move fails when the destination
				// exists.
				if (File.Exists(fileName))
					IOUtils.TryDeleteFile(fileName);
				File.Move(Path, fileName);
			}
		}

		private readonly Func<IOptionsService> optionsServiceFactory;
		private readonly Services.IMessagingService messaging;
		private readonly IFileNameProvider fileNameProvider;
		private readonly ImageFormatConverter.ImageFormatInfo destinationFormatInfo;

		public ImageSaver(
			Func<IOptionsService> optionsServiceFactory,
			Services.IMessagingService messaging,
			IFileNameProvider fileNameProvider,
			DestinationFormatProvider destinationFormatProvider)
		{
			this.optionsServiceFactory = optionsServiceFactory;
			this.messaging = messaging;
			this.fileNameProvider = fileNameProvider;

			destinationFormatInfo = destinationFormatProvider.Get();
		}

		private bool CheckPath()
		{
			IOptionsService optionsService = optionsServiceFactory();
			optionsService.OnlyPages(page => page is FileOptionsPage);
			// Repeats while either setting holds invalid characters; a cancelled options dialog
			// makes the whole save return false.
			while (Settings.Default.ImageFolder.IndexOfAny(Path.GetInvalidPathChars()) >= 0 ||
			       Settings.Default.ImagePrefix.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				if (!optionsService.Show())
					return false;
			}
			return true;
		}

		public bool Save(Image image, IEnumerable<PropertyItem> propertyItems, out string filePath)
		{
			filePath = null;

			if (!CheckPath())
				return false;

			var tempFile = new TempImage();
			tempFile.Save(image, propertyItems);

			string newFilePath;
			if (!fileNameProvider.GetFileName(out newFilePath))
			{
				tempFile.Dispose();
				return false;
			}

			// The target name always gets a jpg extension at this step. The destination format is
			// applied afterwards by ImageFormatConverter.
			newFilePath = Path.ChangeExtension(newFilePath, "jpg");
			try
			{
				tempFile.Move(newFilePath);
			}
			catch (ArgumentOutOfRangeException)
			{
				messaging.Error(Resources.ImageSizeLimitTooLow);
				tempFile.Dispose();
				return false;
			}

			var converter = new ImageFormatConverter(destinationFormatInfo);
			filePath = converter.Convert(newFilePath);
			return true;
		}

		private static IImageCompressionStrategy GetCompressionStrategy()
		{
			IImageCompressionStrategy strategy;
			if (Settings.Default.LimitImageSize)
			{
				// The setting is multiplied by 1024, so a value of 500 becomes a limit of 512000.
				int imageSizeLimit = Settings.Default.ImageSizeLimit * 1024;
				strategy = new AdaptiveImageCompressionStrategy(
					Settings.Default.MaxImageCompression,
					Settings.Default.ImageCompression,
					imageSizeLimit);
			}
			else
			{
				strategy = new ConstImageCompressionStrategy(
					Settings.Default.ImageCompression);
			}
			return strategy;
		}
	}
}
