/*
 * Lets the user pick the interface language from Languages.GetList and stores the chosen Id in the
 * settings; a changed choice is reported as needing a restart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Options;
using Mars.Common.Tools;

namespace Mars.quariVia.Core.Options {
    /// <summary>An language options page.</summary>
    public partial class LanguageOptionsPage : UserControl, IOptionPage {
        /// <summary>Initializes a new instance of the <see cref="LanguageOptionsPage" /> class.</summary>
        public LanguageOptionsPage() {
            InitializeComponent();
        }

        public string Caption { get { return lblCaption.Text; } }
        public Control Control { get { return this; } }
        /// <summary>
        /// Index 20 sorts this page after pages with lower indexes.
        /// </summary>
        public int Index { get { return 20; } }

        public void LoadFromSettings() {
            listLanguages.Items.Clear();
            listLanguages.Items.AddRange(Languages.GetList());
            listLanguages.SelectedItem = Languages.SelectedLanguage;
        }

        public void SaveToSettings() {
            var language = (Languages.Language)listLanguages.SelectedItem;
            Properties.Settings.Default.Language = language.Id;
        }

        public void Reset() { }

        public string ErrorText { get { return string.Empty; } }

        /// <summary>
        /// Compares the selected Id with the stored setting, so it must be read before
        /// SaveToSettings. OptionsForm does this, and so shows the notice only when the language
        /// changed.
        /// </summary>
        public string ApplyAfterRestartText {
            get {
                var language = (Languages.Language)listLanguages.SelectedItem;
                return language.Id == Properties.Settings.Default.Language ? string.Empty : Core.Properties.Resources.Options_LanguageSelected;
            }
        }
    }
}
