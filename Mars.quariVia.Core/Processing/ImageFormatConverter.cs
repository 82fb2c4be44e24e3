/*
 * Converts an image file on disk to a format taken from a fixed table, saves it under that
 * format's extension, deletes the source and copies its metadata tags across. A converter is built
 * either from an extension looked up in the table or from a table entry. Default has an empty
 * extension, so it returns every file name unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ImageProcessorModule;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Processing
{
	public class ImageFormatConverter
	{
		readonly ImageFormat imageFormat;
		readonly string extension;
		/// <summary>
		/// The first extension of each entry is the one written on output, and .jpeg is accepted
		/// only as an alias that maps to .jpg.
		/// </summary>
		static readonly List<ImageFormatInfo> formats = new List<ImageFormatInfo>
		{
			new ImageFormatInfo(ImageFormat.Bmp, ".bmp"),
			new ImageFormatInfo(ImageFormat.Gif, ".gif"),
			new ImageFormatInfo(ImageFormat.Jpeg, ".jpg", ".jpeg"),
			new ImageFormatInfo(ImageFormat.Png, ".png"),
			new ImageFormatInfo(ImageFormat.Tiff, ".tif")
		};

		public static ImageFormatConverter Default = new ImageFormatConverter();

		private ImageFormatConverter()
		{
			extension = string.Empty;
		}

		public ImageFormatConverter(string extension) : this(GetFormatInfo(extension)) { }

		public ImageFormatConverter(ImageFormatInfo format)
		{
			extension = format.Extension;
			imageFormat = format.ImageFormat;
		}

		public string Convert(string fileName)
		{
			if (ShouldLeaveSourceFileIntact(fileName))
				return fileName;
			// Tags are read while the source still exists and are written into the new file once
			// it has been saved.
			var meta = new ImageMetadataContainer();
			meta.LoadTags(fileName);
			string newName = GetNewName(fileName);
			using (var image = Image.FromFile(fileName))
				image.Save(newName, imageFormat);
			// Deletion comes after the using block because the file opened by Image.FromFile stays
			// locked until the image is disposed.
			File.Delete(fileName);
			meta.RestoreTags(newName);
			return newName;
		}

		protected bool ShouldLeaveSourceFileIntact(string fileName)
		{
			bool leaveOriginal = extension == string.Empty;
			bool extsAreEqual = string.Equals(Path.GetExtension(fileName), extension, StringComparison.OrdinalIgnoreCase);
			return leaveOriginal || extsAreEqual;
		}

		private string GetNewName(string fileName)
		{
			return IOUtils.ChangeExtension(fileName, extension);
		}

		private static ImageFormatInfo GetFormatInfo(string extension)
		{
			// Unknown extensions throw ApplicationException. Matching is exact and case-sensitive,
			// so ".JPG" is rejected even though ".jpg" is accepted.
			var supported = formats.Exists(x => x.Match(extension));
			if (!supported)
				throw new ApplicationException(string.Format("Image format is not supported: {0}", extension));
			return formats.Find(x => x.Match(extension));
		}

		public static ImageFormatInfo[] Infos {
			get { return formats.ToArray(); }
		}

		public static string[] DestExtensions {
			get { return formats.Select(x => x.Extension).ToArray(); }
		}

		public static string[] SourceExtensions {
			get { return formats.SelectMany(x => x.SourceExtensions).ToArray(); }
		}

		public class ImageFormatInfo
		{
			public string[] SourceExtensions { get; private set; }

			public ImageFormat ImageFormat { get; private set; }

			public string Extension { get; private set; }

			public ImageFormatInfo(ImageFormat format, string extension, params string[] sourceExtensions)
			{
				Extension = extension;
				ImageFormat = format;
				SourceExtensions = new[] { extension }.Concat(sourceExtensions).ToArray();
			}

			public bool Match(string extension)
			{
				return SourceExtensions.Contains(extension);
			}
		}
	}
}
