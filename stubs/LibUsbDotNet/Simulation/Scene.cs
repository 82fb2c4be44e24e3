// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot.
// No USB device is driven: this is a plain simulation that lets the camera layer run.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace LibUsbDotNet.Simulation
{
	/// <summary>
	/// What the camera sees: a test pattern with a mark going round and a clock, or the picture named by the
	/// environment variable QUARIVIA_SIM_SCENE (e.g. a face, for face tracking), zoomed in about the centre.
	/// Gives live frames (YUV 4:1:1) and JPEG shots.
	/// </summary>
	internal class Scene
	{
		internal const int FrameWidth = 720;	// a 4:3 view held as 720x240, as the camera's display buffer
		internal const int FrameHeight = 240;
		private const int Width = 640;			// the scene's own size
		private const int Height = 480;

		private readonly Bitmap background = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
		private readonly bool isPattern;
		private readonly Bitmap frame = new Bitmap(FrameWidth, FrameHeight, PixelFormat.Format24bppRgb);

		internal Scene()
		{
			string file = Environment.GetEnvironmentVariable("QUARIVIA_SIM_SCENE");
			isPattern = String.IsNullOrEmpty(file) || !File.Exists(file);
			using (Graphics g = Graphics.FromImage(background))
			{
				if (isPattern)
				{
					DrawPattern(g);
				}
				else
				{
					using (Bitmap picture = new Bitmap(file))
					{
						g.Clear(Color.White);	// under any transparent parts
						// the middle 4:3 part
						int w = Math.Min(picture.Width, picture.Height * 4 / 3);
						int h = w * 3 / 4;
						g.DrawImage(picture, new Rectangle(0, 0, Width, Height),
							new Rectangle((picture.Width - w) / 2, (picture.Height - h) / 2, w, h), GraphicsUnit.Pixel);
					}
				}
			}
		}

		#region Output

		/// <summary>
		/// A live frame: per 4 pixels of a row U, Y0, V, Y1, Y2, Y3 (U and V signed).
		/// </summary>
		internal byte[] Frame(DateTime now, double zoom)
		{
			using (Graphics g = Graphics.FromImage(frame))
			{
				Draw(g, FrameWidth, FrameHeight, now, zoom);
			}
			BitmapData bits = frame.LockBits(new Rectangle(0, 0, FrameWidth, FrameHeight), ImageLockMode.ReadOnly, frame.PixelFormat);
			byte[] bgr = new byte[bits.Stride * FrameHeight];
			Marshal.Copy(bits.Scan0, bgr, 0, bgr.Length);
			frame.UnlockBits(bits);

			byte[] yuv = new byte[FrameWidth * FrameHeight * 6 / 4];
			int o = 0;
			for (int y = 0; y < FrameHeight; y++)
			{
				for (int x = 0; x < FrameWidth; x += 4)
				{
					int i = y * bits.Stride + x * 3;
					int sumU = 0, sumV = 0;
					for (int k = 0; k < 4; k++, i += 3)
					{
						int luma = (29 * bgr[i] + 150 * bgr[i + 1] + 77 * bgr[i + 2]) >> 8;
						yuv[o + (k == 0 ? 1 : k + 2)] = (byte)luma;
						sumU += bgr[i] - luma;
						sumV += bgr[i + 2] - luma;
					}
					yuv[o] = (byte)(sbyte)Clip(sumU * 578 / 4096);		// (B-Y)/1.772, averaged
					yuv[o + 2] = (byte)(sbyte)Clip(sumV * 730 / 4096);	// (R-Y)/1.402, averaged
					o += 6;
				}
			}
			return yuv;
		}

		/// <summary>
		/// A shot of the scene as a JPEG of the given size and quality (0..100).
		/// </summary>
		internal byte[] Jpeg(DateTime now, double zoom, int width, int height, long quality)
		{
			using (Bitmap shot = new Bitmap(width, height, PixelFormat.Format24bppRgb))
			using (MemoryStream stream = new MemoryStream())
			{
				using (Graphics g = Graphics.FromImage(shot))
				{
					Draw(g, width, height, now, zoom);
				}
				ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
				EncoderParameters parameters = new EncoderParameters(1);
				parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
				shot.Save(stream, codec, parameters);
				return stream.ToArray();
			}
		}

		private static int Clip(int value)
		{
			return Math.Max(-128, Math.Min(127, value));
		}

		#endregion

		#region Drawing

		private void Draw(Graphics g, int width, int height, DateTime now, double zoom)
		{
			g.ScaleTransform((float)width / Width, (float)height / Height);
			g.TranslateTransform(Width / 2, Height / 2);
			g.ScaleTransform((float)zoom, (float)zoom);
			g.TranslateTransform(-Width / 2, -Height / 2);
			g.DrawImage(background, 0, 0, Width, Height);
			if (!isPattern) return;

			double angle = now.TimeOfDay.TotalSeconds;	// once round in about 6 s
			float x = (float)(Width / 2 + 180 * Math.Cos(angle));
			float y = (float)(Height / 2 + 120 * Math.Sin(angle));
			g.FillEllipse(Brushes.Red, x - 20, y - 20, 40, 40);
			g.DrawEllipse(Pens.White, x - 20, y - 20, 40, 40);
			using (GraphicsPath clock = new GraphicsPath())	// a path: text drawn squeezed comes out garbled
			{
				clock.AddString(now.ToString("HH:mm:ss.f"), FontFamily.GenericSansSerif, 0, 28, new PointF(250, 420), StringFormat.GenericDefault);
				g.FillPath(Brushes.White, clock);
			}
		}

		/// <summary>
		/// Colour bars, a grey ramp, a grid and rings about the centre (to see the zoom by).
		/// </summary>
		private static void DrawPattern(Graphics g)
		{
			Color[] bars = { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue, Color.Black };
			for (int i = 0; i < bars.Length; i++)
			{
				using (Brush brush = new SolidBrush(bars[i]))
				{
					g.FillRectangle(brush, i * Width / bars.Length, 0, Width / bars.Length, Height * 2 / 3);
				}
			}
			using (Brush ramp = new LinearGradientBrush(new Rectangle(0, 0, Width, 10), Color.Black, Color.White, 0f))
			{
				g.FillRectangle(ramp, 0, Height * 2 / 3, Width, Height / 3);
			}
			for (int i = 0; i <= Width; i += 40)
			{
				g.DrawLine(Pens.Gray, i, 0, i, Height);
			}
			for (int i = 0; i <= Height; i += 40)
			{
				g.DrawLine(Pens.Gray, 0, i, Width, i);
			}
			for (int r = 20; r <= 200; r += 30)
			{
				g.DrawEllipse(Pens.Black, Width / 2 - r, Height / 2 - r, 2 * r, 2 * r);
			}
		}

		#endregion
	}
}
