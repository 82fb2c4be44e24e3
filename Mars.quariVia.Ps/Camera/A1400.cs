/*
 * Drives one camera model through CamBase: a static builder lists the values each setting can
 * take, loadParams copies the device's current values into Parameters, and setParam writes one
 * stored value back. Each setting maps to a fixed property number in the constants. Reads go
 * through readPropety, and writes are a SetProp command sent through PtpAction under the AKCMD
 * opcode. Flash power and zoom skip that command and use CamBase helpers instead. updateParams
 * adds a shooting-mode read after the base refresh.
 */
using System;
using System.Runtime.InteropServices;
using Mars.Common.Logging;
using Mars.quariVia.Ps.Camera.Sys;
using Mars.quariVia.Ps.Camera.Sys.Const;
using LibUsbDotNet;
using LibUsbDotNet.Info;

namespace Mars.quariVia.Ps.Camera
{
    /// <summary>
    /// Five property numbers here differ from the A2200, A4000 and A810 classes: image quality,
    /// resolution, white balance and both red-eye settings. The constants therefore cannot be
    /// copied between models.
    /// </summary>
    class A1400 : CamBase
    {
        /// <summary>
        /// Property numbers are passed to readPropety and sent as the second SetProp word. Each one
        /// pairs with one *_Camera field in loadParams and setParam.
        /// </summary>
        private const int flashModeNum       = 143;
        private const int focusingZoneNum    = 6;
        private const int imageQualityNum    = 167;
        private const int isoSpeedNum        = 149;
        private const int meteringTypeNum    = 157;
        private const int resolutionNum      = 221;
        private const int whiteBalanceNum    = 271;
        private const int redEyeCorrNum      = 219;
        private const int redEyeLampNum      = 216;
        /// <summary>
        /// Only updateShootingMode reads this property, and setParam never writes it.
        /// </summary>
        private const int shootingModeNum    = 49;

        public A1400(CameraInfo info, ParametersData pd) : base(info, pd) {}

        /// <summary>
        /// Returns a new ParametersData on each call. Values are device codes, not list positions:
        /// Small resolution is 4 and there is no entry for 3, and ISO entries carry the speed
        /// itself (ISO 400 is 400) while Auto is 0.
        /// </summary>
        public static ParametersData InitLocParams()
        {
            var locParamsData = new ParametersData();
            locParamsData.MeteringTypeList.AddParameter("Evaluative", 0);
            locParamsData.MeteringTypeList.AddParameter("Spot", 1);
            locParamsData.MeteringTypeList.AddParameter("Center", 2);
            locParamsData.ResolutionList.AddParameter("Large (4608x3456)", 0);
            locParamsData.ResolutionList.AddParameter("Medium 1 (3264x2448)", 1);
            locParamsData.ResolutionList.AddParameter("Medium 2 (1600x1200)", 2);
            locParamsData.ResolutionList.AddParameter("Small (640x480)", 4);
            locParamsData.ImageQualityList.AddParameter("Superfine", 0);
            locParamsData.ImageQualityList.AddParameter("Fine", 1);
            locParamsData.ImageQualityList.AddParameter("Normal", 2);
            locParamsData.WhiteBalanceList.AddParameter("Auto", 0);
            locParamsData.WhiteBalanceList.AddParameter("Day Light", 1);
            locParamsData.WhiteBalanceList.AddParameter("Cloudy", 2);
            locParamsData.WhiteBalanceList.AddParameter("Tungsten", 3);
            locParamsData.WhiteBalanceList.AddParameter("Fluorescent", 4);
            locParamsData.WhiteBalanceList.AddParameter("Fluorescent H", 5);
            locParamsData.WhiteBalanceList.AddParameter("Custom", 7);
            locParamsData.ISOSpeedList.AddParameter("Auto", 0);
            locParamsData.ISOSpeedList.AddParameter("ISO 100", 100);
            locParamsData.ISOSpeedList.AddParameter("ISO 200", 200);
            locParamsData.ISOSpeedList.AddParameter("ISO 400", 400);
            locParamsData.ISOSpeedList.AddParameter("ISO 800", 800);
            locParamsData.ISOSpeedList.AddParameter("ISO 1600", 1600);
            locParamsData.FocusingZoneList.AddParameter("Auto", 0);
            locParamsData.FocusingZoneList.AddParameter("Macro", 1);
            locParamsData.FocusingZoneList.AddParameter("Infinity", 3);
            locParamsData.FlashModeList.AddParameter("Auto", 0);
            locParamsData.FlashModeList.AddParameter("On", 1);
            locParamsData.FlashModeList.AddParameter("Off", 2);
            locParamsData.RedEyeCorrList.AddParameter("Off", 0);
            locParamsData.RedEyeCorrList.AddParameter("On", 1);
            locParamsData.RedEyeLampList.AddParameter("Off", 0);
            locParamsData.RedEyeLampList.AddParameter("On", 1);
            locParamsData.FlashPowerList.AddParameter("Auto", 0);
            locParamsData.FlashPowerList.AddParameter("Low", 1);
            locParamsData.FlashPowerList.AddParameter("Medium", 2);
            locParamsData.FlashPowerList.AddParameter("High", 3);
            // The zoom limit is per model: the A2200 class sets 6 and the A4000 class sets 126.
            locParamsData.MaxZoom = 63;
            return locParamsData;
        }

        /// <summary>
        /// Refreshes every setting from the device, starting with zoom and ending with flash power.
        /// Each result overwrites the matching Parameters field, so a local change that was never
        /// sent is replaced by the camera's value.
        /// </summary>
        public override void loadParams()
        {         
            Parameters.Zoom_Camera           = getZoom();
            Parameters.MeteringType_Camera   = readPropety(meteringTypeNum);
            Parameters.Resolution_Camera     = readPropety(resolutionNum);
            Parameters.ImageQuality_Camera   = readPropety(imageQualityNum);
            Parameters.WhiteBalance_Camera   = readPropety(whiteBalanceNum);
            Parameters.ISOSpeed_Camera       = readPropety(isoSpeedNum);
            Parameters.FocusingZone_Camera   = readPropety(focusingZoneNum);
            Parameters.FlashMode_Camera      = readPropety(flashModeNum);
            Parameters.RedEyeCorr_Camera     = readPropety(redEyeCorrNum);                                             
            Parameters.RedEyeLamp_Camera    =  readPropety(redEyeLampNum);
            Parameters.BatteryLevel_Camera   = LoadBatteryLevel();
            Parameters.FlashPower_Camera     = LoadFlashPower();
        }

        /// <summary>
        /// The base refresh runs first, so ShootingMode_Camera is the last field updated.
        /// </summary>
        public override void updateParams()
        {
            base.updateParams();
            updateShootingMode();
        }

        /// <summary>
        /// 0x8000 maps to AUTO and 0x8004 to PROGRAM. Every other value is UNKNOWN on this model,
        /// including 0x8238, which the A4000 and A810 classes treat as AUTO.
        /// </summary>
        protected void updateShootingMode ()
        {
            ParametersData.ShootingMode val;
            int v = readPropety(shootingModeNum);
            switch (v)
            {
                case 0x00008000: val = ParametersData.ShootingMode.AUTO; break;
                case 0x00008004: val = ParametersData.ShootingMode.PROGRAM; break;
                default: val = ParametersData.ShootingMode.UNKNOWN; break;
            }
            Parameters.ShootingMode_Camera = val;
        }

        /// <summary>
        /// Sends the value already stored in Parameters for the given id, so the caller must assign
        /// the *_Camera field before calling.
        /// </summary>
        public override void setParam(ParametersData.ParametersId id)
        {
            // Flash power goes to SetFlashPower and returns before the property switch.
            if (id == ParametersData.ParametersId.FlashPower_id)
            {
                SetFlashPower();
                return;
            }

            UInt32 param_id = 0;
            Int32 val = 0;
            switch (id)
            {
                case ParametersData.ParametersId.FlashMode_id: 
                    param_id = flashModeNum; val = Parameters.FlashMode_Camera; break;
                case ParametersData.ParametersId.FocusingZone_id: 
                    param_id = focusingZoneNum; val = Parameters.FocusingZone_Camera; break;
                 case ParametersData.ParametersId.ImageQuality_id: 
                    param_id = imageQualityNum; val = Parameters.ImageQuality_Camera; break;
                case ParametersData.ParametersId.ISOSpeed_id: 
                    param_id = isoSpeedNum; val = Parameters.ISOSpeed_Camera; break;
                 case ParametersData.ParametersId.MeteringType_id: 
                    param_id = meteringTypeNum; val = Parameters.MeteringType_Camera; break;
                case ParametersData.ParametersId.Resolution_id: 
                    param_id = resolutionNum; val = Parameters.Resolution_Camera; break;
                case ParametersData.ParametersId.WhiteBalance_id: 
                    param_id = whiteBalanceNum; val = Parameters.WhiteBalance_Camera; break;
                // Zoom runs the setZoomFromParam sequence through runContFunc and returns, so no
                // SetProp is sent for it.
                case ParametersData.ParametersId.Zoom_id:
                    runContFunc(setZoomFromParam());
                    return;
                // The RedEyeComp_id id selects the red-eye correction property.
                case ParametersData.ParametersId.RedEyeComp_id: 
                    param_id = redEyeCorrNum; val = Parameters.RedEyeCorr_Camera; break;
                case ParametersData.ParametersId.RedEyeLamp_id: 
                    param_id = redEyeLampNum; val = Parameters.RedEyeLamp_Camera; break;
                   default: break;
            }  	                    
                        
            // Logging happens before sending, so the id and value appear even when the command
            // then fails.
            Log.DebugFormat("A1400 setParam: {0}, {1}", id, val);
            IntPtr respParam = Marshal.AllocHGlobal(20);	
            // The command words are, in order, the SetProp subcommand, the property number and the
            // value. In the default unchecked context the cast sends -1 as 0xFFFFFFFF.
            UInt32[] parameters = new UInt32[3] {(uint)PSmCmd.SetProp, param_id, (UInt32) val};
            ushort respCode;	
            // This is a no-data AKCMD transaction. A result of 0 is treated as failure, and
            // respCode goes into the exception text.
            int res = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out respCode, respParam, IntPtr.Zero, 0);
            // The 20-byte response buffer is freed before the result check, so a throw does not
            // skip the release.
            Marshal.FreeHGlobal(respParam);
            if (res == 0)
                throw new CamException(string.Format("setParam failed: code - {0}", respCode));
        }
    }
}
