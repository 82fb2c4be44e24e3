/*
 * Draws a focusable button-like control entirely by itself: OnPaint measures a bold header and an
 * optional description at the width right of the arrow, centres both vertically and draws a
 * rounded gradient frame when hovered, pressed or Bordered. The mouse, keyboard and focus handlers
 * only change the hovered and pressed flags and invalidate, and the painting reads those flags.
 * Pressing shifts arrow and text one pixel. Mouse clicks raise Click through StandardClick, while
 * Space and Enter raise it from OnKeyUp. The bold header font is built lazily and disposed on a
 * font change or on Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mars.Common.Tools;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A Windows Vista style command link: a flat button with an arrow, a bold header and a description below it.
    /// </summary>
    public class CommandLink : Control
    {
        /// <summary>
        /// With the arrow drawn at x = 8 and 12 pixels wide, it ends at x = 20, leaving 8 pixels
        /// before the text starts at TextLeft.
        /// </summary>
        private const int ArrowSize = 12;
        private const int TextLeft = 28;
        private const int Spacing = 2;

        private string descriptionText = "";
        private bool bordered;
        private bool hovered;
        private bool pressed;
        private Font headerFont;

        public CommandLink()
        {
            // Painting happens in one off-screen pass to avoid flicker, ResizeRedraw repaints on
            // resize because the text wrapping depends on Width, and Selectable lets the control
            // take focus for the keyboard handlers.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick, true);
            Size = new Size(158, 40);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the header text, drawn in bold.
        /// </summary>
        [DefaultValue("")]
        public string HeaderText
        {
            // The header is stored as Text, so OnTextChanged is what repaints when it changes.
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Gets or sets the description, drawn below the header.
        /// </summary>
        [DefaultValue("")]
        public string DescriptionText
        {
            get { return descriptionText; }
            set
            {
                // Null is turned into an empty string so that OnPaint can test Length directly.
                descriptionText = value ?? "";
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the border is always drawn (otherwise it shows only under the mouse).
        /// </summary>
        [DefaultValue(false)]
        public bool Bordered
        {
            get { return bordered; }
            set
            {
                if (bordered == value) return;
                bordered = value;
                Invalidate();
            }
        }

        private Font HeaderFont
        {
            get
            {
                // The bold font is derived from the current Font on first use; OnFontChanged
                // clears it so the next paint rebuilds it from the new Font.
                if (headerFont == null)
                {
                    headerFont = new Font(Font, FontStyle.Bold);
                }
                return headerFont;
            }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // A disabled control is never active, so it shows a frame only when Bordered, and then
            // in the resting colours.
            bool active = Enabled && (pressed || hovered);
            if (active || bordered)
            {
                DrawFrame(g, active);
            }

            var flags = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
            // For example, a Width of 158 gives 158 - 28 - 6 = 124; Max keeps a positive width for
            // MeasureText when the control is very narrow.
            int textWidth = Math.Max(1, Width - TextLeft - 6);
            Size header = TextRenderer.MeasureText(g, HeaderText, HeaderFont, new Size(textWidth, Height), flags);
            Size description = descriptionText.Length == 0
                ? Size.Empty
                : TextRenderer.MeasureText(g, descriptionText, Font, new Size(textWidth, Height), flags);

            int shift = pressed ? 1 : 0;
            // Centres the whole text block: with Height 40, a header of 15 and a description of
            // 13, (40 - 15 - 13 - 2) / 2 = 5, or 6 when pressed. Spacing is left out when there is
            // no description.
            int top = (Height - header.Height - (description.Height > 0 ? description.Height + Spacing : 0)) / 2 + shift;
            // Text taller than the control starts 2 pixels below the top rather than at a negative
            // offset.
            top = Math.Max(top, 2);

            Color textColor = Enabled ? (active ? Color.FromArgb(7, 74, 229) : Color.FromArgb(21, 28, 85)) : SystemColors.GrayText;
            // Centres the arrow on the header line: a header 15 high gives (15 - 12) / 2 = 1 pixel
            // below top, using integer division.
            DrawArrow(g, new Point(8 + shift, top + (header.Height - ArrowSize) / 2), Enabled);

            var headerBounds = new Rectangle(TextLeft + shift, top, textWidth, header.Height);
            TextRenderer.DrawText(g, HeaderText, HeaderFont, headerBounds, textColor, flags);
            if (description.Height > 0)
            {
                var descriptionBounds = new Rectangle(TextLeft + shift, headerBounds.Bottom + Spacing, textWidth, description.Height);
                TextRenderer.DrawText(g, descriptionText, Font, descriptionBounds, Enabled ? ForeColor : SystemColors.GrayText, flags);
            }

            // The focus rectangle sits 3 pixels inside the edges and is drawn only when Windows is
            // showing keyboard cues.
            if (Focused && ShowFocusCues)
            {
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(ClientRectangle, -3, -3));
            }
        }

        private void DrawFrame(Graphics g, bool active)
        {
            // Uses Width - 1 and Height - 1 so that the right and bottom border pixels fall inside
            // the client area.
            var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            Color top = Color.White;
            Color bottom = Color.FromArgb(240, 243, 248);
            Color border = Color.FromArgb(165, 180, 200);
            if (active)
            {
                // The pressed state uses a darker gradient than the hover state, so the two can be
                // told apart.
                top = pressed ? Color.FromArgb(218, 234, 250) : Color.FromArgb(250, 252, 255);
                bottom = pressed ? Color.FromArgb(196, 222, 248) : Color.FromArgb(228, 239, 251);
                border = Color.FromArgb(112, 160, 215);
            }

            using (GraphicsPath path = DrawingUtils.RoundedRectangle(bounds, 3))
            using (var brush = new LinearGradientBrush(bounds, top, bottom, LinearGradientMode.Vertical))
            using (var pen = new Pen(border))
            {
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
        }

        private void DrawArrow(Graphics g, Point location, bool enabled)
        {
            Color color = enabled ? (hovered ? Color.FromArgb(40, 190, 60) : Color.FromArgb(20, 150, 40)) : SystemColors.GrayText;
            int half = ArrowSize / 2;
            // Seven points trace a right-pointing arrow: a shaft 4 pixels tall from half - 2 to
            // half + 2, then a head from the middle to the tip. With ArrowSize 12 the shaft spans
            // y + 4 to y + 8 and the tip is at (x + 12, y + 6).
            var points = new[]
            {
                new Point(location.X, location.Y + half - 2),
                new Point(location.X + half, location.Y + half - 2),
                new Point(location.X + half, location.Y),
                new Point(location.X + ArrowSize, location.Y + half),
                new Point(location.X + half, location.Y + ArrowSize),
                new Point(location.X + half, location.Y + half + 2),
                new Point(location.X, location.Y + half + 2)
            };
            using (var brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, points);
            }
        }

        #endregion

        #region Mouse, keyboard and state

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Taking focus on a left press moves the focus rectangle and the keyboard handling
                // to this control.
                Focus();
                SetPressed(true);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // While the left button is held, the pressed look follows whether the pointer is
                // still inside the control.
                SetPressed(ClientRectangle.Contains(e.Location));
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release of any button clears the pressed look; the Click itself comes from the
            // base class through StandardClick.
            SetPressed(false);
            base.OnMouseUp(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Reporting Enter as an input key sends it to OnKeyDown and OnKeyUp instead of letting
            // the form handle it as a dialog key.
            return keyData == Keys.Enter || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Space only shows the pressed look on key down; Click is raised on key up.
                SetPressed(true);
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Enter raises Click on key up without having shown a pressed look on key down.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
            {
                SetPressed(false);
                OnClick(EventArgs.Empty);
            }
            base.OnKeyUp(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // A Space still held while focus moves away would otherwise leave the pressed look
            // behind.
            SetPressed(false);
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Clears both flags so the control shows no stale hover or pressed state after being
            // disabled or enabled.
            hovered = false;
            pressed = false;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (headerFont != null)
            {
                // Disposes the cached bold font so that HeaderFont rebuilds it from the new Font.
                headerFont.Dispose();
                headerFont = null;
            }
            Invalidate();
            base.OnFontChanged(e);
        }

        private void SetPressed(bool value)
        {
            // Skips the repaint when nothing changed, because OnMouseMove calls this on every move
            // while the left button is down.
            if (pressed == value) return;
            pressed = value;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && headerFont != null)
            {
                headerFont.Dispose();
                headerFont = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
