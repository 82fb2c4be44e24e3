/*
 * Hosts a set of option pages as tabs of a dialog and drives them: pages load their values when
 * the form loads, reset after a confirmed request, and on OK are checked, saved and persisted. The
 * dialog closes with OK only when no page reports an error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Options;
using Mars.Common.Properties;

// ReSharper disable RedundantTypeArgumentsOfMethod

namespace Mars.quariVia.Core.Options {
    /// <summary>A options form.</summary>
    public partial class OptionsForm : Form {
        private readonly List<IOptionPage> pages = new List<IOptionPage>();

        /// <summary>Initializes a new instance of the <see cref="OptionsForm" /> class.</summary>
        public OptionsForm() {
            // With this constructor alone the pages list stays empty, so loading, resetting and
            // saving do nothing.
            InitializeComponent();
        }

        /// <summary>Initializes a new instance of the <see cref="OptionsForm" /> class.</summary>
        public OptionsForm(IEnumerable<IOptionPage> pages) : this() {
            // The designer tabs are removed, and one tab per supplied page is built in the given
            // order, with each page control filling its tab.
            this.pages.AddRange(pages);

            tabControl.TabPages.Clear();
            foreach (var page in this.pages) {
                var tp = new TabPage(page.Caption) { Padding = Padding.Empty, UseVisualStyleBackColor = true };
                page.Control.Dock = DockStyle.Fill;
                page.Control.Margin = Padding.Empty;
                tp.Controls.Add(page.Control);
                tabControl.TabPages.Add(tp);
            }
        }

        private void FormLoad(object sender, EventArgs e) {
            pages.ForEach(x => x.LoadFromSettings());
        }

        private void btnReset_Click(object sender, EventArgs e) {
            if (MessageBox.Show(this, Core.Properties.Resources.Options_ResetDefault, AppInfo.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;

            pages.ForEach(x => x.Reset());
        }

        private void btnOK_Click(object sender, EventArgs e) {
            // Both texts are gathered before Save, so pages that compare control state with stored
            // settings, such as the language page, still see the old values.
            var errorList = pages.Select(x => x.ErrorText).Where(t => !string.IsNullOrEmpty(t)).ToList();
            var applyAfterRestartText = pages.Select(x => x.ApplyAfterRestartText).Where(t => !string.IsNullOrEmpty(t)).ToList();

            if (errorList.Count > 0) {
                MessageBox.Show(this, JoinStrings(errorList), AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } else {
                Save();
                if (applyAfterRestartText.Count > 0)
                    MessageBox.Show(this, JoinStrings(applyAfterRestartText), AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // btnOK has DialogResult None, so only this assignment closes the dialog with OK;
                // when there are errors it stays open.
                DialogResult = DialogResult.OK;
            }
        }

        private static string JoinStrings(IEnumerable<string> strings) {
            return string.Join(Environment.NewLine, strings);
        }

        private void Save() {
            pages.ForEach(x => x.SaveToSettings());

            // Persists both settings stores, because the pages write to the Core settings as well
            // as the Mars.Common settings.
            Core.Properties.Settings.Default.Save();
            Mars.Common.Properties.Settings.Default.Save();
        }

        internal void UpdateErrors() {
            var isValid = pages.Select(x => x.ErrorText).All(string.IsNullOrEmpty);
            btnOK.Enabled = isValid;
        }
    }
}
