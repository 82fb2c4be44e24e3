using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageProcessorModule
{
    /// <summary>
    /// Settings of the rounded-corner frame effect: corner radius and background colour, applied to the processor as they change.
    /// </summary>
    public class RoundCornersForm : Form
    {
        private readonly ImageProcessor processor;
        private readonly EventHandler onChanged;
        private readonly uint savedRadius;
        private readonly Color savedBackground;

        private readonly TrackBar trackRadius;
        private readonly Label lblRadiusValue;
        private readonly Button btnBackground;

        public RoundCornersForm(ImageProcessor processor, EventHandler onChanged)
        {
            this.processor = processor;
            this.onChanged = onChanged;
            savedRadius = processor.RoundedCornerRad;
            savedBackground = processor.RoundedCornerBackground;

            var lblRadius = new Label { Text = "Corner radius:", Location = new Point(12, 22), AutoSize = true };
            trackRadius = new TrackBar { Maximum = 100, TickFrequency = 10, Location = new Point(110, 12), Size = new Size(180, 45), TabIndex = 0 };
            trackRadius.Value = (int)Math.Min(savedRadius, 100);
            trackRadius.ValueChanged += TrackRadiusValueChanged;
            lblRadiusValue = new Label { Text = trackRadius.Value.ToString(), Location = new Point(296, 22), AutoSize = true };

            var lblBackground = new Label { Text = "Background:", Location = new Point(12, 72), AutoSize = true };
            btnBackground = new Button { Location = new Point(110, 66), Size = new Size(80, 26), TabIndex = 1, BackColor = savedBackground };
            btnBackground.Click += BtnBackgroundClick;

            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 112), Size = new Size(80, 26), TabIndex = 2 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(242, 112), Size = new Size(80, 26), TabIndex = 3 };

            Controls.AddRange(new Control[] { lblRadius, trackRadius, lblRadiusValue, lblBackground, btnBackground, btnOk, btnCancel });

            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(334, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Rounded corners";
        }

        private void TrackRadiusValueChanged(object sender, EventArgs e)
        {
            lblRadiusValue.Text = trackRadius.Value.ToString();
            processor.RoundedCornerRad = (uint)trackRadius.Value;
            RaiseChanged();
        }

        private void BtnBackgroundClick(object sender, EventArgs e)
        {
            using (var dialog = new ColorDialog { Color = processor.RoundedCornerBackground })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    processor.RoundedCornerBackground = dialog.Color;
                    btnBackground.BackColor = dialog.Color;
                    RaiseChanged();
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                processor.RoundedCornerRad = savedRadius;
                processor.RoundedCornerBackground = savedBackground;
                RaiseChanged();
            }

            base.OnFormClosed(e);
        }

        private void RaiseChanged()
        {
            if (onChanged != null)
            {
                onChanged(this, EventArgs.Empty);
            }
        }
    }
}
