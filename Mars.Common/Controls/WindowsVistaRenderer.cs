/*
 * Paints tool strips, menu strips and status strips by overriding ToolStripRenderer's paint steps,
 * taking every colour from ColorTable. Strip backgrounds are vertical gradients and drop-downs get
 * a flat fill. Selected or pressed menu items get a rounded gradient box, checks get a framed
 * tick, and separators are drawn as a dark and a light line side by side. Each background paint
 * also sets this renderer on the drop-downs of the strip's items, so submenus use the same
 * renderer and colour table as the strip that opened them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mars.Common.Tools;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Paints menu and status strips in the Windows Vista style: gradient strips and rounded
    /// highlighted items, in the colours of its <see cref="ColorTable"/>.
    /// </summary>
    public class WindowsVistaRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Starts with the default professional colours, so the renderer can paint before any table
        /// is assigned.
        /// </summary>
        private ProfessionalColorTable colorTable = new ProfessionalColorTable();

        /// <summary>
        /// Gets or sets the colours used for painting.
        /// </summary>
        public ProfessionalColorTable ColorTable
        {
            get { return colorTable; }
            // Assigning null gives a fresh default table, so the paint methods can read ColorTable
            // without a null check.
            set { colorTable = value ?? new ProfessionalColorTable(); }
        }

        #region Strips

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            ToolStrip strip = e.ToolStrip;
            // Runs on every background paint, so a submenu that opens later still takes this
            // renderer; it reaches only the strip's direct items, and deeper submenus are covered
            // when their own drop-down paints its background.
            ShareWithDropDowns(strip);
            Rectangle bounds = new Rectangle(Point.Empty, strip.Size);
            // Drop-downs get a plain fill and return early, so they never reach the gradient code
            // or the background-image check below.
            if (strip is ToolStripDropDown)
            {
                using (var brush = new SolidBrush(ColorTable.ToolStripDropDownBackground))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
                return;
            }

            // A strip with its own background image is left unpainted here, and an empty size
            // returns because LinearGradientBrush throws for a rectangle with zero width or
            // height.
            if (strip.BackgroundImage != null || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            // Plain tool strips keep these colours; menu strips and status strips switch to their
            // own pair below.
            Color begin = ColorTable.ToolStripGradientBegin;
            Color end = ColorTable.ToolStripGradientEnd;
            if (strip is MenuStrip)
            {
                begin = ColorTable.MenuStripGradientBegin;
                end = ColorTable.MenuStripGradientEnd;
            }
            else if (strip is StatusStrip)
            {
                begin = ColorTable.StatusStripGradientBegin;
                end = ColorTable.StatusStripGradientEnd;
            }
            using (var brush = new LinearGradientBrush(bounds, begin, end, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            ToolStrip strip = e.ToolStrip;
            if (strip is ToolStripDropDown)
            {
                using (var pen = new Pen(ColorTable.MenuBorder))
                {
                    // DrawRectangle covers width plus one pixels, so subtracting one keeps the
                    // right and bottom edges inside: a 100 by 20 drop-down gets a frame from 0,0
                    // to 99,19.
                    e.Graphics.DrawRectangle(pen, 0, 0, strip.Width - 1, strip.Height - 1);
                }
            }
            else if (strip is MenuStrip)
            {
                using (var pen = new Pen(ColorTable.ToolStripBorder))
                {
                    // Menu strips get only a line along their bottom pixel row; status strips and
                    // plain tool strips get no border from this method.
                    e.Graphics.DrawLine(pen, 0, strip.Height - 1, strip.Width, strip.Height - 1);
                }
            }
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            Rectangle bounds = e.AffectedBounds;
            // Same guard as for the strip background: the gradient brush cannot be built on an
            // empty rectangle.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            using (var brush = new LinearGradientBrush(bounds, ColorTable.ImageMarginGradientBegin,
                ColorTable.ImageMarginGradientEnd, LinearGradientMode.Horizontal))
            using (var pen = new Pen(ColorTable.SeparatorLight))
            {
                e.Graphics.FillRectangle(brush, bounds);
                // The light separator colour marks the right edge of the margin, one pixel inside
                // its bounds.
                e.Graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
            }
        }

        /// <summary>
        /// Makes the drop-down menus of the strip's items paint with this renderer too.
        /// </summary>
        private void ShareWithDropDowns(ToolStrip strip)
        {
            foreach (ToolStripItem item in strip.Items)
            {
                var dropDownItem = item as ToolStripDropDownItem;
                if (dropDownItem != null && dropDownItem.HasDropDownItems && dropDownItem.DropDown.Renderer != this)
                {
                    dropDownItem.DropDown.Renderer = this;
                }
            }
        }

        #endregion

        #region Items

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripItem item = e.Item;
            // Items that are neither hovered nor pressed draw nothing, so the strip background
            // shows through.
            if (!item.Selected && !item.Pressed)
            {
                return;
            }

            // Drop-down items are inset 2 pixels on each side: a 120 pixel wide item gets a box at
            // x 2, width 116. Top-level items use their full size less one pixel, so the outline
            // stays inside.
            Rectangle bounds = item.IsOnDropDown
                ? new Rectangle(2, 0, item.Width - 4, item.Height - 1)
                : new Rectangle(0, 0, item.Width - 1, item.Height - 1);
            // Very small items, narrower than 5 pixels on a drop-down, would give an empty
            // rectangle, and the brush below would throw.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            Color begin = ColorTable.MenuItemSelectedGradientBegin;
            Color end = ColorTable.MenuItemSelectedGradientEnd;
            // The pressed colours apply only on the top-level strip; a pressed item inside a
            // drop-down keeps the selected colours. A disabled item gets a flat fill in the
            // drop-down colour but still has its border drawn.
            if (item.Pressed && !item.IsOnDropDown)
            {
                begin = ColorTable.MenuItemPressedGradientBegin;
                end = ColorTable.MenuItemPressedGradientEnd;
            }
            else if (!item.Enabled)
            {
                begin = end = ColorTable.ToolStripDropDownBackground;
            }

            // Antialiasing smooths the rounded corners, and the mode is set back to Default
            // afterwards so the later painting on the same Graphics is not smoothed.
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = DrawingUtils.RoundedRectangle(bounds, 3))
            using (var brush = new LinearGradientBrush(bounds, begin, end, LinearGradientMode.Vertical))
            using (var pen = new Pen(ColorTable.MenuItemBorder))
            {
                e.Graphics.FillPath(brush, path);
                e.Graphics.DrawPath(pen, path);
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            // Grows the image area by one pixel on every side: a 16 by 16 area at 4,3 becomes 18
            // by 18 at 3,2.
            Rectangle bounds = Rectangle.Inflate(e.ImageRectangle, 1, 1);
            using (var brush = new SolidBrush(ColorTable.CheckBackground))
            using (var pen = new Pen(ColorTable.ButtonSelectedBorder))
            {
                e.Graphics.FillRectangle(brush, bounds);
                e.Graphics.DrawRectangle(pen, bounds);
            }

            // The check mark: a tick in the middle of the image area.
            int x = bounds.X + bounds.Width / 2;
            int y = bounds.Y + bounds.Height / 2;
            // Three points make a two-stroke tick around the centre. With bounds 3,2,18,18 the
            // centre is 12,11, and the tick runs 8,11 then 11,14 then 16,8.
            var tick = new[] { new Point(x - 4, y), new Point(x - 1, y + 3), new Point(x + 4, y - 3) };
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The 2 pixel pen uses the menu text colour, or gray text when the item is disabled.
            using (var pen = new Pen(e.Item.Enabled ? SystemColors.MenuText : SystemColors.GrayText, 2))
            {
                e.Graphics.DrawLines(pen, tick);
            }
            e.Graphics.SmoothingMode = SmoothingMode.Default;
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            ToolStripItem item = e.Item;
            using (var dark = new Pen(ColorTable.SeparatorDark))
            using (var light = new Pen(ColorTable.SeparatorLight))
            {
                // A vertical separator is a dark line through the item's centre with a light line
                // one pixel to its right, leaving 4 pixels free at the top and bottom.
                if (e.Vertical)
                {
                    int x = item.Width / 2;
                    e.Graphics.DrawLine(dark, x, 4, x, item.Height - 4);
                    e.Graphics.DrawLine(light, x + 1, 4, x + 1, item.Height - 4);
                }
                else
                {
                    int y = item.Height / 2;
                    // On a drop-down the line starts 28 pixels right of the display rectangle's
                    // left edge; on other strips it starts at 4. In both cases it ends 2 pixels
                    // short of the item's right edge.
                    int left = item.IsOnDropDown ? e.ToolStrip.DisplayRectangle.Left + 28 : 4;
                    e.Graphics.DrawLine(dark, left, y, item.Width - 2, y);
                    e.Graphics.DrawLine(light, left, y + 1, item.Width - 2, y + 1);
                }
            }
        }

        #endregion
    }
}
