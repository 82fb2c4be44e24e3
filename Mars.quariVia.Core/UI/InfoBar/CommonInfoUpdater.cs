/*
 * Fills three status-bar items with the camera frame size, the size the frame is shown at in the
 * live view, and that display scale as a rounded percentage. Update recomputes all three from the
 * preview container on every call. When no camera is connected, both sizes are empty, the size
 * texts get an empty size string, and every tooltip shows the no-camera message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.UI.InfoBar
{
	/// <summary>
	/// Updater for non-Camera related information
	/// * Shot size
	/// * Preview size
	/// * Preview scale
	/// </summary>
	[ServiceMeta(RegisterSelf = true)]
	public class CommonInfoUpdater : IService
	{
		public CommonInfoUpdater(IInfoBarControls infoBar, IPreviewContainer preview, IApplicationController controller)
		{
			this.infoBar = infoBar;
			this.preview = preview;
			this.controller = controller;
		}

		#region Update

		public void Update()
		{
			ShowShotSize();
			ShowPreviewSize();
			ShowPreviewScale();
		}

		#endregion

		#region Shot size

		private Size GetShotSize()
		{
			// The shot size is the preview frame size, reported only while a camera is connected.
			if (!controller.IsCameraConnected)
				return Size.Empty;

			return preview.PreviewFrameSize;
		}

		private void ShowShotSize()
		{
			var size = GetShotSize();
			ShowSizeInStatus(infoBar.ShotSizeStatus, size, Resources.StatusBar_ShotSize, Resources.StatusBar_ShotSizeToolTip);
		}

		#endregion

		#region Preview size

		private Size GetPreviewSize()
		{
			if (!controller.IsCameraConnected)
				return Size.Empty;

			// The frame size is fitted to the live view area by ResizingUtils.StretchTo, and the
			// size of that result is what gets displayed.
			var stretch = ResizingUtils.StretchTo(preview.PreviewFrameSize, preview.LiveViewSize);
			return stretch.Size;
		}

		private void ShowPreviewSize()
		{
			// Any exception from computing or displaying the preview size is logged instead of
			// propagated.
			try {
				var size = GetPreviewSize();
				ShowSizeInStatus(infoBar.PreviewSizeStatus, size, Resources.StatusBar_PreviewSize, Resources.StatusBar_PreviewSizeToolTip);
			} catch (Exception ex) {
				var message = string.Format("Error in ShowPreviewSize(): {0}", ex);
				Log.Error(message);
			}
		}

		#endregion

		#region Show size status

		private static void ShowSizeInStatus(ToolStripItem item, Size size, string itemText, string tooltipText)
		{
			// For a 1920 by 1080 size the string is "1920x1080", which fills the text template's
			// placeholder. An empty size gives an empty string, and the tooltip then shows the
			// no-camera message.
			var sizeStr = SizeToUiString(size);
			item.Text = string.Format(itemText, sizeStr);
			item.ToolTipText = sizeStr.IsNullOrEmpty() ? Resources.Status_NoCamera : string.Format(tooltipText, sizeStr);
		}

		private static string SizeToUiString(Size size)
		{
			if (size.IsEmpty)
				return string.Empty;
			return string.Format("{0}x{1}", size.Width, size.Height);
		}

		#endregion

		#region Zoom

		private void ShowPreviewScale()
		{
			// The scale is computed from the two sizes, multiplied by 100 and rounded. For
			// example, 0.333 becomes 33.
			var zoomInPercents = (int)System.Math.Round(ResizingUtils.CalcScale(GetShotSize(), GetPreviewSize()) * 100);
			infoBar.PreviewScaleStatus.Text = string.Format(Resources.StatusBar_PreviewScale, zoomInPercents);
			// The tooltip depends on the connection state, while the text is always formatted with
			// the computed percentage.
			var toolTip = controller.IsCameraConnected ? string.Format(Resources.StatusBar_PreviewScaleToolTip, zoomInPercents) : Resources.Status_NoCamera;
			infoBar.PreviewScaleStatus.ToolTipText = toolTip;
		}

		#endregion

		#region Fields

		private readonly IInfoBarControls infoBar;
		private readonly IPreviewContainer preview;
		private readonly IApplicationController controller;

		#endregion
	}
}
