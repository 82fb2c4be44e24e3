using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Ps.Gui
{
	/// <summary>
	///   Live view of the camera: shows the latest preview frame scaled to fit
	/// </summary>
	internal class PreviewPanel : Control, IPreviewContainer
	{
		private Bitmap frame;

		public PreviewPanel()
		{
			// User painting with double buffering avoids flicker. ResizeRedraw repaints the whole
			// panel, so the centred frame moves with the size.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Black;
			Dock = DockStyle.Fill;
		}

		/// <summary>
		///   Raised on the UI thread when a frame of another size is shown
		/// </summary>
		public event EventHandler FrameSizeChanged;

		#region IPreviewContainer

		public Size PreviewFrameSize
		{
			get { return frame == null ? Size.Empty : frame.Size; }
		}

		public Size LiveViewSize
		{
			get { return ClientSize; }
		}

		#endregion IPreviewContainer

		/// <summary>
		///   Shows a frame; may be called from any thread, the frame is copied
		/// </summary>
		public void ShowFrame(Bitmap source)
		{
			// BeginInvoke would fail without a window handle, so such frames are dropped.
			if (IsDisposed || !IsHandleCreated)
			{
				return;
			}

			Bitmap copy;
			// The copy is consistent only if the producer locks the same bitmap while it writes.
			lock (source)
			{
				copy = new Bitmap(source);
			}

			try
			{
				BeginInvoke(new Action<Bitmap>(SetFrame), copy);
			}
			catch (InvalidOperationException)
			{
				copy.Dispose();
			}
		}

		/// <summary>
		///   Drops the shown frame (camera disconnected)
		/// </summary>
		public void Clear()
		{
			SetFrame(null);
		}

		private void SetFrame(Bitmap newFrame)
		{
			// The old size is taken before the swap. A change to or from no frame (Size.Empty)
			// also raises FrameSizeChanged.
			Size oldSize = PreviewFrameSize;
			Bitmap old = frame;
			frame = newFrame;
			if (old != null)
			{
				old.Dispose();
			}

			Invalidate();

			if (PreviewFrameSize != oldSize && FrameSizeChanged != null)
			{
				FrameSizeChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (frame == null || ClientSize.Width == 0 || ClientSize.Height == 0)
			{
				return;
			}

			// The frame is fitted whole, keeping its aspect ratio. For example, 1280×720 into
			// 800×600 gives a scale of min(0.625, 0.833) = 0.625, so the frame is drawn at 800×450
			// starting at y = 75.
			float scale = Math.Min((float)ClientSize.Width / frame.Width, (float)ClientSize.Height / frame.Height);
			int width = (int)(frame.Width * scale);
			int height = (int)(frame.Height * scale);
			var rect = new Rectangle((ClientSize.Width - width) / 2, (ClientSize.Height - height) / 2, width, height);

			e.Graphics.InterpolationMode = InterpolationMode.Bilinear;
			e.Graphics.DrawImage(frame, rect);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && frame != null)
			{
				frame.Dispose();
				frame = null;
			}
			base.Dispose(disposing);
		}
	}
}
