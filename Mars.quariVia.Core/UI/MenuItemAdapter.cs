/*
 * Describes a menu item once and turns it into either a ToolStripItem for MenuStrip menus or a
 * classic MenuItem for context menus, building each lazily and caching it. Sub-items are converted
 * recursively on first build. After building, setting Checked, Visible, Enabled or Text also
 * updates the cached items, while the other properties are read only at build time.
 * MenuItemSeparator sets the protected separator flag so both builders produce separators.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autofac.Core;
using Mars.Common;
using Mars.Common.Controls;
using Mars.Common.FormState;
using Mars.Common.Logging;
using Mars.Common.Messaging;
using Mars.Common.Options;
using Mars.Common.Tools;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Protection;

namespace Mars.quariVia.Core.UI
{
    /// <summary>
    /// Обертка для объекта <see cref="MenuStrip"/> и <see cref="ContextMenu"/>. Позволяет создавать дерево элементов меню.
    /// </summary>
    public class MenuItemAdapter
    {
        /// <summary>
        /// Not readonly because the Text setter changes it.
        /// </summary>
        private string text;
        private readonly Image image;
        private readonly EventHandler onClick;
        // ReSharper disable once InconsistentNaming
        protected bool isSeparator;
        /// <summary>
        /// Children are read only on first build; items added afterwards do not appear in an
        /// already built menu.
        /// </summary>
        private readonly System.Collections.Generic.List<MenuItemAdapter> items = new System.Collections.Generic.List<MenuItemAdapter>();
        /// <summary>
        /// Each cache is built at most once by its Get method, so later setters can push changes
        /// into it.
        /// </summary>
        private ToolStripItem toolStripItem;
        private MenuItem menuItem;
        private bool visible = true;
        private bool enabled = true;
        private bool @checked;

        /// <summary>
        /// Sets layout defaults; image and onClick may be null, as the shorter constructors pass.
        /// </summary>
        public MenuItemAdapter(string text, Image image, EventHandler onClick)
        {
            this.text = text;
            this.image = image;
            this.onClick = onClick;
            Alignment = ToolStripItemAlignment.Left;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public MenuItemAdapter(string text) : this(text, null, null)
        {
        }

        public MenuItemAdapter(string text, Image image) : this(text, image, null)
        {
        }

        public MenuItemAdapter(Image image) : this("", image)
        {
        }

        /// <summary>
        /// Элементы подменю.
        /// </summary>
        public System.Collections.Generic.List<MenuItemAdapter> Items { get { return items; } }

        /// <summary>
        /// Текст для контекстного меню.
        /// </summary>
        public string ContextMenuText { get; set; }

        /// <summary>
        /// Сочетание клавиш.
        /// </summary>
        public Keys ShortcutKeys { get; set; }

        /// <summary>
        /// Like Visible, Enabled and Text, returns early on an unchanged value, then updates
        /// whichever built items exist.
        /// </summary>
        public bool Checked
        {
            get { return @checked; }
            set
            {
                if (value == @checked) return;

                @checked = value;
                if (toolStripItem != null)
                    ((ToolStripMenuItem) toolStripItem).Checked = value;
                if (menuItem != null)
                    menuItem.Checked = value;
            }
        }

        /// <summary>
        /// Like ShortcutKeys and the layout properties below, read only when the ToolStripItem is
        /// first built.
        /// </summary>
        public string ShortcutKeyDisplayString { get; set; }

        public ToolStripItemAlignment Alignment { get; set; }

        public ContentAlignment ImageAlign { get; set; }

        public TextImageRelation TextImageRelation { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value == visible) return;

                visible = value;
                if (toolStripItem != null)
                    toolStripItem.Visible = value;
                if (menuItem != null)
                    menuItem.Visible = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value == enabled) return;

                enabled = value;
                if (toolStripItem != null)
                    toolStripItem.Enabled = value;
                if (menuItem != null)
                    menuItem.Enabled = value;
            }
        }

        /// <summary>
        /// A set ContextMenuText keeps precedence on the classic item: with ContextMenuText "Copy",
        /// setting Text to "Paste" renames only the ToolStripItem.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (value == text) return;

                text = value;
                if (toolStripItem != null)
                    toolStripItem.Text = value;
                if (menuItem != null)
                    menuItem.Text = ContextMenuText ?? value;
            }
        }

        /// <summary>
        /// Not copied into the built items.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Converts to <see cref="ToolStripItem"/>.
        /// </summary>
        public ToolStripItem GetToolStripItem()
        {
            if (toolStripItem == null)
            {
                if (isSeparator)
                {
                    // A separator ignores text, image, click handler, shortcut and sub-items.
                    toolStripItem = new ToolStripSeparator
                    {
                        Visible = Visible,
                        Enabled = Enabled,
                        Alignment = Alignment,
                        ImageAlign = ImageAlign,
                    };
                }
                else
                {
                    var result = new ToolStripMenuItem(Text, image, onClick)
                    {
                        ShortcutKeys = ShortcutKeys,
                        Checked = Checked,
                        Visible = Visible,
                        Enabled = Enabled,
                        ShortcutKeyDisplayString = ShortcutKeyDisplayString,
                        Alignment = Alignment,
                        ImageAlign = ImageAlign,
                        TextImageRelation = TextImageRelation,
                    };
                    // Each child returns its own cached item or builds it, recursing down the
                    // tree.
                    var subitems = Items.Select(x => x.GetToolStripItem()).ToArray();
                    result.DropDownItems.AddRange(subitems);

                    toolStripItem = result;
                }
            }

            return toolStripItem;
        }

        /// <summary>
        /// Converts to <see cref="MenuItem"/>.
        /// </summary>
        public MenuItem GetMenuItem()
        {
            if (menuItem == null)
            {
                if (isSeparator)
                {
                    // A classic MenuItem captioned "-" is drawn as a separator line.
                    menuItem = new MenuItem("-");
                }
                else
                {
                    string text = ContextMenuText ?? Text;
                    // Shortcut, image and alignment do not apply to the classic item.
                    var result = new MenuItem(text, onClick)
                    {
                        Checked = Checked,
                        Visible = Visible,
                        Enabled = Enabled,
                    };
                    var subitems = Items.Select(x => x.GetMenuItem()).ToArray();
                    result.MenuItems.AddRange(subitems);

                    menuItem = result;
                }
            }

            return menuItem;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Separator with empty text and no image or handler; the flag is set in the constructor,
    /// before any Get method can build.
    /// </summary>
    public class MenuItemSeparator : MenuItemAdapter
    {
        public MenuItemSeparator() : base("", null, null)
        {
            isSeparator = true;
        }
    }
}
