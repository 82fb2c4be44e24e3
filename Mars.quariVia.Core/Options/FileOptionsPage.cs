/*
 * Options page that edits the file-saving values of Settings.Default through a three-column table
 * built in code. LoadFromSettings copies the settings into the controls, SaveToSettings writes
 * them back, and Reset fills in fixed defaults without saving; ErrorText checks the folder and
 * prefix text. Three check boxes switch their number fields on and off through UpdateEnabled,
 * which loading also runs once. An empty image folder setting is shown as My Pictures, and keeping
 * the My Pictures path stores an empty string again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mars.Common.Options;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Options {
    /// <summary>An options page of the saved image files: folder, name, format and compression.</summary>
    public class FileOptionsPage : UserControl, IOptionPage {
        private readonly TableLayoutPanel table;
        private readonly TextBox txtImageFolder;
        private readonly TextBox txtImagePrefix;
        private readonly CheckBox cbUseImageCounter;
        private readonly NumericUpDown numImageCounter;
        private readonly CheckBox cbSeparateYear;
        private readonly CheckBox cbSeparateMonth;
        private readonly CheckBox cbSeparateDay;
        private readonly CheckBox cbFlattenDate;
        private readonly CheckBox cbOverwriteExistingImage;
        private readonly CheckBox cbAskBeforeSave;
        private readonly ComboBox cbImageFormat;
        private readonly NumericUpDown numImageCompression;
        private readonly CheckBox cbLimitImageSize;
        private readonly NumericUpDown numImageSizeLimit;
        private readonly NumericUpDown numMaxImageCompression;
        private readonly CheckBox cbSetImageResolution;
        private readonly NumericUpDown numImageResolution;

        /// <summary>Initializes a new instance of the <see cref="FileOptionsPage" /> class.</summary>
        public FileOptionsPage() {
            Size = new System.Drawing.Size(400, 300);
            AutoScroll = true;
            // Column 0 holds labels or check boxes, column 1 takes the spare width, and column 2
            // is sized to its content; the table is docked to the top and grows with its rows, and
            // the page's AutoScroll adds a scroll bar when it outgrows the page.
            table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Controls.Add(table);

            txtImageFolder = new TextBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            var btnBrowse = new Button { Text = "...", Width = 30, Anchor = AnchorStyles.Left };
            btnBrowse.Click += BrowseClick;
            AddRow(new Label { Text = "Image folder:" }, txtImageFolder);
            // AddRow spans the folder box over two columns; narrowing it to one frees column 2 of
            // the row just added, which is RowCount - 1, for the browse button.
            table.SetColumnSpan(txtImageFolder, 1);
            table.Controls.Add(btnBrowse, 2, table.RowCount - 1);

            txtImagePrefix = new TextBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            AddRow(new Label { Text = "File name prefix:" }, txtImagePrefix);

            cbUseImageCounter = new CheckBox { Text = "Add a counter, next:" };
            // int.MaxValue as Maximum lets any large stored counter show unchanged; the default
            // Minimum of 0 still turns a negative value into 0.
            numImageCounter = new NumericUpDown { Maximum = int.MaxValue };
            cbUseImageCounter.CheckedChanged += UpdateEnabled;
            AddRow(cbUseImageCounter, numImageCounter);

            cbSeparateYear = new CheckBox { Text = "Year", AutoSize = true };
            cbSeparateMonth = new CheckBox { Text = "Month", AutoSize = true };
            cbSeparateDay = new CheckBox { Text = "Day", AutoSize = true };
            // The three date check boxes share one flow panel so they fit in the right-hand cell
            // of a single row.
            var dateFolders = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
            dateFolders.Controls.AddRange(new Control[] { cbSeparateYear, cbSeparateMonth, cbSeparateDay });
            AddRow(new Label { Text = "Date subfolders:" }, dateFolders);

            cbFlattenDate = new CheckBox { Text = "Put the date in one subfolder (yy-mm-dd)" };
            AddRow(cbFlattenDate, null);
            cbOverwriteExistingImage = new CheckBox { Text = "Overwrite an existing file of the same name" };
            AddRow(cbOverwriteExistingImage, null);
            cbAskBeforeSave = new CheckBox { Text = "Ask for the file name before saving" };
            AddRow(cbAskBeforeSave, null);

            cbImageFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // The items are extension strings, so selecting and saving work with values such as
            // the ".jpg" that Reset picks.
            cbImageFormat.Items.AddRange(ImageFormatConverter.DestExtensions);
            AddRow(new Label { Text = "Image format:" }, cbImageFormat);

            // The default range of 0 to 100 fits a percentage.
            numImageCompression = new NumericUpDown();
            AddRow(new Label { Text = "Compression, %:" }, numImageCompression);

            cbLimitImageSize = new CheckBox { Text = "Limit the file size, KB:" };
            numImageSizeLimit = new NumericUpDown { Minimum = 1, Maximum = 100000 };
            cbLimitImageSize.CheckedChanged += UpdateEnabled;
            AddRow(cbLimitImageSize, numImageSizeLimit);

            numMaxImageCompression = new NumericUpDown();
            // The left margin of 20 indents this row under the size-limit check box, which also
            // enables it.
            AddRow(new Label { Text = "Maximum compression, %:", Margin = new Padding(20, 3, 3, 3) }, numMaxImageCompression);

            cbSetImageResolution = new CheckBox { Text = "Set the resolution, DPI:" };
            numImageResolution = new NumericUpDown { Minimum = 1, Maximum = 10000 };
            cbSetImageResolution.CheckedChanged += UpdateEnabled;
            AddRow(cbSetImageResolution, numImageResolution);
        }

        #region Layout

        /// <summary>
        /// Appends one auto-sized row: left in column 0 and right spanning columns 1 and 2, or left
        /// spanning all three when right is null. RowCount++ yields the old count, so the first
        /// call fills row 0.
        /// </summary>
        private void AddRow(Control left, Control right) {
            int row = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            left.Anchor = AnchorStyles.Left;
            left.AutoSize = true;
            table.Controls.Add(left, 0, row);
            if (right == null) {
                table.SetColumnSpan(left, 3);
            } else {
                table.Controls.Add(right, 1, row);
                table.SetColumnSpan(right, 2);
            }
        }

        /// <summary>
        /// Clamps before assigning because NumericUpDown.Value throws ArgumentOutOfRangeException
        /// outside Minimum to Maximum; for example 0 into numImageSizeLimit becomes 1, and 200000
        /// becomes 100000.
        /// </summary>
        private static void SetValue(NumericUpDown control, int value) {
            control.Value = Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        }

        /// <summary>
        /// Read anew on each use, so the comparison in SaveToSettings uses the same path that
        /// LoadFromSettings and Reset show.
        /// </summary>
        private static string MyPictures {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures); }
        }

        /// <summary>
        /// Shared CheckedChanged handler for the three check boxes; it recomputes every dependent
        /// field, so the sender does not matter. The maximum compression field follows the
        /// size-limit check box too.
        /// </summary>
        private void UpdateEnabled(object sender, EventArgs e) {
            numImageCounter.Enabled = cbUseImageCounter.Checked;
            numImageSizeLimit.Enabled = cbLimitImageSize.Checked;
            numMaxImageCompression.Enabled = cbLimitImageSize.Checked;
            numImageResolution.Enabled = cbSetImageResolution.Checked;
        }

        private void BrowseClick(object sender, EventArgs e) {
            using (var dialog = new FolderBrowserDialog()) {
                // Starting from the current text opens the dialog at that folder; cancelling
                // leaves the text unchanged.
                dialog.SelectedPath = txtImageFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtImageFolder.Text = dialog.SelectedPath;
            }
        }

        #endregion

        #region IOptionPage

        public string Caption { get { return "Files"; } }
        public Control Control { get { return this; } }
        public int Index { get { return 5; } }

        public void LoadFromSettings() {
            var settings = Properties.Settings.Default;
            // An empty folder means My Pictures; it is shown as such.
            txtImageFolder.Text = string.IsNullOrEmpty(settings.ImageFolder) ? MyPictures : settings.ImageFolder;
            txtImagePrefix.Text = settings.ImagePrefix;
            cbUseImageCounter.Checked = settings.UseImageCounter;
            SetValue(numImageCounter, settings.ImageCounter);
            cbSeparateYear.Checked = settings.SeparateYear;
            cbSeparateMonth.Checked = settings.SeparateMonth;
            cbSeparateDay.Checked = settings.SeparateDay;
            cbFlattenDate.Checked = settings.FlattenDate;
            cbOverwriteExistingImage.Checked = settings.OverwriteExistingImage;
            cbAskBeforeSave.Checked = settings.AskBeforeSave;
            // The shown format is the extension that DestinationFormatProvider resolves, not the
            // raw settings.ImageFormat string.
            cbImageFormat.SelectedItem = new DestinationFormatProvider().Get().Extension;
            SetValue(numImageCompression, settings.ImageCompression);
            cbLimitImageSize.Checked = settings.LimitImageSize;
            SetValue(numImageSizeLimit, settings.ImageSizeLimit);
            SetValue(numMaxImageCompression, settings.MaxImageCompression);
            cbSetImageResolution.Checked = settings.SetImageResolution;
            SetValue(numImageResolution, settings.ImageResolution);
            // Assigning Checked raises CheckedChanged only when the value changes, so this call
            // sets the enabled state even when every check box already matched.
            UpdateEnabled(this, EventArgs.Empty);
        }

        public void SaveToSettings() {
            var settings = Properties.Settings.Default;
            // Reverses the substitution made on load: a folder equal to My Pictures is stored as
            // an empty string, and any other text is stored as typed.
            settings.ImageFolder = txtImageFolder.Text == MyPictures ? string.Empty : txtImageFolder.Text;
            settings.ImagePrefix = txtImagePrefix.Text;
            settings.UseImageCounter = cbUseImageCounter.Checked;
            settings.ImageCounter = (int)numImageCounter.Value;
            settings.SeparateYear = cbSeparateYear.Checked;
            settings.SeparateMonth = cbSeparateMonth.Checked;
            settings.SeparateDay = cbSeparateDay.Checked;
            settings.FlattenDate = cbFlattenDate.Checked;
            settings.OverwriteExistingImage = cbOverwriteExistingImage.Checked;
            settings.AskBeforeSave = cbAskBeforeSave.Checked;
            settings.ImageFormat = (string)cbImageFormat.SelectedItem;
            settings.ImageCompression = (int)numImageCompression.Value;
            settings.LimitImageSize = cbLimitImageSize.Checked;
            settings.ImageSizeLimit = (int)numImageSizeLimit.Value;
            settings.MaxImageCompression = (int)numMaxImageCompression.Value;
            settings.SetImageResolution = cbSetImageResolution.Checked;
            settings.ImageResolution = (int)numImageResolution.Value;
        }

        /// <summary>
        /// Only the controls change; nothing reaches Settings.Default until SaveToSettings runs.
        /// </summary>
        public void Reset() {
            txtImageFolder.Text = MyPictures;
            txtImagePrefix.Text = "Image";
            cbUseImageCounter.Checked = true;
            SetValue(numImageCounter, 1);
            cbSeparateYear.Checked = false;
            cbSeparateMonth.Checked = false;
            cbSeparateDay.Checked = false;
            cbFlattenDate.Checked = false;
            cbOverwriteExistingImage.Checked = false;
            cbAskBeforeSave.Checked = false;
            cbImageFormat.SelectedItem = ".jpg";
            SetValue(numImageCompression, 10);
            cbLimitImageSize.Checked = false;
            SetValue(numImageSizeLimit, 500);
            SetValue(numMaxImageCompression, 50);
            cbSetImageResolution.Checked = false;
            SetValue(numImageResolution, 300);
        }

        /// <summary>
        /// Empty when both texts pass; otherwise one message per failing field, joined by new
        /// lines. Only the characters are checked, not whether the folder exists.
        /// </summary>
        public string ErrorText {
            get {
                var errors = new List<string>();
                if (txtImageFolder.Text.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                    errors.Add("The image folder contains characters that are not allowed in a path.");
                if (txtImagePrefix.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    errors.Add("The file name prefix contains characters that are not allowed in a file name.");
                return string.Join(Environment.NewLine, errors);
            }
        }

        /// <summary>
        /// Changes on this page need no restart.
        /// </summary>
        public string ApplyAfterRestartText { get { return string.Empty; } }

        #endregion
    }
}
