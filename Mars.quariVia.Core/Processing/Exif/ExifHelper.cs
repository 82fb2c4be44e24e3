using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

namespace Mars.quariVia.Core.Processing.Exif
{
	/// <summary>
	/// Writes EXIF properties of captured images.
	/// </summary>
	internal static class ExifHelper
	{
		private const int XResolutionTag = 0x011A;
		private const int YResolutionTag = 0x011B;
		private const int ResolutionUnitTag = 0x0128;
		/// <summary>
		/// EXIF field types: 3 is SHORT and 5 is RATIONAL. A resolution unit of 2 means inches.
		/// </summary>
		private const short ShortType = 3;
		private const short RationalType = 5;
		private const short Inch = 2;

		/// <summary>
		/// Sets the resolution (dots per inch) both in the EXIF tags and in the bitmap itself.
		/// </summary>
		public static void SetImageResolution(Image image, int dpi)
		{
			// The bitmap resolution is set first, so it holds even if the property items are
			// rejected below.
			var bitmap = image as Bitmap;
			if (bitmap != null)
				bitmap.SetResolution(dpi, dpi);

			// A RATIONAL is two 32-bit values, numerator then denominator, so 300 dpi is stored as
			// 300/1. BitConverter writes them in machine byte order.
			var rational = new byte[8];
			BitConverter.GetBytes(dpi).CopyTo(rational, 0);
			BitConverter.GetBytes(1).CopyTo(rational, 4);
			try
			{
				image.SetPropertyItem(CreatePropertyItem(XResolutionTag, RationalType, rational));
				image.SetPropertyItem(CreatePropertyItem(YResolutionTag, RationalType, rational));
				image.SetPropertyItem(CreatePropertyItem(ResolutionUnitTag, ShortType, BitConverter.GetBytes(Inch)));
			}
			catch (NotSupportedException)
			{
				// libgdiplus (Mono) takes property items only on images decoded from JPEG, PNG or TIFF files;
				// a bitmap built in memory keeps just the resolution set above.
			}
		}

		private static PropertyItem CreatePropertyItem(int id, short type, byte[] value)
		{
			// PropertyItem has no public constructor.
			var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
			item.Id = id;
			item.Type = type;
			item.Len = value.Length;
			item.Value = value;
			return item;
		}
	}
}
