using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A button with a drop-down part on its right side that shows the button's <see cref="Control.ContextMenuStrip"/>.
    /// The drop-down arrow is the image of the <see cref="ButtonBase.ImageList"/> with the key of the current state;
    /// without an image list the button makes one with plain arrows.
    /// </summary>
    public class SplitButton : Button
    {
        private const int SplitWidth = 20;

        private bool alwaysDropDown;
        private bool hovered;
        private bool droppedDown;
        private ImageList defaultImages;
        private string normalImage = "Normal";
        private string hoverImage = "Hover";
        private string clickedImage = "Clicked";
        private string disabledImage = "Disabled";
        private string focusedImage = "Focused";

        #region Properties

        /// <summary>
        /// Gets or sets whether a click anywhere on the button shows the drop-down (not only on its arrow part).
        /// </summary>
        [DefaultValue(false)]
        public bool AlwaysDropDown
        {
            get { return alwaysDropDown; }
            set { alwaysDropDown = value; }
        }

        /// <summary>
        /// Gets or sets the image key of the normal state.
        /// </summary>
        public string NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Gets or sets the image key shown under the mouse.
        /// </summary>
        public string HoverImage
        {
            get { return hoverImage; }
            set
            {
                hoverImage = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Gets or sets the image key shown while the drop-down is open.
        /// </summary>
        public string ClickedImage
        {
            get { return clickedImage; }
            set
            {
                clickedImage = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Gets or sets the image key of the disabled button.
        /// </summary>
        public string DisabledImage
        {
            get { return disabledImage; }
            set
            {
                disabledImage = value;
                UpdateImage();
            }
        }

        /// <summary>
        /// Gets or sets the image key of the focused button.
        /// </summary>
        public string FocusedImage
        {
            get { return focusedImage; }
            set
            {
                focusedImage = value;
                UpdateImage();
            }
        }

        private Rectangle SplitRectangle
        {
            get { return new Rectangle(Width - SplitWidth, 0, SplitWidth, Height); }
        }

        #endregion

        #region Drop-down

        /// <summary>
        /// Shows the drop-down menu below the button.
        /// </summary>
        private void ShowDropDown()
        {
            ContextMenuStrip menu = ContextMenuStrip;
            if (menu == null || droppedDown)
            {
                return;
            }

            droppedDown = true;
            UpdateImage();
            menu.Closed += MenuClosed;
            menu.Show(this, new Point(0, Height), ToolStripDropDownDirection.BelowRight);
        }

        private void MenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ((ContextMenuStrip)sender).Closed -= MenuClosed;
            droppedDown = false;
            UpdateImage();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ContextMenuStrip != null &&
                (alwaysDropDown || SplitRectangle.Contains(e.Location)))
            {
                Focus();
                ShowDropDown();
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (droppedDown)
            {
                // The mouse-up of the click that opened the drop-down.
                return;
            }
            if (alwaysDropDown && ContextMenuStrip != null)
            {
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.F4)
            {
                ShowDropDown();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Down || base.IsInputKey(keyData);
        }

        #endregion

        #region Images

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (ImageList == null)
            {
                defaultImages = CreateDefaultImages();
                ImageList = defaultImages;
            }
            UpdateImage();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            UpdateImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            UpdateImage();
            base.OnMouseLeave(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            UpdateImage();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            UpdateImage();
            base.OnLostFocus(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            UpdateImage();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Shows the image of the current state.
        /// </summary>
        private void UpdateImage()
        {
            string key = normalImage;
            if (!Enabled)
            {
                key = disabledImage;
            }
            else if (droppedDown)
            {
                key = clickedImage;
            }
            else if (hovered)
            {
                key = hoverImage;
            }
            else if (Focused)
            {
                key = focusedImage;
            }

            if (!string.IsNullOrEmpty(key) && key != ImageKey)
            {
                ImageKey = key;
            }
        }

        /// <summary>
        /// Makes an image list with a drop-down arrow for each state.
        /// </summary>
        private ImageList CreateDefaultImages()
        {
            var images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
            AddArrow(images, normalImage, SystemColors.ControlText);
            AddArrow(images, hoverImage, SystemColors.HotTrack);
            AddArrow(images, clickedImage, SystemColors.ControlDarkDark);
            AddArrow(images, disabledImage, SystemColors.GrayText);
            AddArrow(images, focusedImage, SystemColors.ControlText);
            return images;
        }

        private static void AddArrow(ImageList images, string key, Color color)
        {
            if (string.IsNullOrEmpty(key) || images.Images.ContainsKey(key))
            {
                return;
            }

            var bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                g.DrawLine(SystemPens.ControlDark, 1, 1, 1, 14);
                g.DrawLine(SystemPens.ControlLightLight, 2, 1, 2, 14);
                g.FillPolygon(brush, new[] { new Point(6, 6), new Point(13, 6), new Point(9, 10) });
            }
            images.Images.Add(key, bitmap);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && defaultImages != null)
            {
                defaultImages.Dispose();
                defaultImages = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
