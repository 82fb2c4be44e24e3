/*
 * Supplies the colours that a ToolStrip professional renderer reads while painting menu, tool and
 * status strips, their drop-downs and items. The renderer given this table asks for each colour
 * through these overridden properties. Each one returns either one of five shared colours or a
 * fixed colour used in that one place, so the look of every strip is decided here.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// Light blue colours for the <see cref="WindowsVistaRenderer"/>.
    /// </summary>
    public class BlueColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// The shared colours are static readonly, so all instances return the same values;
        /// changing one changes every property below that returns it.
        /// </summary>
        private static readonly Color LightBlue = Color.FromArgb(227, 239, 255);
        private static readonly Color MiddleBlue = Color.FromArgb(196, 218, 250);
        private static readonly Color BorderBlue = Color.FromArgb(101, 147, 207);
        private static readonly Color HighlightTop = Color.FromArgb(242, 248, 255);
        private static readonly Color HighlightBottom = Color.FromArgb(204, 226, 252);

        #region Strips

        /// <summary>
        /// Menu, status and tool strips all use the same LightBlue-to-MiddleBlue gradient pair, so
        /// the three kinds of strip look alike.
        /// </summary>
        public override Color MenuStripGradientBegin
        {
            get { return LightBlue; }
        }

        public override Color MenuStripGradientEnd
        {
            get { return MiddleBlue; }
        }

        public override Color StatusStripGradientBegin
        {
            get { return LightBlue; }
        }

        public override Color StatusStripGradientEnd
        {
            get { return MiddleBlue; }
        }

        public override Color ToolStripGradientBegin
        {
            get { return LightBlue; }
        }

        public override Color ToolStripGradientEnd
        {
            get { return MiddleBlue; }
        }

        /// <summary>
        /// The same BorderBlue outlines tool strips, drop-down menus and selected buttons, keeping
        /// all borders one colour.
        /// </summary>
        public override Color ToolStripBorder
        {
            get { return BorderBlue; }
        }

        #endregion

        #region Drop-down menus

        /// <summary>
        /// A fixed colour that no other property shares, so drop-down backgrounds can change
        /// without touching the strips.
        /// </summary>
        public override Color ToolStripDropDownBackground
        {
            get { return Color.FromArgb(250, 250, 250); }
        }

        public override Color MenuBorder
        {
            get { return BorderBlue; }
        }

        public override Color ImageMarginGradientBegin
        {
            get { return LightBlue; }
        }

        public override Color ImageMarginGradientEnd
        {
            get { return Color.FromArgb(240, 245, 252); }
        }

        public override Color SeparatorDark
        {
            get { return Color.FromArgb(197, 210, 230); }
        }

        /// <summary>
        /// The professional renderer draws a separator as a dark line next to a light one, so this
        /// white pairs with SeparatorDark.
        /// </summary>
        public override Color SeparatorLight
        {
            get { return Color.White; }
        }

        #endregion

        #region Items

        /// <summary>
        /// Hovered menu items get their own highlight pair, while pressed items start at
        /// MiddleBlue, the strips' end colour.
        /// </summary>
        public override Color MenuItemSelectedGradientBegin
        {
            get { return HighlightTop; }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get { return HighlightBottom; }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get { return MiddleBlue; }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get { return Color.FromArgb(168, 198, 240); }
        }

        public override Color MenuItemBorder
        {
            get { return Color.FromArgb(132, 172, 221); }
        }

        /// <summary>
        /// CheckBackground reuses HighlightBottom, so a checked item's box matches the end of the
        /// selected-item gradient.
        /// </summary>
        public override Color CheckBackground
        {
            get { return HighlightBottom; }
        }

        public override Color ButtonSelectedBorder
        {
            get { return BorderBlue; }
        }

        #endregion
    }
}
