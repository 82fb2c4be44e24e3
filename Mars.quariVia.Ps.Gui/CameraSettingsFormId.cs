/*
 * Shows one camera's zoom, resolution, image quality, white balance, flash mode, red-eye and flash
 * power settings and sends user changes to that camera through SetParam. SetCamera hooks the
 * camera's Disposed and PropertyChangedByCamera events, fills the combo boxes from the camera's
 * parameter lists, and then loads the current values. Events from the camera are re-posted to the
 * UI thread and reload every control. The isAcceptUserInput flag is off while values are loaded
 * from code, so those changes are not sent back to the camera.
 */
using System;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.quariVia.Core.UI.HotKeys;
using Mars.quariVia.Ps.Camera;

namespace Mars.quariVia.Ps.Gui
{
    public partial class CameraSettingsFormId : Form, ICameraSettingsForm
    {
        #region Constructors

        /// <summary>
        /// With this constructor hotKeyManager stays null, so ProcessCmdKey always falls through to
        /// the base handling.
        /// </summary>
        public CameraSettingsFormId()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Owner makes this an owned window of the given form, so it stays above that form
        /// and closes with it.
        /// </summary>
        public CameraSettingsFormId(Form owner, IHotKeyManager hotKeyManager)
            : this()
        {
            this.hotKeyManager = hotKeyManager;
            Owner = owner;
        }

        #endregion

        #region Methods

        #region Public
        /// <summary>
        /// Handlers are removed from the old camera first, so a replaced camera can no longer
        /// update this form. Passing null only detaches: the controls keep their last items and
        /// values. InitializeValues must run before LoadProperty, because the zoom value must fit
        /// the new maximum and each selection needs its item to be in the list.
        /// </summary>
        public void SetCamera(AbstractCamera camera)
        {
            if (this.camera != null)
            {
                this.camera.ParametersData.PropertyChangedByCamera -= ParametersData_PropertyChangedByCamera;
                this.camera.Disposed -= CameraDisposed;
            }
            this.camera = camera;
            if (this.camera != null)
            {
                this.camera.Disposed += CameraDisposed;
                this.camera.ParametersData.PropertyChangedByCamera += ParametersData_PropertyChangedByCamera;

                InitializeValues();

                LoadProperty();
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Disposed may be raised on another thread. BeginInvoke re-posts the call to the UI thread
        /// without waiting, and SetCamera(null) then unhooks both handlers.
        /// </summary>
        private void CameraDisposed(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(CameraDisposed), new object[] { sender, e});
                return;
            }

            SetCamera(null);
        }

        /// <summary>
        /// Worked example: MaxZoom 12 gives LargeChange 12/5 = 2 and TickFrequency 2. MaxZoom 4
        /// gives 4/5 = 0, so LargeChange falls back to 1, and TickFrequency is 1 because 4 is below
        /// 10.
        /// </summary>
        private void InitializeValues()
        {
            tbZoom.Maximum = camera.ParametersData.MaxZoom;
            int hugeChange = camera.ParametersData.MaxZoom/5;
            tbZoom.LargeChange = hugeChange > 0 ? hugeChange : 1;
            tbZoom.TickFrequency = tbZoom.Maximum < 10 ? 1 : tbZoom.Maximum/5;

            // Each list is cleared before refilling, so calling SetCamera again does not add
            // duplicate entries.
            cbResolution.Items.Clear();
            cbResolution.Items.AddRange(camera.ParametersData.ResolutionList.Parameters.ToArray());
            cbImageQuality.Items.Clear();
            cbImageQuality.Items.AddRange(camera.ParametersData.ImageQualityList.Parameters.ToArray());
            cbWhiteBalance.Items.Clear();
            cbWhiteBalance.Items.AddRange(camera.ParametersData.WhiteBalanceList.Parameters.ToArray());
            cbFlashMode.Items.Clear();
            cbFlashMode.Items.AddRange(camera.ParametersData.FlashModeList.Parameters.ToArray());
            cbRedEyeCorr.Items.Clear();
            cbRedEyeCorr.Items.AddRange(camera.ParametersData.RedEyeLampList.Parameters.ToArray());
            cbFlashPower.Items.Clear();
            cbFlashPower.Items.AddRange(camera.ParametersData.FlashPowerList.Parameters.ToArray());
        }

        private void ParametersData_PropertyChangedByCamera(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(ParametersData_PropertyChangedByCamera), new object[]{sender, e});
                return;
            }

            LoadProperty();
        }

        /// <summary>
        /// When Resolution_Camera is 0 or 1, "Superfine" is taken out of the quality list. If it
        /// was selected, "Fine" is chosen and sent explicitly, because this runs inside
        /// LoadProperty while isAcceptUserInput is false, so the SelectedIndexChanged handler would
        /// not send it. For any other resolution the full list is restored.
        /// </summary>
        private void RealizeSuperfine()
        {
            if(camera.ParametersData.Resolution_Camera == 0 || camera.ParametersData.Resolution_Camera == 1)
            {
                if(camera.ParametersData.ImageQuality_Gui == "Superfine")
                {
                    cbImageQuality.SelectedItem = "Fine";
                    camera.SetParam(ParametersData.ParametersId.ImageQuality_id, cbImageQuality.SelectedItem.ToString());
                }
                cbImageQuality.Items.Remove("Superfine");
            }
            else
            {
                // The current choice is saved first because Clear drops the selection. It is then
                // reselected from the refilled list.
                string imageQualityOld = cbImageQuality.SelectedItem.ToString();
                cbImageQuality.Items.Clear();
                cbImageQuality.Items.AddRange(camera.ParametersData.ImageQualityList.Parameters.ToArray());
                cbImageQuality.SelectedItem = imageQualityOld;
            }
        }

        /// <summary>
        /// Setting SelectedItem from code raises SelectedIndexChanged. With the flag off, the
        /// handlers ignore those events and do not echo each value back to the camera.
        /// </summary>
        private void LoadProperty()
        {
            isAcceptUserInput = false;
            tbZoom.Value = camera.ParametersData.Zoom_Gui;
            cbImageQuality.SelectedItem = camera.ParametersData.ImageQuality_Gui;
            cbWhiteBalance.SelectedItem = camera.ParametersData.WhiteBalance_Gui;
            cbFlashMode.SelectedItem = camera.ParametersData.FlashMode_Gui;
            cbFlashPower.SelectedItem = camera.ParametersData.FlashPower_Gui;
            try
            {
                // Any exception here is swallowed, so the remaining values still load and the flag
                // is still set back to true at the end.
                cbResolution.SelectedItem = camera.ParametersData.Resolution_Gui;
            }
            catch
            {
            } // Ignore unsupported resolutions
            // This runs after both resolution and quality are set, because it reads the resolution
            // and may replace the selected quality.
            RealizeSuperfine();

            // Setting tbZoom.Value from code does not raise Scroll, so the label is refreshed
            // here.
            UpdateZoomLabel();
            cbRedEyeCorr.SelectedItem = camera.ParametersData.RedEyeLamp_Gui;
            isAcceptUserInput = true;
        }

        /// <summary>
        /// All the combo-box handlers follow the same pattern: the selected item's text is sent
        /// only when the user made the change.
        /// </summary>
        private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.Resolution_id, cbResolution.SelectedItem.ToString());
            }
        }

        private void cbImageQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.ImageQuality_id, cbImageQuality.SelectedItem.ToString());
            }
        }

        private void cbWhiteBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.WhiteBalance_id, cbWhiteBalance.SelectedItem.ToString());
            }
        }

        private void cbFlashMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashMode_id, cbFlashMode.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Zoom is sent only when the mouse or key is released, not on every Scroll step. Scroll
        /// only updates the label, so a drag sends a single final value.
        /// </summary>
        private void LoadZoom()
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.Zoom_id, tbZoom.Value);
                UpdateZoomLabel();
            }
        }

        private void tbZoom_MouseUp(object sender, MouseEventArgs e)
        {
            LoadZoom();
        }

        private void tbZoom_KeyUp(object sender, KeyEventArgs e)
        {
            LoadZoom();
        }

        private void tbZoom_Scroll(object sender, EventArgs e)
        {
            UpdateZoomLabel();
        }

        private void UpdateZoomLabel()
        {
            lblZoom.Text = tbZoom.Value.ToString();
        }

        /// <summary>
        /// This enables or disables the seven value controls; the labels are left as they are. It
        /// does not change isAcceptUserInput.
        /// </summary>
        public void SetLocked(bool locked)
        {
            Control[] allControl = {
                                       tbZoom, cbFlashMode, cbImageQuality, cbResolution, cbWhiteBalance, cbRedEyeCorr, cbFlashPower
                                   };

            foreach(Control control in allControl)
            {
                control.Enabled = !locked;
            }
        }

        /// <summary>
        /// One selection is sent under two ids, RedEyeLamp_id and RedEyeComp_id, with the same
        /// text.
        /// </summary>
        private void cbRedEyeCorr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.RedEyeLamp_id, cbRedEyeCorr.SelectedItem.ToString());
                camera.SetParam(ParametersData.ParametersId.RedEyeComp_id, cbRedEyeCorr.SelectedItem.ToString());
            }
        }

        private void cbFlashPower_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashPower_id, cbFlashPower.SelectedItem.ToString());
            }
        }
        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// The hot-key manager gets the key first. Returning true stops the form and its focused
        /// control from handling that key as well.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (hotKeyManager != null && hotKeyManager.ProcessKey(keyData))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Private Members

        private readonly IHotKeyManager hotKeyManager;
        /// <summary>
        /// This is null until SetCamera is called and again after the camera is disposed.
        /// </summary>
        private AbstractCamera camera;
        /// <summary>
        /// This starts out false, so no handler sends anything until the first LoadProperty has
        /// finished.
        /// </summary>
        private bool isAcceptUserInput;
        #endregion

        #region ICameraSettingsForm Members

        /// <summary>
        /// The interface members are implemented explicitly and just forward to the matching Form
        /// members.
        /// </summary>
        event FormClosedEventHandler ICameraSettingsForm.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }

        System.Drawing.Point ICameraSettingsForm.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        bool ICameraSettingsForm.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        void ICameraSettingsForm.Show()
        {
            Show();
        }

        void ICameraSettingsForm.Close()
        {
            Close();
        }

        #endregion
    }
}
