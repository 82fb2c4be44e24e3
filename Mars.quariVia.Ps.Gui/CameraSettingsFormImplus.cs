/*
 * A tool window that mirrors one camera's settings in a zoom trackbar and combo boxes, and sends
 * the user's changes back through the camera's SetParam. SetCamera hooks the camera's change and
 * dispose events, fills the lists from its ParametersData, then selects the current values. Events
 * raised by the camera are moved to the UI thread with BeginInvoke when needed. isAcceptUserInput
 * is false while the form sets selections itself, so the change handlers don't send those values
 * back to the camera. Key presses are offered to the hot key manager before normal handling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Mars.quariVia.Ps.Camera;
using Mars.quariVia.Ps.Gui.Properties;
using Mars.quariVia.Core.UI.HotKeys;

namespace Mars.quariVia.Ps.Gui
{
    public partial class CameraSettingsFormImplus : Form, ICameraSettingsForm
	{
		/// <summary>
		/// Null when the parameterless constructor is used; ProcessCmdKey checks for that.
		/// </summary>
		private readonly IHotKeyManager hotKeyManager;
		
		public CameraSettingsFormImplus()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Chains to this() so the designer's controls exist before the owner is set.
        /// </summary>
        public CameraSettingsFormImplus(Form owner, IHotKeyManager hotKeyManager)
            : this()
        {
            this.hotKeyManager = hotKeyManager;
            Owner = owner;
		}

        /// <summary>
        /// The bound camera, or null when detached. The change handlers use it without a null check
        /// and rely on isAcceptUserInput being false whenever it is null.
        /// </summary>
        AbstractCamera camera;
        /// <summary>
        /// False while the form loads values or has no camera; only the end of LoadProperty sets it
        /// true.
        /// </summary>
        bool isAcceptUserInput;

        public void SetCamera(AbstractCamera camera)
        {
            // Unhooks the previous camera first so its events no longer reach this form. Passing
            // the same camera again unhooks it and then hooks it again.
            if (this.camera != null)
            {
                this.camera.ParametersData.PropertyChangedByCamera -=
                    ParametersData_PropertyChangedByCamera;
                this.camera.Disposed -= CameraDisposed;
            }

            this.camera = camera;
            // With a null camera this stays false, so the handlers ignore any input.
            isAcceptUserInput = false;

            if (this.camera != null)
            {
                camera.Disposed += CameraDisposed;
                camera.ParametersData.PropertyChangedByCamera +=
                    ParametersData_PropertyChangedByCamera;
                // InitializeValues must run before LoadProperty, because setting SelectedItem only
                // matches items already in the lists.
                InitializeValues();
                LoadProperty();
            }
        }
        
        /// <summary>
        /// Disposed may be raised on another thread. BeginInvoke re-enters this method on the UI
        /// thread, where the form detaches.
        /// </summary>
        void CameraDisposed(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.EventHandler(CameraDisposed), sender, e);
            }
            else
            {
                SetCamera(null);
            }
        }

        private void InitializeValues()
        {
            tbZoom.Maximum = camera.ParametersData.MaxZoom;
            
            // For example, MaxZoom 12 gives LargeChange 2 and TickFrequency 2. MaxZoom 4 gives 4/5
            // = 0, so LargeChange falls back to 1, and ticks go every 1 because the maximum is
            // below 10.
            var largeChange = camera.ParametersData.MaxZoom/5;
            tbZoom.LargeChange = (largeChange > 0) ? largeChange : 1;
    
            tbZoom.TickFrequency = (tbZoom.Maximum < 10) ? 1 : (tbZoom.Maximum/5);
            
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

            cbISO.Items.Clear();
            cbISO.Items.AddRange(camera.ParametersData.ISOSpeedList.Parameters.ToArray());

            cbFlashComp.Items.Clear();
            cbFlashComp.Items.AddRange(camera.ParametersData.FlashCompList.Parameters.ToArray());
        }

        private void ParametersData_PropertyChangedByCamera(object sender,
                                                            System.EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.EventHandler(ParametersData_PropertyChangedByCamera),
                            sender, e);
            }
            else
            {
                LoadProperty();
            }
        }
        
        /// <summary>
        /// At Resolution_Camera 0 or 1, Superfine is removed from the quality list, and a current
        /// Superfine setting is first switched to Fine on the camera. At other resolutions the list
        /// is refilled from the camera and the previous choice is restored.
        /// </summary>
        void RealizeSuperfine()
        {
            if ((camera.ParametersData.Resolution_Camera == 0)
                || (camera.ParametersData.Resolution_Camera == 1))
            {
                if (camera.ParametersData.ImageQuality_Gui == "Superfine")
                {
                    // This selection change reaches the handler while isAcceptUserInput is false
                    // (only LoadProperty calls this method), so the explicit SetParam is what
                    // sends Fine to the camera.
                    cbImageQuality.SelectedItem = "Fine";
                    camera.SetParam(ParametersData.ParametersId.ImageQuality_id,
                                    cbImageQuality.SelectedItem.ToString());
                }
    
                cbImageQuality.Items.Remove("Superfine");
            }
            else
            {
                // Read before Clear, which drops the selection.
                var imageQualiti = cbImageQuality.SelectedItem.ToString();
                cbImageQuality.Items.Clear();
                cbImageQuality.Items.AddRange(camera.ParametersData.ImageQualityList.Parameters.ToArray());
                cbImageQuality.SelectedItem = imageQualiti;
            }
        }

        private void LoadProperty()
        {
            isAcceptUserInput = false;
            
            tbZoom.Value = camera.ParametersData.Zoom_Gui;
            cbImageQuality.SelectedItem = camera.ParametersData.ImageQuality_Gui;
            cbWhiteBalance.SelectedItem = camera.ParametersData.WhiteBalance_Gui;
            cbFlashMode.SelectedItem = camera.ParametersData.FlashMode_Gui;
            cbFlashPower.SelectedItem = camera.ParametersData.FlashPower_Gui;
            cbISO.SelectedItem = camera.ParametersData.ISOSpeed_Gui;

    		// An exception from selecting the resolution is swallowed, so the remaining values
    		// still load.
    		try
			{
				cbResolution.SelectedItem = camera.ParametersData.Resolution_Gui;
			}
			catch
			{
			}
            
            // Runs after the resolution and quality are selected, because it reads the current
            // quality selection.
            RealizeSuperfine();
    
            UpdateZoomLabel();
    
            cbRedEyeCorr.SelectedItem = camera.ParametersData.RedEyeLamp_Gui;
    
            // Flash compensation stays usable only when the camera reports some manual exposure
            // support; otherwise the box is disabled and left empty.
            if (camera.ParametersData.ManualExpositionType ==
                ParametersData.ManualExpositionSupportLevel.None)
            {
                cbFlashComp.Enabled = false;
                cbFlashComp.SelectedItem = null;
            }
            else
            {
                cbFlashComp.Enabled = true;
                cbFlashComp.SelectedItem = camera.ParametersData.FlashComp_Gui;
            }
            
            isAcceptUserInput = true;
        }

        /// <summary>
        /// Each combo handler sends the selected item's text to the camera under its own parameter
        /// id, but only for user changes once loading has finished.
        /// </summary>
        private void cbResolution_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            { 
                camera.SetParam(ParametersData.ParametersId.Resolution_id,
                                cbResolution.SelectedItem.ToString());
            }
        }

        private void cbImageQuality_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.ImageQuality_id,
                                cbImageQuality.SelectedItem.ToString());
            }
        }

        private void cbWhiteBalance_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.WhiteBalance_id,
                                cbWhiteBalance.SelectedItem.ToString());
            }
        }

        private void cbFlashMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashMode_id,
                                cbFlashMode.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Zoom is sent only when the mouse or key is released, so a drag sends one final value.
        /// Scroll only refreshes the label.
        /// </summary>
        private void LoadZoom()
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.Zoom_id,
                                tbZoom.Value);
    
                UpdateZoomLabel();
            }
        }

        private void tbZoom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LoadZoom();
        }

        private void tbZoom_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            LoadZoom();
        }

        private void tbZoom_Scroll(object sender, System.EventArgs e)
        {
            UpdateZoomLabel();
        }

        private void UpdateZoomLabel()
        {
            lblZoom.Text = tbZoom.Value.ToString();
        }

        /// <summary>
        /// Enables or disables every editing control. On unlock with a camera bound, the values are
        /// reloaded from the camera.
        /// </summary>
        public void SetLocked(bool locked) 
		{
			var controls = new Control[]
		    {
                tbZoom,
		        cbFlashMode,
		        cbImageQuality,
		        cbResolution,
		        cbWhiteBalance,
		        cbRedEyeCorr,
		        cbFlashPower,
		        cbISO,
		        cbFlashComp
		    };

		    foreach (var c in controls)
		        c.Enabled = !locked;

		    if (!locked && camera != null)
		        LoadProperty();
		}

        /// <summary>
        /// One selection sets both the red-eye lamp parameter and the red-eye compensation
        /// parameter to the same text.
        /// </summary>
        private void cbRedEyeCorr_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.RedEyeLamp_id,
                                cbRedEyeCorr.SelectedItem.ToString());
                camera.SetParam(ParametersData.ParametersId.RedEyeComp_id,
                                cbRedEyeCorr.SelectedItem.ToString());
            }
        }

        private void cbFlashPower_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashPower_id,
                                cbFlashPower.SelectedItem.ToString());
            }
        }
	    
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            // Returning true marks the key as handled, so the form's normal key processing is
            // skipped.
            if (hotKeyManager != null && hotKeyManager.ProcessKey(keyData))
                return true;
            else
               return base.ProcessCmdKey(ref msg, keyData);
		}

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Detaching first unhooks the camera events, so a closed form receives no more
            // updates.
            SetCamera(null);
            base.OnFormClosed(e);
        }
		
        void cbFlashComp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.FlashComp_id,
                                cbFlashComp.SelectedItem.ToString());
            }
        }
		
		private void cbISO_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (isAcceptUserInput)
            {
                camera.SetParam(ParametersData.ParametersId.ISOSpeed_id,
                                cbISO.SelectedItem.ToString());
            }
		}
	}
}
