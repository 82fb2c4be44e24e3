/*
 * Options page for image processing that reads and writes two settings stores: the core's
 * Settings.Default for the flags, tracking speed and window mode, and the image processor module's
 * settings for the processing type. The window-mode combo box index maps through windowModes to an
 * ImageProcessorMode, stored as an int. UpdateEnabled chains the controls: processing enables
 * type, window mode and detection, detection enables tracking, and tracking enables the speed.
 * Reset changes only the controls.
 */
using System;
using System.Windows.Forms;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Options;

namespace Mars.quariVia.Core.Options {
    /// <summary>An options page of the processing of captured images (face detection, processing window).</summary>
    public class ProcessingOptionsPage : UserControl, IOptionPage {
        // The modes a user picks, in the order of the combo box items.
        private static readonly ImageProcessorMode[] windowModes = {
            ImageProcessorMode.Manual, ImageProcessorMode.SemiAuto, ImageProcessorMode.SemiAutoStrict, ImageProcessorMode.Simple
        };

        private readonly TableLayoutPanel table;
        private readonly CheckBox cbEnableImageProcessing;
        private readonly CheckBox cbEnableFaceDetection;
        private readonly CheckBox cbEnableFaceTracking;
        private readonly NumericUpDown numFaceTrackingSpeed;
        private readonly ComboBox cbProcessingWindowMode;
        private readonly ComboBox cbImageProcessingType;

        /// <summary>Initializes a new instance of the <see cref="ProcessingOptionsPage" /> class.</summary>
        public ProcessingOptionsPage() {
            Size = new System.Drawing.Size(400, 300);
            AutoScroll = true;
            // Two columns: labels or check boxes on the left, inputs stretching over the rest of
            // the width.
            table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(table);

            cbEnableImageProcessing = new CheckBox { Text = "Process captured images" };
            cbEnableImageProcessing.CheckedChanged += UpdateEnabled;
            AddRow(cbEnableImageProcessing, null);

            // DisplayMember shows each algorithm's Title; loading and saving cast the items to
            // IImageProcessingAlgorithm and compare their Name.
            cbImageProcessingType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Title", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            cbImageProcessingType.Items.Add(new IDImageProcessing());
            // ObjectImageProcessing is listed only when AppInfo.IsCapture is true, so the list may
            // hold a single item.
            if (AppInfo.IsCapture)
                cbImageProcessingType.Items.Add(new ObjectImageProcessing());
            AddRow(new Label { Text = "Processing type:" }, cbImageProcessingType);

            cbProcessingWindowMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Left | AnchorStyles.Right };
            // The item order must follow windowModes: SelectedIndex indexes that array, so index 0
            // is Manual and index 3 is Simple.
            cbProcessingWindowMode.Items.AddRange(new object[] {
                "Always",
                "When the face is not found or does not fit",
                "When the face is not found",
                "Never, crop without face detection"
            });
            AddRow(new Label { Text = "Show processing window:" }, cbProcessingWindowMode);

            cbEnableFaceDetection = new CheckBox { Text = "Detect the face" };
            cbEnableFaceDetection.CheckedChanged += UpdateEnabled;
            AddRow(cbEnableFaceDetection, null);

            cbEnableFaceTracking = new CheckBox { Text = "Track the face in the preview" };
            cbEnableFaceTracking.CheckedChanged += UpdateEnabled;
            AddRow(cbEnableFaceTracking, null);

            numFaceTrackingSpeed = new NumericUpDown { Minimum = 1, Maximum = 100 };
            // Indented under the tracking check box; the range of 1 to 100 also bounds what
            // LoadFromSettings accepts.
            AddRow(new Label { Text = "Frames between detections:", Margin = new Padding(20, 3, 3, 3) }, numFaceTrackingSpeed);
        }

        #region Layout

        /// <summary>
        /// Appends one auto-sized row; a null right lets the left control span both columns.
        /// </summary>
        private void AddRow(Control left, Control right) {
            int row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            left.Anchor = AnchorStyles.Left;
            left.AutoSize = true;
            table.Controls.Add(left, 0, row);
            if (right == null)
                table.SetColumnSpan(left, 2);
            else
                table.Controls.Add(right, 1, row);
        }

        private void UpdateEnabled(object sender, EventArgs e) {
            bool processing = cbEnableImageProcessing.Checked;
            cbImageProcessingType.Enabled = processing;
            cbProcessingWindowMode.Enabled = processing;
            cbEnableFaceDetection.Enabled = processing;
            // Tracking needs detection, and the speed field needs tracking both enabled and
            // checked, so unchecking processing disables the whole chain even while lower boxes
            // stay checked.
            cbEnableFaceTracking.Enabled = processing && cbEnableFaceDetection.Checked;
            numFaceTrackingSpeed.Enabled = cbEnableFaceTracking.Enabled && cbEnableFaceTracking.Checked;
        }

        /// <summary>
        /// Selects the first item as a fallback, then any item whose Name equals name; an unknown
        /// or null name keeps the first item, and with duplicate names the last match wins.
        /// </summary>
        private void SelectProcessingType(string name) {
            cbImageProcessingType.SelectedIndex = 0;
            foreach (IImageProcessingAlgorithm algorithm in cbImageProcessingType.Items) {
                if (algorithm.Name == name)
                    cbImageProcessingType.SelectedItem = algorithm;
            }
        }

        #endregion

        #region IOptionPage

        public string Caption { get { return "Processing"; } }
        public Control Control { get { return this; } }
        public int Index { get { return 10; } }

        public void LoadFromSettings() {
            var settings = Properties.Settings.Default;
            cbEnableImageProcessing.Checked = settings.EnableImageProcessing;
            cbEnableFaceDetection.Checked = settings.EnableFaceDetection;
            cbEnableFaceTracking.Checked = settings.EnableFaceTracking;
            // Clamped because Value throws outside 1 to 100; a stored 0 shows as 1.
            numFaceTrackingSpeed.Value = Math.Max(numFaceTrackingSpeed.Minimum, Math.Min(numFaceTrackingSpeed.Maximum, settings.FaceTrackingSpeed));
            // A stored value not in windowModes gives index -1, which leaves the combo box empty;
            // SaveToSettings then keeps the stored value unchanged.
            cbProcessingWindowMode.SelectedIndex = Array.IndexOf(windowModes, (ImageProcessorMode)settings.ProcessingWindowMode);
            // The processing type comes from the image processor module's own settings, not the
            // core's.
            SelectProcessingType(ImageProcessorModule.Properties.Settings.Default.ImageProcessingType);
            UpdateEnabled(this, EventArgs.Empty);
        }

        public void SaveToSettings() {
            var settings = Properties.Settings.Default;
            settings.EnableImageProcessing = cbEnableImageProcessing.Checked;
            settings.EnableFaceDetection = cbEnableFaceDetection.Checked;
            settings.EnableFaceTracking = cbEnableFaceTracking.Checked;
            settings.FaceTrackingSpeed = (int)numFaceTrackingSpeed.Value;
            if (cbProcessingWindowMode.SelectedIndex >= 0)
                settings.ProcessingWindowMode = (int)windowModes[cbProcessingWindowMode.SelectedIndex];

            // The options form saves only the core settings; the processing type belongs to the image processor's.
            ImageProcessorModule.Properties.Settings.Default.ImageProcessingType = ((IImageProcessingAlgorithm)cbImageProcessingType.SelectedItem).Name;
            // Unlike the core values, which are only assigned here, this store is persisted at
            // once.
            ImageProcessorModule.Properties.Settings.Default.Save();
        }

        public void Reset() {
            cbEnableImageProcessing.Checked = false;
            cbEnableFaceDetection.Checked = true;
            cbEnableFaceTracking.Checked = false;
            numFaceTrackingSpeed.Value = 10;
            // Looked up through windowModes rather than written as 0, so reordering the array
            // keeps Manual as the default.
            cbProcessingWindowMode.SelectedIndex = Array.IndexOf(windowModes, ImageProcessorMode.Manual);
            SelectProcessingType(IDImageProcessing.AlgorithmName);
        }

        public string ErrorText { get { return string.Empty; } }
        public string ApplyAfterRestartText { get { return string.Empty; } }

        #endregion
    }
}
