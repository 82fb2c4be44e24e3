/*
 * Builds the application's main window. A menu bar sits on top and a five-label status strip at
 * the bottom, with a main panel, a right panel and a thin gradient strip between them, plus a tray
 * icon with its own menu. Other code reaches these controls through IMainForm, IInfoBarControls
 * and ISaveableForm; most IMainForm members are explicit and forward to the inherited Form
 * members. Key presses go first to an optional hot-key manager. Compact mode hides the menu and
 * status strip and stretches the panels, and its stored flag also changes the size that is saved
 * and restored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.Common.FormState;
using Mars.quariVia.Core.UI.HotKeys;
using Mars.quariVia.Core.UI.InfoBar;
using System.ComponentModel;

namespace Mars.quariVia.Core.UI
{
    /// <summary>
    /// Главное окно программы
    /// </summary>
    public class MainForm : Form, IMainForm, ISaveableForm, IInfoBarControls
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and ProcessCmdKey then skips it.
        /// </summary>
        private readonly IHotKeyManager hotKeyManager;
        /// <summary>
        /// True while the menu and status strip are hidden; SetCompactMode reads it to decide
        /// whether to restore, and ISaveableForm.Size reads it to adjust the size.
        /// </summary>
        private bool compactModeOn;
        private IContainer components;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripStatusLabel shotSizeStatusLabel;
        private ToolStripStatusLabel previewSizeStatusLabel;
        private ToolStripStatusLabel previewScaleStatusLabel;
        private ToolStripStatusLabel batteryLevelStatusLabel;
        private Panel mainPanel;
        private Panel rightPanel;
        private MenuStrip mainMenu;
        private ContextMenuStrip trayMenu;
        private NotifyIcon trayIcon;
        private Panel gradientPanel;

        public MainForm()
        {
            InitializeComponent();
            // The two bitmaps are manifest resources looked up relative to the namespace of
            // WindowsVistaRenderer; the white back colours replace the designer's LemonChiffon and
            // Linen.
            mainMenu.Renderer = new WindowsVistaRenderer {ColorTable = new BlueColorTable()};
            gradientPanel.BackgroundImage = new Bitmap(typeof (WindowsVistaRenderer), "Images.vertical_gradient.png");
            statusStrip.BackgroundImage = new Bitmap(typeof(WindowsVistaRenderer), "Images.status_image.png");
            mainPanel.BackColor = Color.White;
            rightPanel.BackColor = Color.White;
        }

        /// <summary>
        /// Chaining to this() builds all controls before the manager is stored.
        /// </summary>
        public MainForm(IHotKeyManager hotKeyManager) : this()
        {
            this.hotKeyManager = hotKeyManager;
        }

        public ToolStripItem ShotSizeStatus
        {
            get { return shotSizeStatusLabel; }
        }

        public ToolStripItem PreviewSizeStatus
        {
            get { return previewSizeStatusLabel; }
        }

        public ToolStripItem PreviewScaleStatus
        {
            get { return previewScaleStatusLabel; }
        }

        public ToolStripItem BatteryLevelStatus
        {
            get { return batteryLevelStatusLabel; }
        }

        public void UpdateStatus(string status)
        {               
            statusLabel.Text = status;
        }

        public void SetCompactMode(bool compactModeOn)
        {
            
            // Taken before any visibility change, while both heights are still real: with the
            // designer sizes 37 + 35 = 72.
            var sizeChanges = statusStrip.Height + mainMenu.Height;
            if (compactModeOn)
            {
                // The window loses 72 pixels, and the top-and-bottom-anchored panels shrink with
                // it; adding 72 back keeps their height, and moving them up 35 puts them into the
                // menu's space.
                Height -= sizeChanges;
                mainMenu.Visible = false;
                statusStrip.Visible = false;
                mainPanel.Height += sizeChanges;
                rightPanel.Height += sizeChanges;
                mainPanel.Top -= mainMenu.Height;
                rightPanel.Top -= mainMenu.Height;
            }

            else if (this.compactModeOn)
            {
                this.Height += sizeChanges;
                mainMenu.Visible = true;
                statusStrip.Visible = true;
                mainPanel.Height -= sizeChanges;
                rightPanel.Height -= sizeChanges;
                mainPanel.Top += mainMenu.Height;
                rightPanel.Top += mainMenu.Height;
            }

            this.compactModeOn = compactModeOn;
        }


        public void ResetWaitCursor()
        {           
            // Both are cleared, because a cursor set directly on Cursor would remain after
            // UseWaitCursor is turned off.
            UseWaitCursor = false;
            Cursor = Cursors.Default;
        }

        public void SetLocked(bool locked)
        {
            // A fixed border, no sizing grip and no maximize or minimize box leave the user no way
            // to resize the window.
            FormBorderStyle = locked? FormBorderStyle.FixedSingle: FormBorderStyle.Sizable;
            statusStrip.SizingGrip = !locked;
            MaximizeBox = !locked;
            MinimizeBox = !locked;
        }

        public MenuStrip MainMenu { get { return mainMenu; } }
        public NotifyIcon TrayIcon { get { return trayIcon; } }
        public ContextMenuStrip TrayMenu { get { return trayMenu; } }
        public Panel MainPanel { get { return mainPanel; } }
        public Panel RightPanel { get { return rightPanel; } }


        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks the key as handled, so the form's own processing, including
            // menu shortcuts, is skipped.
            if (hotKeyManager != null && hotKeyManager.ProcessKey(keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
                
       
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns trayMenu and trayIcon, since both were created with it, so
                // they are disposed here as well.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            components = new Container();
            statusStrip = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            shotSizeStatusLabel = new ToolStripStatusLabel();
            previewSizeStatusLabel = new ToolStripStatusLabel();
            previewScaleStatusLabel = new ToolStripStatusLabel();
            batteryLevelStatusLabel = new ToolStripStatusLabel();
            mainPanel = new Panel();
            rightPanel = new Panel();
            mainMenu = new MenuStrip();
            trayMenu = new ContextMenuStrip(components);
            trayIcon = new NotifyIcon(components);
            gradientPanel = new Panel();
            statusStrip.SuspendLayout();
            SuspendLayout();
            // 
            // statusStrip
            // 
            statusStrip.AutoSize = false;
            statusStrip.BackColor = SystemColors.Control;
            statusStrip.BackgroundImageLayout = ImageLayout.Stretch;
            statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, shotSizeStatusLabel, previewSizeStatusLabel, previewScaleStatusLabel, batteryLevelStatusLabel });
            statusStrip.Location = new Point(0, 526);
            statusStrip.Name = "statusStrip";
            statusStrip.ShowItemToolTips = true;
            statusStrip.Size = new Size(842, 37);
            statusStrip.TabIndex = 7;
            // 
            // statusLabel
            // 
            statusLabel.AutoToolTip = true;
            statusLabel.BackColor = Color.Transparent;
            statusLabel.ForeColor = SystemColors.ControlText;
            statusLabel.Margin = new Padding(2, 3, 0, 2);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(410, 32);
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // shotSizeStatusLabel
            // 
            shotSizeStatusLabel.AutoSize = false;
            shotSizeStatusLabel.BackColor = Color.Transparent;
            shotSizeStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
            shotSizeStatusLabel.ForeColor = SystemColors.ControlText;
            shotSizeStatusLabel.Name = "shotSizeStatusLabel";
            shotSizeStatusLabel.Size = new Size(150, 32);
            // 
            // previewSizeStatusLabel
            // 
            previewSizeStatusLabel.AutoSize = true;
            previewSizeStatusLabel.BackColor = Color.Transparent;
            previewSizeStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
            previewSizeStatusLabel.ForeColor = SystemColors.ControlText;
            previewSizeStatusLabel.Name = "previewSizeStatusLabel";
            previewSizeStatusLabel.Size = new Size(120, 32);
            // 
            // previewScaleStatusLabel
            // 
            previewScaleStatusLabel.AutoSize = false;
            previewScaleStatusLabel.BackColor = Color.Transparent;
            previewScaleStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
            previewScaleStatusLabel.ForeColor = SystemColors.ControlText;
            previewScaleStatusLabel.Name = "previewScaleStatusLabel";
            previewScaleStatusLabel.Size = new Size(97, 32);
            // 
            // batteryLevelStatusLabel
            // 
            batteryLevelStatusLabel.AutoSize = true;
            batteryLevelStatusLabel.BackColor = Color.Transparent;
            batteryLevelStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Left;
            batteryLevelStatusLabel.ForeColor = SystemColors.ControlText;
            batteryLevelStatusLabel.Name = "batteryLevelStatusLabel";
            batteryLevelStatusLabel.Size = new Size(48, 32);
            // 
            // mainPanel
            // 
            mainPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mainPanel.BackColor = Color.LemonChiffon;
            mainPanel.Location = new Point(0, 35);
            mainPanel.Name = "mainPanel";
            mainPanel.Padding = new Padding(5);
            mainPanel.Size = new Size(650, 490);
            mainPanel.TabIndex = 8;
            // 
            // rightPanel
            // 
            rightPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            rightPanel.BackColor = Color.Linen;
            rightPanel.Location = new Point(664, 35);
            rightPanel.Name = "rightPanel";
            rightPanel.Padding = new Padding(0, 0, 0, 8);
            rightPanel.Size = new Size(178, 491);
            rightPanel.TabIndex = 9;
            // 
            // mainMenu
            // 
            mainMenu.AutoSize = false;
            mainMenu.Location = new Point(0, 0);
            mainMenu.Name = "mainMenu";
            mainMenu.Size = new Size(842, 35);
            mainMenu.TabIndex = 1;
            // 
            // trayMenu
            // 
            trayMenu.Name = "trayMenu";
            trayMenu.Size = new Size(61, 4);
            // 
            // trayIcon
            // 
            trayIcon.ContextMenuStrip = trayMenu;
            trayIcon.Visible = true;
            // 
            // gradientPanel
            // 
            gradientPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            gradientPanel.BackgroundImageLayout = ImageLayout.Stretch;
            gradientPanel.Location = new Point(653, 45);
            gradientPanel.Margin = new Padding(0, 10, 0, 10);
            gradientPanel.Name = "gradientPanel";
            gradientPanel.Size = new Size(8, 471);
            gradientPanel.TabIndex = 10;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(842, 563);
            Controls.Add(gradientPanel);
            Controls.Add(rightPanel);
            Controls.Add(mainPanel);
            Controls.Add(statusStrip);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "MainForm";
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        #region Implementation of IMainForm

        /// <summary>
        /// Explicit members forward to Form's own properties, so callers holding only IMainForm see
        /// the real form state.
        /// </summary>
        bool IMainForm.Visible
        {
            get { return Visible; }
        }

        bool IMainForm.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        Icon IMainForm.Icon
        {
            get { return Icon; }
            set { Icon = value; }
        }

        bool IMainForm.UseWaitCursor
        {
            get { return UseWaitCursor; }
            set { UseWaitCursor = value; }
        }

        /// <summary>
        /// Handlers attach directly to the form's events, and removing a handler detaches the same
        /// delegate.
        /// </summary>
        event EventHandler IMainForm.Load
        {
            add { Load += value; }
            remove { Load -= value; }
        }

        event EventHandler IMainForm.Shown
        {
            add { Shown += value; }
            remove { Shown -= value; }
        }

        event FormClosingEventHandler IMainForm.FormClosing
        {
            add { FormClosing += value; }
            remove { FormClosing -= value; }
        }

        event FormClosedEventHandler IMainForm.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }

        event EventHandler IMainForm.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler IMainForm.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        event EventHandler IMainForm.ResizeBegin
        {
            add { ResizeBegin += value; }
            remove { ResizeBegin -= value; }
        }

        event EventHandler IMainForm.Resize
        {
            add { Resize += value; }
            remove { Resize -= value; }
        }

        event EventHandler IMainForm.ResizeEnd
        {
            add { ResizeEnd += value; }
            remove { ResizeEnd -= value; }
        }

        void IMainForm.Show()
        {
            Show();
        }

        void IMainForm.Hide()
        {
            Hide();
        }

        void IMainForm.Close()
        {
            Close();
        }

        #endregion


        #region Implementation of ISaveableForm

        FormWindowState ISaveableForm.WindowState
        {
            get { return WindowState; }
            set { WindowState = value; }
        }

        Point ISaveableForm.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        // The saved size is the window mode's: compact mode hides the menu and the status bar.
        Size ISaveableForm.Size
        {
            // Example in compact mode: a saved height is reported 72 pixels taller, and a restored
            // height is applied 72 pixels shorter, so the compact window returns to its earlier
            // compact size.
            get { return compactModeOn ? Size + new Size(0, statusStrip.Height + mainMenu.Height) : Size; }
            set { Size = compactModeOn ? value - new Size(0, statusStrip.Height + mainMenu.Height) : value; }
        }
        #endregion
    }
}
