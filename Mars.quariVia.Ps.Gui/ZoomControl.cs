/*
 * A WinForms control for viewing and setting a camera's zoom through a track bar, minus and plus
 * buttons, and a split button whose drop-down offers preset fractions. Connection and
 * property-change notifications from the application controller start a background read of maximum
 * and current zoom, and the scheduler applies the results to the controls. User actions move the
 * track bar first and then write its value to the controller. Mouse and key release write at once,
 * while the step and min/max methods restart a 500 ms timer so that a burst of presses sends only
 * the final value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.quariVia.Core;
using Mars.quariVia.Ps.Gui.Properties;
using System.Reactive.Linq;
using System.Reactive.Concurrency;

namespace Mars.quariVia.Ps.Gui
{
    [ServiceMeta(RegisterSelf = true)]
    public class ZoomControl : UserControl, IService
    {
        private readonly ApplicationController applicationController;
        private readonly IScheduler scheduler;

        private IContainer components;
        private TrackBar tbZoom;
        private Button btnMinus;
        private Button btnPlus;
        private SplitButton sbZoom;
        private ContextMenuStrip cmZoom;
        private Timer tmrZoomDelay;

        /// <summary>
        /// Used by DecreaseZoom and IncreaseZoom. At its default of zero, those two methods leave
        /// the value unchanged.
        /// </summary>
        public int Step { get; set; }
        public int StepLarge { get; set; }

        /// <summary>
        /// There are seven entries, and entry i maps to Round(Maximum * i / 6). With Maximum 30 the
        /// values are 0, 5, 10, 15, 20, 25 and 30.
        /// </summary>
        private readonly string[] zoomMenuStr = new string[] {
            Resources.ZoomMenuText_Reset, "1/4", "1/3", Resources.ZoomMenuText_Half, "2/3", "3/4", Resources.ZoomMenuText_Max
            };

        /// <summary>
        /// No controller or scheduler is set here, so nothing subscribes to camera events.
        /// </summary>
        public ZoomControl()
            : base()
        {
            InitializeComponent();
            UpdateZoomButton();
        }

        public ZoomControl(ApplicationController applicationController, IScheduler scheduler)
            : this()
        {
            // Stays disabled until a read of camera state finds a connected camera.
            Enabled = false;
            this.applicationController = applicationController;
            this.scheduler = scheduler;
            SubscribeToCameraEvents();
        }

        private void SubscribeToCameraEvents()
        {
            applicationController.CameraConnected.Subscribe(s => ReadCameraState(s));
            applicationController.CameraPropertyChanged
                .Subscribe(_ => CameraPropertyChanged());
        }

        private void CameraPropertyChanged()
        {
            ReadCameraState(connectedState: true);
        }

        /// <summary>
        /// The controller is read on a thread-pool task, and every control change is posted through
        /// the scheduler. A disconnect skips the read and only disables the control.
        /// </summary>
        private void ReadCameraState(bool connectedState)
        {
            if (!connectedState || !applicationController.IsCameraConnected)
            {
                scheduler.Schedule(() => Enabled = false);
                return;
            }
            
            var t = Task.Factory.StartNew(() =>
                {
                    var max = applicationController.MaxZoom;
                    var val = applicationController.Zoom;
                    return new { zoomMaximum = max, zoomValue = val };
                });

            t.ContinueWith(task =>
            {
                scheduler.Schedule(() =>
                    {
                        // Checked again because the camera may have disconnected while the
                        // background read ran.
                        Enabled = applicationController.IsCameraConnected;
                        if (!applicationController.IsCameraConnected) return;
                        
                        try
                        {
                            // Maximum is set before Value so the new value falls inside the range.
                            // Tick spacing gives about ten marks: Maximum 250 gives 25, and
                            // Maximum 8 gives 1.
                            tbZoom.Maximum = task.Result.zoomMaximum;
                            tbZoom.Value = task.Result.zoomValue;
                            tbZoom.TickFrequency = (tbZoom.Maximum < 10) ? 1 : (tbZoom.Maximum / 10);
                            UpdateZoomMenu();
                            UpdateZoomButton();
                        }
                        catch (Exception)
                        {
                            //Prevent exceptions after disconnecting
                            if (!applicationController.IsCameraConnected)
                                Enabled = false;
                        }
                    });
            }); 
        }

        private void tbZoom_MouseUp(object sender, MouseEventArgs e)
        {
            WriteZoomValueToCamera();
        }
        //Clicking on a particular mouse position changes to that value
        private void tbZoom_MouseDown(object sender, MouseEventArgs e)
        {
            // Assumes a 15-pixel inset on each side of the track. With width 234 and Maximum 20,
            // factor is 10.2, so a click at X=117 gives (117-15)/10.2 = 10.
            var factor = ((tbZoom.Width - 30.0) / tbZoom.Maximum);
            var intValue = (int)Math.Round((e.X - 15.0) / factor);

            // Clicks inside the insets would fall outside the range, so they are clamped.
            if (intValue < 0) intValue = 0;
            if (intValue > tbZoom.Maximum) intValue = tbZoom.Maximum;

            tbZoom.Value = intValue;
        }

        private void tbZoom_KeyUp(object sender, KeyEventArgs e)
        {
            WriteZoomValueToCamera();
        }

        private void WriteZoomValueToCamera()
        {
            if (applicationController.IsCameraConnected)
            {
                // Nothing is sent while disconnected, even though the track bar already shows the
                // new value.
                applicationController.Zoom = tbZoom.Value;
                UpdateZoomButton();
            }
        }

        private void btnMinus_Click(object sender, EventArgs e)
        {
            DecreaseZoom();
        }

        private void btnPlus_Click(object sender, EventArgs e)
        {
            IncreaseZoom();
        }

        private void tmrZoomDelay_Tick(object sender, EventArgs e)
        {
            WriteZoomValueToCamera();
            // Stopping here makes each restart of the timer fire only once.
            tmrZoomDelay.Stop();
        }

        private void UpdateZoomButton()
        {
            sbZoom.Text = string.Format(Resources.ZoomButtonText, tbZoom.Value);
        }

        private void UpdateZoomMenu()
        {
            // Rebuilt on every state read because the labels include values derived from the
            // current Maximum.
            cmZoom.Items.Clear();
            var factor = tbZoom.Maximum / (double)(zoomMenuStr.Length - 1);
            for (int i = 0; i < zoomMenuStr.Length; i++)
            {
                // Appends the resulting value in brackets, so an item reads like the label
                // followed by " (15)".
                var perc = string.Format(" ({0})", Math.Round(factor * i));
                cmZoom.Items.Add(zoomMenuStr[i] + perc);
            }
        }

        private void cmZoom_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            for (int i = 0; i < zoomMenuStr.Length; i++)
            {
                // Matches by prefix because the displayed text carries the appended value.
                if (e.ClickedItem.Text.StartsWith(zoomMenuStr[i]))
                {
                    var factor = tbZoom.Maximum / (double)(zoomMenuStr.Length - 1);
                    tbZoom.Value = (int)Math.Round(factor * i);
                    UpdateZoomButton();
                    WriteZoomValueToCamera();
                    return;
                }
            }
        }

        private void ExecuteZoomAction(Action action)
        {
            if (!applicationController.IsCameraConnected)
                return;

            action();
            UpdateZoomButton();
            tmrZoomDelay.Stop();
            // Stop followed by Start resets the 500 ms interval, so the write happens only after
            // the presses pause.
            tmrZoomDelay.Start();            
        }

        public void DecreaseZoom()
        {
            // Clamped to the track-bar range before it is assigned.
            var newValue = Math.Max(tbZoom.Minimum, tbZoom.Value - Step);
            ExecuteZoomAction(() => tbZoom.Value = newValue);
        }

        public void DecreaseZoomLarge()
        {
            var newValue = Math.Max(tbZoom.Minimum, tbZoom.Value - StepLarge);
            ExecuteZoomAction(() => tbZoom.Value = newValue);
        }

        public void MinimizeZoom()
        {
            ExecuteZoomAction(() => tbZoom.Value = tbZoom.Minimum);
        }

        public void IncreaseZoom()
        {
            var newValue = Math.Min(tbZoom.Maximum, tbZoom.Value + Step);
            ExecuteZoomAction(() => tbZoom.Value = newValue);
        }

        public void IncreaseZoomLarge()
        {
            var newValue = Math.Min(tbZoom.Maximum, tbZoom.Value + StepLarge);
            ExecuteZoomAction(() => tbZoom.Value = newValue);
        }

        public void MaximizeZoom()
        {
            ExecuteZoomAction(() => tbZoom.Value = tbZoom.Maximum);
        }

        /// <summary>
        /// Disposing components also disposes the context menu and the timer, both of which were
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the track bar, button, menu and timer events to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tbZoom = new TrackBar();
            btnMinus = new Button();
            btnPlus = new Button();
            cmZoom = new ContextMenuStrip(components);
            sbZoom = new SplitButton();
            tmrZoomDelay = new Timer(components);
            ((ISupportInitialize)tbZoom).BeginInit();
            SuspendLayout();
            // 
            // tbZoom
            // 
            tbZoom.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tbZoom.AutoSize = false;
            tbZoom.BackColor = Color.White;
            tbZoom.Location = new Point(83, 16);
            tbZoom.Margin = new Padding(0, 3, 0, 3);
            tbZoom.Name = "tbZoom";
            tbZoom.Size = new Size(234, 40);
            tbZoom.TabIndex = 0;
            tbZoom.KeyUp += new KeyEventHandler(tbZoom_KeyUp);
            tbZoom.MouseDown += new MouseEventHandler(tbZoom_MouseDown);
            tbZoom.MouseUp += new MouseEventHandler(tbZoom_MouseUp);
            // 
            // btnMinus
            // 
            btnMinus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            btnMinus.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnMinus.Location = new Point(-1, 13);
            btnMinus.Name = "btnMinus";
            btnMinus.Size = new Size(76, 40);
            btnMinus.TabIndex = 1;
            btnMinus.Text = "-";
            btnMinus.UseVisualStyleBackColor = true;
            btnMinus.Click += new EventHandler(btnMinus_Click);
            // 
            // btnPlus
            // 
            btnPlus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            btnPlus.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnPlus.Location = new Point(325, 13);
            btnPlus.Name = "btnPlus";
            btnPlus.Size = new Size(76, 40);
            btnPlus.TabIndex = 1;
            btnPlus.Text = "+";
            btnPlus.UseVisualStyleBackColor = true;
            btnPlus.Click += new EventHandler(btnPlus_Click);
            // 
            // cmZoom
            // 
            cmZoom.Name = "contextMenuStrip1";
            cmZoom.ShowImageMargin = false;
            cmZoom.Size = new Size(36, 4);
            cmZoom.ItemClicked += new ToolStripItemClickedEventHandler(cmZoom_ItemClicked);
            // 
            // sbZoom
            // 
            sbZoom.AlwaysDropDown = true;
            sbZoom.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            sbZoom.ClickedImage = "Clicked";
            sbZoom.ContextMenuStrip = cmZoom;
            sbZoom.DisabledImage = "Disabled";
            sbZoom.FocusedImage = "Focused";
            sbZoom.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 204);
            sbZoom.HoverImage = "Hover";
            sbZoom.ImageAlign = ContentAlignment.MiddleRight;
            sbZoom.ImageKey = "Normal";
            sbZoom.Location = new Point(410, 13);
            sbZoom.Name = "sbZoom";
            sbZoom.NormalImage = "Normal";
            sbZoom.Size = new Size(97, 40);
            sbZoom.TabIndex = 2;
            sbZoom.TextAlign = ContentAlignment.MiddleLeft;
            sbZoom.UseVisualStyleBackColor = true;
            // 
            // tmrZoomDelay
            // 
            tmrZoomDelay.Interval = 500;
            tmrZoomDelay.Tick += new EventHandler(tmrZoomDelay_Tick);
            // 
            // ZoomControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(sbZoom);
            Controls.Add(btnPlus);
            Controls.Add(btnMinus);
            Controls.Add(tbZoom);
            Name = "ZoomControl";
            Padding = new Padding(0, 10, 0, 0);
            Size = new Size(507, 61);
            ((ISupportInitialize)tbZoom).EndInit();
            ResumeLayout(false);
        }
    }
}
