/*
 * Shows a camera's shooting parameters in combo boxes and a zoom track bar, and sends the user's
 * changes back through camera.SetParam. SetCamera drops the old camera's event handlers,
 * subscribes to the new camera's Disposed and PropertyChangedByCamera events, fills every list
 * from ParametersData (InitializeValues) and then selects the current values (LoadProperty). The
 * isAcceptUserInput flag is shared by all handlers: it is false while the form sets values itself,
 * so the SelectedIndexChanged handlers do not send those values back to the camera. Camera events
 * reach the form through SyncInvoke, and closing the form detaches the camera.
 */
using System;
using System.Windows.Forms;

using Mars.Common.Tools;

using Mars.quariVia.Core.UI.HotKeys;
using Mars.quariVia.Ps.Camera;

namespace Mars.quariVia.Ps.Gui
{
  public partial class CameraSettingsForm : Form, ICameraSettingsForm
  {
    /// <summary>
    /// Stays null when the parameterless constructor is used, which is why ProcessCmdKey checks it.
    /// </summary>
    private readonly IHotKeyManager hotKeyManager;
    private AbstractCamera camera;
    /// <summary>
    /// Gate for every change handler: only when true does a selection or zoom change become a
    /// SetParam call.
    /// </summary>
    private bool isAcceptUserInput;


    /// <summary>
    /// Used on its own, this leaves hotKeyManager null and Owner unset.
    /// </summary>
    public CameraSettingsForm()
    {
      InitializeComponent();
    }

    public CameraSettingsForm(Form owner, IHotKeyManager hotKeyManager) :
      this()
    {
      this.hotKeyManager = hotKeyManager;
      Owner = owner;
    }

    public void SetCamera(AbstractCamera camera)
    {
      // Handlers are removed from the previous camera first, so its events can no longer reload
      // this form or clear it on disposal.
      if (this.camera != null)
      {
        this.camera.ParametersData.PropertyChangedByCamera -=
          ParametersData_PropertyChangedByCamera;
        this.camera.Disposed -= CameraDisposed;
      }

      this.camera = camera;
      // Stays false when camera is null, so the change handlers never call SetParam without a
      // camera.
      isAcceptUserInput = false;

      if (this.camera != null)
      {
        // InitializeValues must run before LoadProperty, because SelectedItem can only pick a
        // value that is already in a box's Items.
        this.camera.Disposed += CameraDisposed;
        this.camera.ParametersData.PropertyChangedByCamera +=
          ParametersData_PropertyChangedByCamera;

        InitializeValues();
        LoadProperty();
      }
    }

    /// <summary>
    /// Clears the camera through SyncInvoke rather than directly from the Disposed event's caller.
    /// </summary>
    private void CameraDisposed(object sender, EventArgs e)
    {
      this.SyncInvoke(() => SetCamera(null));
    }

    private void InitializeValues()
    {
      tbZoom.Maximum = camera.ParametersData.MaxZoom;

      // Example: MaxZoom 12 gives tickFreq 2, so LargeChange 2 and TickFrequency 12/5 = 2; MaxZoom
      // 4 gives tickFreq 0, so LargeChange falls back to 1 and, as Maximum is below 10,
      // TickFrequency is 1.
      int tickFreq = camera.ParametersData.MaxZoom / 5;

      tbZoom.LargeChange = tickFreq > 0 ? tickFreq : 1;
      tbZoom.TickFrequency =
        tbZoom.Maximum < 10 ? 1 : tbZoom.Maximum / 5;

      // Each box is cleared before refilling, so switching cameras replaces the designer's items
      // or the previous camera's items instead of adding to them.
      cbMetType.Items.Clear();
      cbMetType.Items.AddRange(
        camera.ParametersData.MeteringTypeList.Parameters.ToArray());

      cbResolution.Items.Clear();
      cbResolution.Items.AddRange(
        camera.ParametersData.ResolutionList.Parameters.ToArray());

      cbImageQuality.Items.Clear();
      cbImageQuality.Items.AddRange(
        camera.ParametersData.ImageQualityList.Parameters.ToArray());

      cbWhiteBalance.Items.Clear();
      cbWhiteBalance.Items.AddRange(
        camera.ParametersData.WhiteBalanceList.Parameters.ToArray());

      cbISO.Items.Clear();
      cbISO.Items.AddRange(
        camera.ParametersData.ISOSpeedList.Parameters.ToArray());

      cbFocusingZone.Items.Clear();
      cbFocusingZone.Items.AddRange(
        camera.ParametersData.FocusingZoneList.Parameters.ToArray());

      cbFlashMode.Items.Clear();
      cbFlashMode.Items.AddRange(
        camera.ParametersData.FlashModeList.Parameters.ToArray());

      cbTv.Items.Clear();
      cbTv.Items.AddRange(
        camera.ParametersData.TvList.Parameters.ToArray());

      cbAv.Items.Clear();
      cbAv.Items.AddRange(
        camera.ParametersData.AvList.Parameters.ToArray());

      cbExpComp.Items.Clear();
      cbExpComp.Items.AddRange(
        camera.ParametersData.ExpCompList.Parameters.ToArray());

      cbFlashComp.Items.Clear();
      cbFlashComp.Items.AddRange(
        camera.ParametersData.FlashCompList.Parameters.ToArray());

      cbRedEyeCorr.Items.Clear();
      cbRedEyeCorr.Items.AddRange(
        camera.ParametersData.RedEyeLampList.Parameters.ToArray());

      cbFlashPower.Items.Clear();
      cbFlashPower.Items.AddRange(
        camera.ParametersData.FlashPowerList.Parameters.ToArray());
    }

    /// <summary>
    /// A change made on the camera side reloads every control, not just the one parameter.
    /// </summary>
    private void ParametersData_PropertyChangedByCamera(object sender,
      EventArgs e)
    {
      this.SyncInvoke(LoadProperty);
    }

    /// <summary>
    /// In macro mode the full focusing-zone list is rebuilt and the old selection is picked again
    /// by its string value; in other modes only the "Super Macro" entry is removed.
    /// </summary>
    private void RealizeSuperMacro()
    {
      if (camera.ParametersData.ShootingMode_Gui ==
        ParametersData.ShootingMode.MACRO_MODE)
      {
        var item_selected = cbFocusingZone.SelectedItem.ToString();

        cbFocusingZone.Items.Clear();
        cbFocusingZone.Items.AddRange(
          camera.ParametersData.FocusingZoneList.Parameters.ToArray());

        cbFocusingZone.SelectedItem = item_selected;
      }
      else
      {
        cbFocusingZone.Items.Remove("Super Macro");
      }
    }

    /// <summary>
    /// For Resolution_Camera 0 or 1 the "Superfine" entry is removed; a current "Superfine" is
    /// first changed to "Fine". That change is sent with an explicit SetParam because LoadProperty
    /// has isAcceptUserInput false, so the change handler would not send it.
    /// </summary>
    private void RealizeSuperfine()
    {
      if (camera.ParametersData.Resolution_Camera == 0 ||
        camera.ParametersData.Resolution_Camera == 1)
      {
        if (camera.ParametersData.ImageQuality_Gui == "Superfine")
        {
          cbImageQuality.SelectedItem = "Fine";
          camera.SetParam(ParametersData.ParametersId.ImageQuality_id,
            cbImageQuality.SelectedItem.ToString());
        }

        cbImageQuality.Items.Remove("Superfine");
      }
      else
      {
        var item_selected = cbImageQuality.SelectedItem.ToString();

        cbImageQuality.Items.Clear();
        cbImageQuality.Items.AddRange(
          camera.ParametersData.ImageQualityList.Parameters.ToArray());

        cbImageQuality.SelectedItem = item_selected;
      }
    }

    /// <summary>
    /// isAcceptUserInput is cleared first so none of the selection assignments below trigger
    /// SetParam; it is set back to true at the end.
    /// </summary>
    private void LoadProperty()
    {
      isAcceptUserInput = false;

      tbZoom.Value = camera.ParametersData.Zoom_Gui;
      cbMetType.SelectedItem = camera.ParametersData.MeteringType_Gui;
      cbImageQuality.SelectedItem =
        camera.ParametersData.ImageQuality_Gui;
      cbWhiteBalance.SelectedItem =
        camera.ParametersData.WhiteBalance_Gui;
      cbISO.SelectedItem = camera.ParametersData.ISOSpeed_Gui;
      cbFocusingZone.SelectedItem =
        camera.ParametersData.FocusingZone_Gui;
      cbFlashMode.SelectedItem = camera.ParametersData.FlashMode_Gui;

      // Any exception from selecting the resolution is swallowed, and the box keeps whatever it
      // showed before.
      try
      {
        cbResolution.SelectedItem =
          camera.ParametersData.Resolution_Gui;
      }
      catch {}

      // These run after the focusing-zone, image-quality and resolution selections, because both
      // read or restore the selection just made.
      RealizeSuperMacro();
      RealizeSuperfine();

      // None disables both compensation boxes, ExpAndFlash enables both, and any other level
      // enables only exposure compensation.
      if (camera.ParametersData.ManualExpositionType ==
        ParametersData.ManualExpositionSupportLevel.None)
      {
        cbExpComp.Enabled = false;
        cbExpComp.SelectedItem = null;

        cbFlashComp.Enabled = false;
        cbFlashComp.SelectedItem = null;
      }
      else
      {
        cbExpComp.Enabled = true;
        cbExpComp.SelectedItem =
          camera.ParametersData.ExpComp_Gui;

        if (camera.ParametersData.ManualExpositionType ==
          ParametersData.ManualExpositionSupportLevel.ExpAndFlash)
        {
          cbFlashComp.Enabled = true;
          cbFlashComp.SelectedItem =
            camera.ParametersData.FlashComp_Gui;
        }
        else
        {
          cbFlashComp.Enabled = false;
          cbFlashComp.SelectedItem = null;
        }
      }

      // Example: MANUAL enables both cbAv and cbTv, AV enables only cbAv, TV only cbTv; a disabled
      // box is set to no selection.
      bool avEnabled = camera.ParametersData.ShootingMode_Gui ==
        ParametersData.ShootingMode.AV ||
        camera.ParametersData.ShootingMode_Gui ==
        ParametersData.ShootingMode.MANUAL;

      bool tvEnabled = camera.ParametersData.ShootingMode_Gui ==
        ParametersData.ShootingMode.TV ||
        camera.ParametersData.ShootingMode_Gui ==
        ParametersData.ShootingMode.MANUAL;

      cbAv.Enabled = avEnabled;

      try
      {
        cbAv.SelectedItem = (avEnabled ?
          camera.ParametersData.Av_Gui : null);
      }
      catch {}

      cbTv.Enabled = tvEnabled;

      try
      {
        cbTv.SelectedItem = (tvEnabled ?
          camera.ParametersData.Tv_Gui : null);
      }
      catch {}

      UpdateZoomLabel();

      tbMode.Text = camera.ParametersData.ShootingMode_Gui.ToString();

      cbRedEyeCorr.SelectedItem =
        camera.ParametersData.RedEyeLamp_Gui;

      cbFlashPower.SelectedItem =
        camera.ParametersData.FlashPower_Gui;

      isAcceptUserInput = true;
    }

    #region Form Event Handling

    /// <summary>
    /// Each handler below follows this pattern: when input is accepted, it sends the box's selected
    /// string under its parameter id.
    /// </summary>
    private void cbMetType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.MeteringType_id,
          cbMetType.SelectedItem.ToString());
      }
    }

    private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.Resolution_id,
          cbResolution.SelectedItem.ToString());
      }
    }

    private void cbImageQuality_SelectedIndexChanged(object sender,
      EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.ImageQuality_id,
          cbImageQuality.SelectedItem.ToString());
      }
    }

    private void cbWhiteBalance_SelectedIndexChanged(object sender,
      EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.WhiteBalance_id,
          cbWhiteBalance.SelectedItem.ToString());
      }
    }

    private void cbISO_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.ISOSpeed_id,
          cbISO.SelectedItem.ToString());
      }
    }

    private void cbFocusingZone_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.FocusingZone_id,
          cbFocusingZone.SelectedItem.ToString());
      }
    }

    private void cbFlashMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.FlashMode_id,
          cbFlashMode.SelectedItem.ToString());
      }
    }

    /// <summary>
    /// Called on MouseUp and KeyUp, so a drag sends one zoom value when it is released; Scroll only
    /// updates the label.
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
    /// Unlocking enables every listed control, including ones that LoadProperty disables for the
    /// current mode. The LoadProperty call then restores those per-mode Enabled states for Av, Tv
    /// and the compensation boxes.
    /// </summary>
    public void SetLocked(bool locked)
    {
      Control[] controls = new Control[]
      {
        tbZoom, cbFlashMode, cbFocusingZone, cbImageQuality,
        cbISO, cbMetType, cbResolution, cbWhiteBalance, tbMode,
        cbRedEyeCorr, cbAv, cbImageQuality, cbTv, cbFlashComp,
        cbExpComp, cbFlashPower
      };

      foreach (var control in controls)
      {
        control.Enabled = !locked;
      }

      if (!locked)
        LoadProperty();
    }

    private void cbExpComp_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.ExpComp_id,
          cbExpComp.SelectedItem.ToString());
      }
    }

    private void cbFlashComp_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.FlashComp_id,
          cbFlashComp.SelectedItem.ToString());
      }
    }

    private void cbTv_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.Tv_id,
          cbTv.SelectedItem.ToString());
      }
    }

    private void cbAv_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.Av_id,
          cbAv.SelectedItem.ToString());
      }
    }

    /// <summary>
    /// One selection is sent under two parameter ids, RedEyeComp_id and RedEyeLamp_id.
    /// </summary>
    private void cbRedEyeCorr_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.RedEyeComp_id,
          cbRedEyeCorr.SelectedItem.ToString());

        camera.SetParam(ParametersData.ParametersId.RedEyeLamp_id,
          cbRedEyeCorr.SelectedItem.ToString());
      }
    }

    private void cbFlashPower_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (isAcceptUserInput)
      {
        camera.SetParam(ParametersData.ParametersId.FlashPower_id,
          cbFlashPower.SelectedItem.ToString());
      }
    }

    #endregion

    /// <summary>
    /// Hot keys are offered to the manager first; a key it handles is consumed and not passed to
    /// the form.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (hotKeyManager != null && hotKeyManager.ProcessKey(keyData))
        return true;

      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Detaching here removes the form's handlers from the camera before the form is gone.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      SetCamera(null);
      base.OnFormClosed(e);
    }
  }
}
