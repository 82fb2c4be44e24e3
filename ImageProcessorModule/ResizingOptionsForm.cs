using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageProcessorModule
{
    /// <summary>
    /// Dialog for the size of the processed image: whether it is resized, whether smaller images are enlarged, and to what size.
    /// </summary>
    public class ResizingOptionsForm : Form
    {
        private const int MinSize = 1;
        private const int MaxSize = 10000;

        private readonly CheckBox chkResizingEnabled;
        private readonly CheckBox chkEnlargeEnabled;
        private readonly NumericUpDown numWidth;
        private readonly NumericUpDown numHeight;

        public ResizingOptionsForm()
        {
            chkResizingEnabled = new CheckBox { Text = "Resize the result", Location = new Point(12, 12), AutoSize = true, TabIndex = 0 };
            chkResizingEnabled.CheckedChanged += ChkResizingEnabledCheckedChanged;
            chkEnlargeEnabled = new CheckBox { Text = "Enlarge smaller images", Location = new Point(30, 38), AutoSize = true, TabIndex = 1 };

            var lblWidth = new Label { Text = "Width:", Location = new Point(30, 68), AutoSize = true };
            numWidth = CreateSizeBox(new Point(100, 66), 2);
            var lblHeight = new Label { Text = "Height:", Location = new Point(30, 96), AutoSize = true };
            numHeight = CreateSizeBox(new Point(100, 94), 3);

            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 134), Size = new Size(80, 26), TabIndex = 4 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(180, 134), Size = new Size(80, 26), TabIndex = 5 };

            Controls.AddRange(new Control[] { chkResizingEnabled, chkEnlargeEnabled, lblWidth, numWidth, lblHeight, numHeight, btnOk, btnCancel });

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(272, 172);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Result size";

            UpdateEnabledControls();
        }

        public bool ResizingEnabled
        {
            get { return chkResizingEnabled.Checked; }
            set { chkResizingEnabled.Checked = value; }
        }

        public bool EnlargeEnabled
        {
            get { return chkEnlargeEnabled.Checked; }
            set { chkEnlargeEnabled.Checked = value; }
        }

        public Size ResultSize
        {
            get { return new Size((int)numWidth.Value, (int)numHeight.Value); }
            set
            {
                numWidth.Value = Math.Max(MinSize, Math.Min(MaxSize, value.Width));
                numHeight.Value = Math.Max(MinSize, Math.Min(MaxSize, value.Height));
            }
        }

        private static NumericUpDown CreateSizeBox(Point location, int tabIndex)
        {
            return new NumericUpDown
                       {
                           Minimum = MinSize,
                           Maximum = MaxSize,
                           Location = location,
                           Size = new Size(80, 20),
                           TabIndex = tabIndex
                       };
        }

        private void ChkResizingEnabledCheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledControls();
        }

        private void UpdateEnabledControls()
        {
            chkEnlargeEnabled.Enabled = numWidth.Enabled = numHeight.Enabled = chkResizingEnabled.Checked;
        }
    }
}
