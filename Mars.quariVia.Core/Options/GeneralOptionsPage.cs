/*
 * Binds general settings to the controls of a page in the options dialog. LoadFromSettings copies
 * stored values into the check boxes and the update-period combo, and SaveToSettings copies them
 * back without writing to disk. Most values live in the Core settings, while the update period
 * lives in the Mars.Common settings. The page never reports an error or a restart notice, so it
 * never blocks saving.
 */
using System;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Options;
using Mars.Common.Updates;

namespace Mars.quariVia.Core.Options {
    /// <summary>A general options page.</summary>
    public partial class GeneralOptionsPage : UserControl, IOptionPage {
        /// <summary>Initializes a new instance of the <see cref="GeneralOptionsPage" /> class.</summary>
        public GeneralOptionsPage() {
            InitializeComponent();
        }

        public string Caption { get { return lblCaption.Text; } }
        public Control Control { get { return this; } }
        /// <summary>
        /// Index 0 places this page before pages with higher indexes when the options service sorts
        /// them.
        /// </summary>
        public int Index { get { return 0; } }

        public void LoadFromSettings() {
            cbHideToTray.Checked = Properties.Settings.Default.HideToTray;
            cbCloseOnCapture.Checked = Properties.Settings.Default.CloseOnCapture;

            cbShowProfileButton.Checked = Core.Properties.Settings.Default.ShowProfileButton;
            cbShowCloseButton.Checked = Core.Properties.Settings.Default.ShowCloseButton;
            cbTouchscreenInterface.Checked = Core.Properties.Settings.Default.TouchscreenInterface;
            cbShowCaptureToTwainButton.Checked = Core.Properties.Settings.Default.ShowCaptureToTwainButton;
            cbShowCaptureToFileButton.Checked = Core.Properties.Settings.Default.ShowCaptureToFileButton;
            cbShowCaptureToClipboardButton.Checked = Core.Properties.Settings.Default.ShowCaptureToClipboardButton;
            cbShowUpdateAeAfButton.Checked = Core.Properties.Settings.Default.ShowUpdateAeAfButton;
            cbShowCameraSettingsButton.Checked = Core.Properties.Settings.Default.ShowCameraSettingsButton;

            // The combo is filled with the items of the UpdatePeriod enumeration, built with the
            // Core resource manager; Description is shown and EnumParameter is the value.
            cbUpdatesPeriod.DataSource = EnumList<UpdatePeriod>.GetEnumItemList(Core.Properties.Resources.ResourceManager);
            cbUpdatesPeriod.DisplayMember = "Description";
            cbUpdatesPeriod.ValueMember = "EnumParameter";
            // Looks for the item whose EnumParameter equals the stored period. If no item matches,
            // or no item is an EnumItem, -1 remains and the selection is left as the binding set
            // it.
            int index = -1;
            for (int i = 0; i < cbUpdatesPeriod.Items.Count; i++) {
                EnumItem<UpdatePeriod> item = cbUpdatesPeriod.Items[i] as EnumItem<UpdatePeriod>;
                if (null == item || item.EnumParameter != Mars.Common.Properties.Settings.Default.UpdatePeriod)
                    continue;

                index = i;
                break;
            }

            if (index > -1) cbUpdatesPeriod.SelectedIndex = index;
        }

        public void SaveToSettings() {
            Properties.Settings.Default.HideToTray = cbHideToTray.Checked;
            Properties.Settings.Default.CloseOnCapture = cbCloseOnCapture.Checked;

            Core.Properties.Settings.Default.ShowProfileButton = cbShowProfileButton.Checked;
            Core.Properties.Settings.Default.ShowCloseButton = cbShowCloseButton.Checked;
            Core.Properties.Settings.Default.TouchscreenInterface = cbTouchscreenInterface.Checked;
            Core.Properties.Settings.Default.ShowCaptureToTwainButton = cbShowCaptureToTwainButton.Checked;
            Core.Properties.Settings.Default.ShowCaptureToFileButton = cbShowCaptureToFileButton.Checked;
            Core.Properties.Settings.Default.ShowCaptureToClipboardButton = cbShowCaptureToClipboardButton.Checked;
            Core.Properties.Settings.Default.ShowUpdateAeAfButton = cbShowUpdateAeAfButton.Checked;
            Core.Properties.Settings.Default.ShowCameraSettingsButton = cbShowCameraSettingsButton.Checked;

            // With no selection, or a selected entry that is not an EnumItem, the stored update
            // period keeps its old value; the check box settings above have already been written.
            if (cbUpdatesPeriod.SelectedIndex < 0) return;
            EnumItem<UpdatePeriod> item = cbUpdatesPeriod.Items[cbUpdatesPeriod.SelectedIndex] as EnumItem<UpdatePeriod>;
            if (null == item) return;
            Mars.Common.Properties.Settings.Default.UpdatePeriod = item.EnumParameter;
        }

        /// <summary>
        /// Only these two check boxes go back to checked; the button check boxes and the update
        /// period keep what the user set.
        /// </summary>
        public void Reset() {
            cbHideToTray.Checked = true;
            cbCloseOnCapture.Checked = true;
        }

        public string ErrorText { get { return string.Empty; } }
        public string ApplyAfterRestartText { get { return string.Empty; } }
    }
}
