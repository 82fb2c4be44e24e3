/*
 * Controls a USB camera through a PTP transport. Model subclasses pick property numbers and tune
 * zoom, battery, flash and preview handling. Nearly every command passes through PtpAction, which
 * fills unmanaged buffers with response parameters and data; the caller copies them into managed
 * arrays and frees the buffers. Slow operations such as shooting and zooming are iterators that
 * yield wake-up times, which runContFunc turns into sleeps. Between wake-ups, loadEvents polls the
 * camera and latches the flags those loops wait on. shoot records the newest JPEG in
 * latestShootedFile, and DownloadAndRemoveLatestFileEscape later fetches and deletes it, so that
 * order matters. Live preview caches video settings, fetches packed YUV frames and converts them
 * to a resized RGB bitmap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Mars.quariVia.Ps.Camera.Sys;
using Mars.Common.Logging;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Drawing.Imaging;
using Mars.quariVia.Ps.Camera.Sys.Const;
using Mars.Common.Exceptions;
using Mars.quariVia.Ps.Camera.Sys.LibUsbPtp;
using LibUsbDotNet;
using LibUsbDotNet.LibUsb;



namespace Mars.quariVia.Ps.Camera
{
    /// <summary>
    /// Base for the per-model camera classes, which MakeCamera creates. Subclasses override the
    /// virtual members to change zoom, battery, flash, parameter and preview behaviour.
    /// </summary>
    public class CamBase
    {
        /// <summary>
        /// General error type for camera operations; most failed PTP transactions raise it with the
        /// PTP response code in the message.
        /// </summary>
        public class CamException : MarsException
        {
            public CamException(string msg) : base(msg) { }
        }

        protected class UsbDeviceNotFoundException : CamException
        {
            public UsbDeviceNotFoundException()
                : base("Usb device not found!") { }
        }

        /// <summary>
        /// Derives from Exception rather than CamException, so handlers that catch only
        /// CamException let a low-battery condition pass through.
        /// </summary>
        public class LowBatteryLevelException : Exception
        {
            public LowBatteryLevelException() { }
        }

        /// <summary>
        /// Orders FileInfo values by file name with the default string comparer; handles and sizes
        /// are ignored.
        /// </summary>
        protected class FileNameComparer : IComparer<FileInfo>
        {
            public int Compare(FileInfo a, FileInfo b)
            {
                return Comparer<string>.Default.Compare(a.fileName, b.fileName);
            }
        }

        /// <summary>
        /// A struct, so the LINQ Except call in shoot compares entries with default value equality,
        /// i.e. on all four fields. fileSize comes from the ObjectInfo dataset and sizes the
        /// download buffers.
        /// </summary>
        protected struct FileInfo
        {
            public UInt32 handle;
            public string fileName;
            public int fileSize;
            public string captureDate;
        }

        /// <summary>
        /// PTP transport that every PtpAction call and the session open/close go through; built in
        /// InitLibUsbCam.
        /// </summary>
        private PTP ptpDeviceLU;
        private UsbDevice usbDevice;
        /// <summary>
        /// Time of the last video-settings fetch; getRawLivePreview refetches once more than 3
        /// seconds have passed.
        /// </summary>
        protected DateTime prevVideoSettingsUpdate;
        /// <summary>
        /// Cached live-view geometry. getRawLivePreview writes it and convertRawLivePreview reads
        /// it, so a frame can only be converted after at least one raw fetch.
        /// </summary>
        protected VideoSettings videoSettings;

        // Параметры камеры
        public ParametersData Parameters { get; protected set; }

        /// <summary>
        /// Supplies the USB device and the ID that isAlive checks against the camera list.
        /// </summary>
        protected CameraInfo cameraInfo;
        /// <summary>
        /// Latched to true only by loadEvents; shoot clears it before sending the shoot command and
        /// then waits for it.
        /// </summary>
        protected bool isShootFinished;
        /// <summary>
        /// Latched by loadEvents when the zoom-finished event bit is set; setZoom clears it before
        /// waiting.
        /// </summary>
        protected bool isZoomFinished;
        /// <summary>
        /// Set by loadEvents on a full shutter press; IsShootPressed reads and clears it, so each
        /// press is reported once.
        /// </summary>
        protected bool isShootPressed;

        /// <summary>
        /// Smoothed battery voltage; it is created from the first reading that passes the
        /// low-battery check and fed each later reading.
        /// </summary>
        protected EMA batteryLevel;
        /// <summary>
        /// Length passed to the EMA constructor; a larger value makes the displayed level react
        /// more slowly.
        /// </summary>
        private const int batteryLevelEMALen = 50;

        public string CamPSmVersion { get; protected set; }
        public string CamFirmwareVersion { get; protected set; }

        //camera dependent
        protected int zoomTimeout = 100;
        /// <summary>
        /// Fixed at 80 ms, built from ticks.
        /// </summary>
        public TimeSpan PreviewFrameTimeout { get { return TimeSpan.FromTicks(TimeSpan.TicksPerMillisecond * 80); } }

        /// <summary>
        /// Признак поддержки запроса на батарею.
        /// Устанавливается в false, если камера сообщает недопустимые значения.
        /// </summary>
        protected bool supportVBat = true;
        /// <summary>
        /// Last battery state written to the log: -1 before any reading, -2 for external power,
        /// otherwise the level index. It only stops the log repeating an unchanged level.
        /// </summary>
        protected int prevBatLevel = -1;

        /// <summary>
        /// Runs InitLibUsbCam, so the PTP transport exists before any command; OpenSession must
        /// still be called to start a PTP session.
        /// </summary>
        protected CamBase(CameraInfo info, ParametersData pd)
        {
            cameraInfo = info;
            Parameters = pd;
            InitLibUsbCam();
        }

        protected void InitLibUsbCam()
        {
            usbDevice = cameraInfo.Device;

            // Wraps the LibUsbDotNet device in an adapter that the PTP layer talks through.
            ptpDeviceLU = new PTP(new UsbDeviceAdapter(usbDevice));
        }

        private FileInfo latestShootedFile;

        /// <summary>
        /// Maps the camera type to its model subclass. The same twenty types appear in InitParams,
        /// so a new model needs a case in both switches.
        /// </summary>
        public static CamBase MakeCamera(CameraInfo info, ParametersData pd)
        {
            switch (info.CameraType)
            {
                case CameraType.A495: return new A495(info, pd);
                case CameraType.SX130: return new SX130(info, pd);
                case CameraType.A800: return new A800(info, pd);
                case CameraType.SX150: return new SX150(info, pd);
                case CameraType.A2200: return new A2200(info, pd);
                case CameraType.SX40: return new SX40(info, pd);
                case CameraType.A810: return new A810(info, pd);
                case CameraType.A4000: return new A4000(info, pd);
                case CameraType.SX160: return new SX160(info, pd);
                case CameraType.SX500: return new SX500(info, pd);
                case CameraType.A1400: return new A1400(info, pd);
                case CameraType.SX170: return new SX170(info, pd);
                case CameraType.SX510: return new SX510(info, pd);
                case CameraType.G15: return new G15(info, pd);
                case CameraType.IXUS145: return new IXUS145(info, pd);
                case CameraType.SX400: return new SX400(info, pd);
                case CameraType.SX520: return new SX520(info, pd);
                case CameraType.IXUS160: return new IXUS160(info, pd);
                case CameraType.SX410: return new SX410(info, pd);
                case CameraType.IXUS170: return new IXUS170(info, pd);

                default: throw new CamException("Unknown camera type");
            }  
        }

        /// <summary>
        /// Returns the model's default parameter set through its static InitLocParams, without
        /// touching any device.
        /// </summary>
        public static ParametersData InitParams(CameraType camType)
        {
            switch (camType)
            {
                case CameraType.A495: return A495.InitLocParams();
                case CameraType.SX130: return SX130.InitLocParams();
                case CameraType.A800: return A800.InitLocParams();
                case CameraType.SX150: return SX150.InitLocParams();
                case CameraType.A2200: return A2200.InitLocParams();
                case CameraType.SX40: return SX40.InitLocParams();
                case CameraType.A810: return A810.InitLocParams();
                case CameraType.A4000: return A4000.InitLocParams();
                case CameraType.SX160: return SX160.InitLocParams();
                case CameraType.SX500: return SX500.InitLocParams();
                case CameraType.A1400: return A1400.InitLocParams();
                case CameraType.SX170: return SX170.InitLocParams();
                case CameraType.SX510: return SX510.InitLocParams();
                case CameraType.G15: return G15.InitLocParams();
                case CameraType.IXUS145: return IXUS145.InitLocParams();
                case CameraType.SX400: return SX400.InitLocParams();
                case CameraType.SX520: return SX520.InitLocParams();
                case CameraType.IXUS160: return IXUS160.InitLocParams();
                case CameraType.SX410: return SX410.InitLocParams();
                case CameraType.IXUS170: return IXUS170.InitLocParams();

                default: throw new CamException("Unknown camera type");
            }
        }

        /// <summary>
        /// Returns the first storage ID reported by the camera. The PTP reply is a 32-bit count
        /// followed by the IDs, so element 1 is the first ID.
        /// </summary>
        protected UInt32 GetStorageIds()
        {
            UInt16 PTPRespCode;

            // 20 bytes holds five 32-bit response parameters; the same size is used for every
            // response-parameter buffer in this class.
            IntPtr data = Marshal.AllocHGlobal(20);
            IntPtr dataPtr = Marshal.AllocHGlobal(256);

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetStorageIDs, null, 0, null, 0, out PTPRespCode, data, dataPtr, 256);
            Marshal.FreeHGlobal(data);
            int[] outIntsS = new int[2];
            Marshal.Copy(dataPtr, outIntsS, 0, 2);
            Marshal.FreeHGlobal(dataPtr);

            // A zero return value from PtpAction is the failure signal used by every call in this
            // class.
            if (retval == 0)
            {
                throw new CamException(String.Format("getStorageIds failed: code - {0}", PTPRespCode));
            }

            return (UInt32)outIntsS[1];
        }

        /// <summary>
        /// Lists every object handle on the first storage. The reply is a count followed by that
        /// many 32-bit handles, read from a 20480-byte buffer.
        /// </summary>
        protected UInt32[] GetObjectHandles()
        {
            Log.Debug("GetObjectHandles");
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            IntPtr data1 = Marshal.AllocHGlobal(20480);

            var storageId = GetStorageIds();

            UInt32[] parameters = { storageId, 0, 0 };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetObjectHandles, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, data1, 20480);
            Log.Debug("GetObjectHandles: after transaction");

            Marshal.FreeHGlobal(data);

            int[] outInts = new int[20480 / 4];
            Marshal.Copy(data1, outInts, 0, 20480 / 4);
            Marshal.FreeHGlobal(data1);

            if (retval == 0)
            {
                throw new CamException(String.Format("getObjectHandles failed: code - {0}", PTPRespCode));
            }
            // The buffer holds 5120 ints, one of them the count, so at most 5119 handles fit; a
            // count of 5120 or more is rejected rather than read past the copied array.
            if (outInts[0] >= 20480 / 4)
            {
                throw new CamException("getObjectHandles failed: to many objects");
            }

            // Drops the leading count: outInts[1..count] become tmp[0..count-1].
            UInt32[] tmp = new UInt32[outInts[0]];
            for (int i = 0; i < outInts[0]; ++i)
            {
                tmp[i] = (UInt32)(outInts[i + 1]);
            }
            return tmp;
        }

        /// <summary>
        /// Reads a PTP string: one count byte, then 2-byte characters of which only the low byte is
        /// kept, so characters above 255 come out wrong. len returns the count so callers can find
        /// the next field.
        /// </summary>
        protected string DecodeString(IntPtr data, int offset, out int len)
        {
            len = Marshal.ReadByte(data, offset);
            if (len > 255)
            {
                len = 255;
            }
            // One extra byte is kept for a terminator. Trim('\0') then strips it and any zero
            // character included in the count, so the returned string has only visible characters.
            byte[] tmp = new byte[len + 1];
            tmp[len] = 0;
            for (int i = 0; i < len; ++i)
            {
                tmp[i] = Marshal.ReadByte(data, offset + 1 + i * 2);
            }
            return System.Text.Encoding.ASCII.GetString(tmp).Trim('\0');
        }

        /// <summary>
        /// Fetches the PTP ObjectInfo dataset for one handle into a 512 KiB buffer and extracts the
        /// size, file name and capture date.
        /// </summary>
        protected FileInfo GetObjectInfo(UInt32 objHandle)
        {
            Log.Debug("GetObjectInfo");
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            IntPtr data1 = Marshal.AllocHGlobal(512 * 1024);
            UInt32[] parameters = { objHandle };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetObjectInfo, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, data1, 512 * 1024);

            Marshal.FreeHGlobal(data);

            if (retval == 0)
            {
                Marshal.FreeHGlobal(data1);
                throw new CamException(String.Format("getObjectInfo failed: code - {0}", PTPRespCode));
            }

            // Offset 8 of ObjectInfo is the compressed object size, used as the exact download
            // length.
            int bytes = Marshal.ReadInt32(data1, 8);
            int len;
            // The file name string starts at offset 52 of the ObjectInfo dataset.
            string filename = DecodeString(data1, 52, out len);
            int len1;
            // The next string starts after the count byte and two bytes per counted character. For
            // example, a count of 13 puts it at 52 + 26 + 1 = 79.
            string date = DecodeString(data1, 52 + len * 2 + 1, out len1);

            Marshal.FreeHGlobal(data1);

            FileInfo tmp;
            tmp.handle = objHandle;
            tmp.fileName = filename;
            tmp.fileSize = bytes;
            tmp.captureDate = date;
            return tmp;
        }

        /// <summary>
        /// Costs one GetObjectInfo round trip per handle, so it slows down as files pile up on the
        /// card.
        /// </summary>
        protected FileInfo[] GetFilesList()
        {
            Log.Debug("GetFilesList");
            UInt32[] objHandles = GetObjectHandles();
            List<FileInfo> ret = new List<FileInfo>();

            foreach (var handle in objHandles)
            {
                var info = GetObjectInfo(handle);
                // Case-insensitive suffix test under the current culture, so both "IMG_0001.JPG"
                // and "img_0001.jpg" qualify.
                if (info.fileName.EndsWith(".jpg", true, System.Threading.Thread.CurrentThread.CurrentCulture))
                    ret.Add(info);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Downloads the object recorded by the last shoot into outputFileName and then deletes it
        /// on the camera. It relies on shoot having set latestShootedFile beforehand.
        /// </summary>
        protected void DownloadAndRemoveLatestFileEscape(string outputFileName)
        {
            Log.Info("Download and remove latest file with escape");
            var fileInfo = latestShootedFile;

            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);

            int bytes = fileInfo.fileSize;
            // The buffer is sized from the size in the object info, and the same count is later
            // copied into the managed array.
            IntPtr data1 = Marshal.AllocHGlobal(bytes);
            UInt32[] parameters = { fileInfo.handle };

            Log.Debug("downloadAndRemoveLatestFile: Download action");
            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetObject, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, data1, (uint)bytes);

            Marshal.FreeHGlobal(data);

            if (retval == 0)
            {
                Marshal.FreeHGlobal(data1);
                throw new CamException(String.Format("downloadAndRemoveLatestFile failed: code - {0}", PTPRespCode));
            }

            byte[] outInts = new byte[fileInfo.fileSize];
            Marshal.Copy(data1, outInts, 0, fileInfo.fileSize);
            Marshal.FreeHGlobal(data1);

            // FileMode.Create replaces any existing file at this path.
            using (BinaryWriter writer = new BinaryWriter(File.Open(outputFileName, FileMode.Create)))
            {
                writer.Write(outInts);
            }

            // The camera copy is deleted only after the local file has been written and closed, so
            // a failed write leaves it on the card.
            removeFile(fileInfo.handle);
        }

        /// <summary>
        /// Opens PTP session 1 on the transport; closeSession ends it.
        /// </summary>
        public void OpenSession()
        {
            ptpDeviceLU.opensession(1);
        }

        /// <summary>
        /// Public entry point; all the work is in ClearFilesEscape.
        /// </summary>
        public void clearFiles()
        {
            ClearFilesEscape();
        }

        /// <summary>
        /// Deletes every JPEG on the camera except a fixed set of reserved names.
        /// </summary>
        protected void ClearFilesEscape()
        {
            const int specialFilesCount = 10;
            // Builds "img_0001.jpg" through "img_0010.jpg". getCamLogLU reads the log from
            // img_0002.jpg, so that file survives clearing.
            var specialFiles = new HashSet<string>(Enumerable.Range(1, specialFilesCount).Select(a => ("img_" + a.ToString("D4") + ".jpg")));
            // Names are lower-cased before the lookup, so "IMG_0003.JPG" is also kept.
            var filesToDelete = GetFilesList().Where(a => !specialFiles.Contains(a.fileName.ToLower()));
            foreach (var file in filesToDelete)
            {
                removeFile(file.handle);
            }
        }

        /// <summary>
        /// Sends PTP DeleteObject for one handle, with 0 as the second parameter, and throws if the
        /// camera refuses.
        /// </summary>
        private void removeFile(UInt32 handle)
        {
            Log.Debug("removeFile");
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);

            UInt32[] parameters = { handle, 0 };

            int retval = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.DeleteObject, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, IntPtr.Zero, 0);

            Marshal.FreeHGlobal(data);

            if (retval == 0)
            {
                throw new CamException(String.Format("removeFile failed: code - {0}", PTPRespCode));
            }
        }

        /// <summary>
        /// An iterator: none of its body runs until the caller enumerates it, usually through
        /// runContFunc, and each yielded value is the time to resume.
        /// </summary>
        public IEnumerable<DateTime> shoot()
        {
            // The reset happens on the first MoveNext, not when shoot() is called; a finished
            // event left over from earlier cannot end the wait early.
            isShootFinished = false;

            Log.Debug("shoot: GetFilesList");
            // Snapshot taken before the shutter fires; a new file is detected by comparing later
            // listings with it.
            var preShootFiles = GetFilesList();
            int[] outData;
            psmNoDataCommand(PSmCmd.PTP_PSM_Shoot, out outData);

            while (true)
            {
                // Each poll may set isShootFinished through the camera's event word.
                loadEvents();

                if (isShootFinished)
                {
                    bool newFileFound = false;

                    // Up to four listings, 500 ms apart, give the new file time to appear; if none
                    // appears the method throws.
                    for (int i = 0; i < 4; ++i)
                    {
                        var postShootFiles = GetFilesList();
                        // Struct equality means a file whose size or date changed also counts as
                        // new, not only an added handle.
                        var diff = postShootFiles.Except(preShootFiles);

                        if (diff.Count() == 0)
                        {
                            Log.Error(String.Format("New file search retry: {0}", i));
                            yield return DateTime.Now + new TimeSpan(0, 0, 0, 0, 500); // kostyl: wait until file appears in filesystem
                        }
                        else
                        {
                            // When more than one entry differs, the first in listing order is
                            // taken as the shot.
                            latestShootedFile = diff.First();
                            newFileFound = true;
                            break;
                        }
                    }

                    if (newFileFound == true)
                    {
                        break;
                    }
                    else
                    {
                        throw new CamException("shoot failed: new file not found");
                    }
                }
                else
                {
                    // The event poll repeats roughly every 100 ms until the camera reports the
                    // shot finished; there is no timeout here.
                    yield return DateTime.Now + new TimeSpan(0, 0, 0, 0, 100);
                }
            }
        }

        /// <summary>
        /// Wraps shoot, then downloads the image under a new GUID name with no extension. The full
        /// path is passed to setFileName only after the download and delete succeed.
        /// </summary>
        public virtual IEnumerable<DateTime> shootAllActions(string imgDirPath, Action<string> setFileName)
        {
            Log.Debug("Shoot start...");
            foreach (var dt in shoot())
            {
                yield return dt;
            }
            Log.Debug("Shoot on camera complite. Begin download...");

            string fileName = System.IO.Path.Combine(imgDirPath, Guid.NewGuid().ToString());
            DownloadAndRemoveLatestFileEscape(fileName);
            Log.Debug(fileName);
            setFileName(fileName);
        }

        /// <summary>
        /// Sends the zoom command with the target position and waits for the zoom-finished event.
        /// There are at most zoomTimeout polls 100 ms apart, about 10 seconds with the default of
        /// 100.
        /// </summary>
        public virtual IEnumerable<DateTime> setZoom(UInt32 pos)
        {
            isZoomFinished = false;

            IntPtr respParam = Marshal.AllocHGlobal(20);
            UInt32[] parameters = { (uint)PSmCmd.SetZoom, pos };
            UInt16 respCode;
            int retval = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out respCode, respParam, IntPtr.Zero, 0);
            Marshal.FreeHGlobal(respParam);

            if (retval == 0)
            {
                throw new CamException(String.Format("setZoom failed: code - {0}", respCode));
            }

            var timeout = 0;

            // A break out of this loop leaves timeout below zoomTimeout, so the check after the
            // loop fires only when every poll was used up.
            while (timeout < zoomTimeout)
            {
                loadEvents();

                if (isZoomFinished == true)
                {
                    break;
                }
                else
                {
                    yield return DateTime.Now + new TimeSpan(0, 0, 0, 0, 100);
                }

                timeout++;
            }

            if (timeout == zoomTimeout)
            {
                throw new CamException("setZoom timeout");
            }
        }

        /// <summary>
        /// Zooms to Parameters.Zoom_Camera; the int value is cast to UInt32.
        /// </summary>
        public IEnumerable<DateTime> setZoomFromParam()
        {
            UInt32 pos = (UInt32)Parameters.Zoom_Camera;

            foreach (var d in setZoom(pos))
            {
                yield return d;
            }
        }

        /// <summary>
        /// Sends one parameter from Parameters to the camera as a property write; flash power and
        /// zoom follow their own routes and return early.
        /// </summary>
        public virtual void setParam(ParametersData.ParametersId id)
        {
            if (id == ParametersData.ParametersId.FlashPower_id)
            {
                SetFlashPower();
                return;
            }

            UInt32 propID = 0;
            int propVal = 0;

            switch (id)
            {
                case ParametersData.ParametersId.FlashMode_id:
                    propID = (UInt32)PSmPropType.FlashMode;
                    propVal = Parameters.FlashMode_Camera;
                    break;

                case ParametersData.ParametersId.FocusingZone_id:
                    propID = (UInt32)PSmPropType.FocusingZone;
                    propVal = Parameters.FocusingZone_Camera;
                    break;

                case ParametersData.ParametersId.ImageQuality_id:
                    propID = (UInt32)PSmPropType.ImageQuality;
                    propVal = Parameters.ImageQuality_Camera;
                    break;

                case ParametersData.ParametersId.ISOSpeed_id:
                    propID = (UInt32)PSmPropType.ISOSpeed;
                    propVal = Parameters.ISOSpeed_Camera;
                    break;

                case ParametersData.ParametersId.MeteringType_id:
                    propID = (UInt32)PSmPropType.MeteringType;
                    propVal = Parameters.MeteringType_Camera;
                    break;

                case ParametersData.ParametersId.Resolution_id:
                    propID = (UInt32)PSmPropType.Resolution;
                    propVal = Parameters.Resolution_Camera;
                    break;

                case ParametersData.ParametersId.WhiteBalance_id:
                    propID = (UInt32)PSmPropType.WhiteBalance;
                    propVal = Parameters.WhiteBalance_Camera;
                    break;

                case ParametersData.ParametersId.Zoom_id:
                    // Zoom is applied synchronously: runContFunc blocks the calling thread until
                    // the zoom finishes or times out.
                    runContFunc(setZoomFromParam());
                    return;

                case ParametersData.ParametersId.RedEyeComp_id:
                    propID = (UInt32)PSmPropType.RedEyeCorr;
                    propVal = Parameters.RedEyeCorr_Camera;
                    break;

                case ParametersData.ParametersId.RedEyeLamp_id:
                    propID = (UInt32)PSmPropType.RedEyeLamp;
                    propVal = Parameters.RedEyeLamp_Camera;
                    break;
            }

            IntPtr respParam = Marshal.AllocHGlobal(20);
            // The camera command carries three parameters: the SetProp sub-command, the property
            // number and its value.
            UInt32[] parameters = { (uint)PSmCmd.SetProp, propID, (UInt32)propVal };
            UInt16 respCode;
            int retval = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out respCode, respParam, IntPtr.Zero, 0);
            Marshal.FreeHGlobal(respParam);

            if (retval == 0)
            {
                throw new CamException(String.Format("setParam failed: code - {0}", respCode));
            }
        }

        /// <summary>
        /// Refreshes every parameter from the camera, one property read after another; any failed
        /// read throws and leaves the remaining fields unchanged.
        /// </summary>
        public virtual void loadParams()
        {
            Parameters.FlashMode_Camera = readPropety((UInt32)PSmPropType.FlashMode);
            Parameters.FocusingZone_Camera = readPropety((UInt32)PSmPropType.FocusingZone);
            Parameters.ImageQuality_Camera = readPropety((UInt32)PSmPropType.ImageQuality);
            Parameters.ISOSpeed_Camera = readPropety((UInt32)PSmPropType.ISOSpeed);
            Parameters.MeteringType_Camera = readPropety((UInt32)PSmPropType.MeteringType);
            Parameters.Resolution_Camera = readPropety((UInt32)PSmPropType.Resolution);
            Parameters.WhiteBalance_Camera = readPropety((UInt32)PSmPropType.WhiteBalance);
            Parameters.RedEyeCorr_Camera = readPropety((UInt32)PSmPropType.RedEyeCorr);
            Parameters.RedEyeLamp_Camera = readPropety((UInt32)PSmPropType.RedEyeLamp);

            Parameters.Zoom_Camera = getZoom();
            Parameters.BatteryLevel_Camera = LoadBatteryLevel();
            Parameters.FlashPower_Camera = LoadFlashPower();
        }

        #region BatteryLevel

        /// <summary>
        /// Maps the camera's battery readings to a level. It returns DC on external power and
        /// throws LowBatteryLevelException below the zero threshold. Any other failure turns off
        /// battery queries for good and returns Unknown.
        /// </summary>
        protected virtual ParametersData.BatteryLevel LoadBatteryLevel()
        {
            if (supportVBat)
            {
                try
                {
                    // Three values come back: the battery reading, the external-power threshold
                    // and the minimum charge value.
                    int[] vbatValues = psmGetMany(PSmCmd.PTP_PSM_GetVBat, 3);
                    int vBat = vbatValues[0];
                    int extCh = vbatValues[1];
                    int minCh = vbatValues[2];

                    // A reading above the external-power threshold means mains power; level
                    // tracking is skipped and the EMA is left as it is.
                    if (vBat > extCh)
                    {
                        if (prevBatLevel != -2)
                        {
                            Log.DebugFormat("Battery level: {0}", ParametersData.BatteryLevel.DC);
                            prevBatLevel = -2;
                        }
                        return ParametersData.BatteryLevel.DC;
                    }

                    // For example, minCh 3000 and extCh 4000 give a range of 1000 and, with the
                    // default BatteryZeroLevel of 0.2, a zero at 3200.
                    double vbatRange = extCh - minCh;
                    double batteryZero = BatteryZeroLevel * vbatRange + minCh;

                    // The raw reading is tested here, not the smoothed value, so one low sample is
                    // enough to raise the exception.
                    if (vBat < batteryZero)
                    {
                        throw new LowBatteryLevelException();
                    }

                    if (batteryLevel == null)
                    {
                        batteryLevel = new EMA(batteryLevelEMALen, vBat);
                    }
                    else
                    {
                        batteryLevel.add(vBat);
                    }

                    // Quarter-range steps above zero. With the numbers above, r is 250 and the
                    // thresholds are 3450, 3700, 3950; an average of 3800 passes two of them, so l
                    // is 2.
                    double r = vbatRange / 4;

                    int l = 0;
                    double next = batteryZero + r;
                    while (next < batteryLevel.Val) { l++; next += r; };

                    if (prevBatLevel != l)
                    {
                        Log.DebugFormat("Battery level: {0} {1}", l, (ParametersData.BatteryLevel)l);
                        prevBatLevel = l;
                    }
                    // The level index is cast straight to the enum, so its numeric values must
                    // line up with the step count.
                    return (ParametersData.BatteryLevel)l;
                }
                catch (LowBatteryLevelException)
                {
                    throw;
                }
                catch
                {
                    // A reply that fails in any other way, for example an unsupported command,
                    // sets supportVBat false, and later calls return Unknown without asking the
                    // camera.
                    supportVBat = false;
                }
            }
            return ParametersData.BatteryLevel.Unknown;
        }

        /// <summary>
        /// Fraction of the charge range, measured from minCh, below which the battery counts as
        /// empty; subclasses may override it.
        /// </summary>
        protected virtual double BatteryZeroLevel
        {
            get { return 0.2; }
        }

        #endregion

        #region FlashPower

        /// <summary>
        /// Supplies the property numbers for the flash adjust mode and manual output; models that
        /// use other numbers override this.
        /// </summary>
        protected virtual void GetFlashPowerPropNums(out uint flashAdjustMode, out uint flashManualOutput)
        {
            flashAdjustMode = (uint)PSmPropType.ADJUSTMODE;
            flashManualOutput = (uint)PSmPropType.MANUALOUTPUT;
        }

        /// <summary>
        /// Returns 0 when flash adjust mode is 0, otherwise 1 to 3 for manual outputs 0 to 2; any
        /// other output value throws. SetFlashPower uses the reverse mapping.
        /// </summary>
        protected virtual int LoadFlashPower()
        {
            uint flashAdjustMode = 0;
            uint flashManualOutput = 0;
            GetFlashPowerPropNums(out flashAdjustMode, out flashManualOutput);
            int adjustMode = readPropety(flashAdjustMode);
            if (adjustMode == 0)
            {
                return 0;
            }

            int manOut = readPropety(flashManualOutput);
            switch (manOut)
            {
                case 0: return 1;
                case 1: return 2;
                case 2: return 3;
                default: throw new CamException(String.Format("Unknown flashManualOutput value: {0}", manOut));
            }
        }

        /// <summary>
        /// Writes Parameters.FlashPower_Camera back as adjust-mode and manual-output properties;
        /// values outside 0 to 3 send nothing.
        /// </summary>
        protected void SetFlashPower()
        {
            uint flashAdjustMode = 0;
            uint flashManualOutput = 0;
            GetFlashPowerPropNums(out flashAdjustMode, out flashManualOutput);

            Action<uint, uint> setProp = (param_id, val) =>
            {
                UInt16 PTPRespCode;
                IntPtr respParam = Marshal.AllocHGlobal(20);
                UInt32[] parameters = { (uint)PSmCmd.SetProp, param_id, val };
                int retval = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, respParam, IntPtr.Zero, 0);
                Marshal.FreeHGlobal(respParam);
                if (retval == 0)
                {
                    throw new CamException(String.Format("SetFlashPower {0} failed: code - {1}", param_id, PTPRespCode));
                }
            };

            // Adjust mode is set to 1 before the output is written; the order is fixed in this
            // helper.
            Action<uint> setManualOutput = (v) =>
            {
                setProp(flashAdjustMode, 1);
                setProp(flashManualOutput, v);
            };

            switch (Parameters.FlashPower_Camera)
            {
                // Level 0 only switches the adjust mode to 0 and leaves the manual output as it
                // was.
                case 0: setProp(flashAdjustMode, 0); break;
                case 1: setManualOutput(0); break;
                case 2: setManualOutput(1); break;
                case 3: setManualOutput(2); break;
            }
        }

        #endregion

        /// <summary>
        /// Blocks the calling thread, polling every 100 ms until the camera reports mode 1; there
        /// is no upper bound on the wait.
        /// </summary>
        public virtual void waitForRec()
        {
            while (psmGet(PSmCmd.PTP_PSM_GetMode) != 1)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Reads both version strings through loadStringCmd; either one failing throws before both
        /// properties are set.
        /// </summary>
        public void loadCameraVersionsInfo()
        {
            CamPSmVersion = loadStringCmd(PSmCmd.PTP_PSM_GetPSmVersion);
            CamFirmwareVersion = loadStringCmd(PSmCmd.PTP_PSM_GetCamVersion);
        }

        /// <summary>
        /// Sends a camera command whose reply data is a zero-terminated ANSI string of at most 1024
        /// bytes.
        /// </summary>
        protected string loadStringCmd(PSmCmd cmd)
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 1024;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            UInt32[] parameters = { (uint)cmd };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);

            Marshal.FreeHGlobal(data);

            string ret = Marshal.PtrToStringAnsi(buffer);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("loadStringCmd failed: code - {0}", PTPRespCode));
            }
            return ret;
        }

        public virtual int getZoom()
        {
            return psmGet(PSmCmd.PTP_PSM_GetZoom);
        }

        /// <summary>
        /// Shorthand for psmGetMany with one value.
        /// </summary>
        int psmGet(PSmCmd cmd)
        {
            return psmGetMany(cmd, 1)[0];
        }

        /// <summary>
        /// Reads the first count 32-bit values of a command's data reply. The buffer is 256 bytes,
        /// so count can be at most 64.
        /// </summary>
        int[] psmGetMany(PSmCmd cmd, int count)
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 256;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            UInt32[] parameters = { (uint)cmd };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);

            Marshal.FreeHGlobal(data);

            int[] outInts = new int[count];
            Marshal.Copy(buffer, outInts, 0, count);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("psmGetMany ({1}) failed: code - {0}", PTPRespCode, cmd));
            }

            return outInts;
        }

        /// <summary>
        /// Polls the camera for pending events. Word 0 holds flag bits, and word 1 holds button
        /// bits that are read only when bit 4 of word 0 is set.
        /// </summary>
        protected void loadEvents()
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 256;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            UInt32[] parameters = { (uint)PSmCmd.GetEvents };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);

            Marshal.FreeHGlobal(data);

            int[] outInts = new int[2];
            Marshal.Copy(buffer, outInts, 0, 2);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("loadEvents failed: code - {0}", PTPRespCode));
            }

            // Bit 1 of word 0 is the shoot-finished event that shoot waits for.
            if ((outInts[0] & (1 << 1)) > 0)
            {
                isShootFinished = true;
            }

            // Bit 3 of word 0 is the zoom-finished event that setZoom waits for.
            if ((outInts[0] & (1 << 3)) > 0)
            {
                isZoomFinished = true;
            }

            // Bit 4 of word 0 means word 1 carries button state. Each button bit is logged, and
            // only the full shutter press (bit 5) changes state.
            if ((outInts[0] & (1 << 4)) > 0)
            {
                if ((outInts[1] & (1 << 0)) > 0)
                {
                    Log.Info("Camera button: LEFT");
                }

                if ((outInts[1] & (1 << 1)) > 0)
                {
                    Log.Info("Camera button: RIGHT");
                }

                if ((outInts[1] & (1 << 2)) > 0)
                {
                    Log.Info("Camera button: UP");
                }

                if ((outInts[1] & (1 << 3)) > 0)
                {
                    Log.Info("Camera button: DOWN");
                }

                if ((outInts[1] & (1 << 4)) > 0)
                {
                    Log.Info("Camera button: SHOOT_HALF");
                }

                if ((outInts[1] & (1 << 5)) > 0)
                {
                    Log.Info("Camera button: SHOOT_FULL");
                    isShootPressed = true;
                }

                if ((outInts[1] & (1 << 6)) > 0)
                {
                    Log.Info("Camera button: ZOOM_IN");
                }

                if ((outInts[1] & (1 << 7)) > 0)
                {
                    Log.Info("Camera button: ZOOM_OUT");
                }

                if ((outInts[1] & (1 << 8)) > 0)
                {
                    Log.Info("Camera button: SET");
                }

                if ((outInts[1] & (1 << 9)) > 0)
                {
                    Log.Info("Camera button: VIDEO");
                }

                if ((outInts[1] & (1 << 10)) > 0)
                {
                    Log.Info("Camera button: MENU");
                }
            }
        }

        /// <summary>
        /// Read-and-clear: a press latched by any earlier loadEvents call is returned once, then
        /// forgotten.
        /// </summary>
        public bool IsShootPressed()
        {
            bool res = isShootPressed;
            isShootPressed = false;
            return res;
        }

        public void updateAeAf()
        {
            int[] outData;
            psmNoDataCommand(PSmCmd.PTP_PSM_UpdateAEAF, out outData);
        }

        /// <summary>
        /// Called periodically; its loadEvents call is also what catches shutter presses for
        /// IsShootPressed.
        /// </summary>
        public virtual void updateParams()
        {
            loadEvents();
            Parameters.Zoom_Camera = getZoom();
            Parameters.BatteryLevel_Camera = LoadBatteryLevel();
        }

        /// <summary>
        /// Runs a camera command with no data phase and returns the five response parameters in
        /// pars.
        /// </summary>
        protected void psmNoDataCommand(PSmCmd cmd, out int[] pars)
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);

            UInt32[] parameters = { (uint)cmd };

            int retval = PtpAction((int)PtpActionType.NODATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, IntPtr.Zero, 0);
            pars = new int[5];
            // Copies all five 32-bit slots of the 20-byte response buffer.
            Marshal.Copy(data, pars, 0, 5);
            Marshal.FreeHGlobal(data);

            if (retval == 0)
            {
                throw new CamException(String.Format("psmNoDataCommand action failed: cmd - {0}, code - {1}", cmd, PTPRespCode));
            }
        }

        /// <summary>
        /// Reads a camera property with the GetProp sub-command, the property number and a count of
        /// 1, and returns the first 32-bit value of the reply.
        /// </summary>
        public int readPropety(UInt32 propId)
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 256;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            UInt32[] parameters = { (uint)PSmCmd.PTP_PSM_GetProp, propId, 1 };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);

            Marshal.FreeHGlobal(data);

            int[] outInts = new int[1];
            Marshal.Copy(buffer, outInts, 0, 1);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("readPropety failed: propId - {0}, code - {1}", propId, PTPRespCode));
            }

            return outInts[0];
        }

        /// <summary>
        /// Reads a property with the standard PTP GetDevicePropValue and returns the first 4 reply
        /// bytes as an int, whatever the property's real data type.
        /// </summary>
        public int readPTPPropety(UInt32 propId)
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 256;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            UInt32[] parameters = { propId };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetDevicePropValue, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);
            Marshal.FreeHGlobal(data);

            int[] outInts = new int[1];
            Marshal.Copy(buffer, outInts, 0, 1);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("readPTPPropety failed: propId - {0}, code - {1}", propId, PTPRespCode));
            }

            return outInts[0];
        }

        /// <summary>
        /// Runs one of the iterator methods to completion. Each yielded time is waited for in 50 ms
        /// sleeps, so delays round up to the next 50 ms step. Exceptions thrown inside the iterator
        /// come out of MoveNext here.
        /// </summary>
        public static void runContFunc(IEnumerable<DateTime> f)
        {
            var e = f.GetEnumerator();

            while (true)
            {
                if (!e.MoveNext()) break;
                var d = e.Current;

                while (DateTime.Now < d)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Sends the two enable commands one after the other.
        /// </summary>
        public void debugEnableKeyboard()
        {
            int[] outData;
            psmNoDataCommand(PSmCmd.PTP_PSM_EnableKbd, out outData);
            psmNoDataCommand(PSmCmd.PTP_PSM_EnableLCD, out outData);
        }

        public string getCamLog()
        {
            return getCamLogLU();
        }

        /// <summary>
        /// Has the camera write its log, then finds the object whose name ends in img_0002.jpg and
        /// downloads it whole as ASCII text. The object is left on the camera.
        /// </summary>
        protected string getCamLogLU()
        {
            Log.Debug("getCamLogLU: PTP_PSM_GetCamLog");
            int[] outData;
            psmNoDataCommand(PSmCmd.PTP_PSM_GetCamLog, out outData);

            Log.Debug("getCamLogLU: GetObjectHandles");
            UInt32[] objHandles = GetObjectHandles();
            List<FileInfo> ret = new List<FileInfo>();

            FileInfo camLogObj = default(FileInfo);
            bool cameraLogFound = false;
            foreach (var handle in objHandles)
            {
                var info = GetObjectInfo(handle);
                // The log is stored under this reserved JPEG name, which is why ClearFilesEscape
                // keeps it.
                if (info.fileName.EndsWith("img_0002.jpg", true, System.Threading.Thread.CurrentThread.CurrentCulture))
                {
                    camLogObj = info;
                    cameraLogFound = true;
                    break;
                }
            }
            if (!cameraLogFound)
            {
                Log.Debug("getCamLogLU: file not found");
                throw new CamException("getCamLog failed");
            }


            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);

            int bytes = camLogObj.fileSize;
            IntPtr data1 = Marshal.AllocHGlobal(bytes);

            UInt32[] parameters = { camLogObj.handle };
            Log.Debug("getCamLogLU: PTP_OC_GetObject");
            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.GetObject, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, data1, (uint)bytes);

            Marshal.FreeHGlobal(data);

            if (retval == 0)
            {
                Marshal.FreeHGlobal(data1);
                throw new CamException("getCamLogWIA failed");
            }

            byte[] outInts = new byte[camLogObj.fileSize];
            Marshal.Copy(data1, outInts, 0, camLogObj.fileSize);
            Marshal.FreeHGlobal(data1);
            return System.Text.Encoding.ASCII.GetString(outInts);

        }

        public void closeSession()
        {
            Log.Debug("close session");
            ptpDeviceLU.closesession();
        }

        /// <summary>
        /// Exceptions from closing the USB device are swallowed, so this can be called on a device
        /// that is already gone.
        /// </summary>
        public void closeDevice()
        {
            Log.Debug("close device");
            try
            {
                usbDevice.Close();
            }
            catch
            {
                //just ignore dispose exceptions
            }
        }

        /// <summary>
        /// Single gateway to the PTP transport; every camera transaction in this class passes
        /// through it.
        /// </summary>
        protected int PtpAction(int actType, UInt16 opCode, UInt32[] parms, uint numParms, byte[] writeData, uint writeDataLength, out UInt16 responseCode, IntPtr responseParams, IntPtr responseData, uint responseDataLen)
        {
            return ptpDeviceLU.PtpAction(actType, opCode, parms, numParms, writeData, writeDataLength, out responseCode, responseParams, responseData, responseDataLen);
        }

        /// <summary>
        /// Requires both the USB registry entry to be alive and the camera list to still hold this
        /// camera's ID.
        /// </summary>
        public bool isAlive()
        {
            return usbDevice.UsbRegistryInfo.IsAlive && CameraList.IsCamConnected(cameraInfo.ID);
        }

        // Live preview

        protected VideoSettings getVideoSettings()
        {
            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            int bufferLen = 2048;
            IntPtr buffer = Marshal.AllocHGlobal(bufferLen);

            // Fetches the live-view geometry; the reply is read straight into the VideoSettings
            // layout from a 2048-byte buffer.
            UInt32[] parameters = { (uint)PSmCmd.GetLiveImageSettings };

            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, (uint)bufferLen);
            VideoSettings vs = (VideoSettings)Marshal.PtrToStructure(buffer, typeof(VideoSettings));

            Marshal.FreeHGlobal(data);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("getVideoSettings failed: code - {0}", PTPRespCode));
            }

            return vs;
        }

        /// <summary>
        /// Starting at UInt32.MaxValue makes the first settings fetch always log the preview size.
        /// </summary>
        uint prev_preview_width = UInt32.MaxValue;
        uint prev_preview_height = UInt32.MaxValue;

        /// <summary>
        /// Returns one raw live-view frame. Video settings are reused for 3 seconds, so a
        /// resolution change can take that long to show up.
        /// </summary>
        public byte[] getRawLivePreview()
        {
            if (videoSettings == null || DateTime.Now - prevVideoSettingsUpdate > TimeSpan.FromSeconds(3))
            {
                videoSettings = getVideoSettings();
                prevVideoSettingsUpdate = DateTime.Now;
                if (videoSettings.live_image_width != prev_preview_width ||
                    videoSettings.live_image_height != prev_preview_height)
                {
                    prev_preview_width = videoSettings.live_image_width;
                    prev_preview_height = videoSettings.live_image_height;
                    Log.InfoFormat("VideoSettings: {0} {1}", prev_preview_width, prev_preview_height);
                }
            }

            UInt16 PTPRespCode;

            IntPtr data = Marshal.AllocHGlobal(20);
            // Six bytes per four pixels. For example, 360 by 240 gives 86400 * 6 / 4 = 129600
            // bytes.
            UInt32 bufferLen = videoSettings.live_image_width * videoSettings.live_image_height * 6 / 4;
            // 256 bytes of headroom in the receive buffer; only bufferLen bytes are copied out.
            UInt32 bufferLenMax = bufferLen + 256;
            IntPtr buffer = Marshal.AllocHGlobal((int)bufferLenMax);

            // The requested frame length travels as the third command parameter.
            UInt32[] parameters = { (uint)PSmCmd.GetLiveImage, 0, bufferLen };
            int retval = PtpAction((int)PtpActionType.GETDATA, (ushort)PTPOpCode.AKCMD, parameters, (uint)parameters.Length, null, 0, out PTPRespCode, data, buffer, bufferLenMax);
            Marshal.FreeHGlobal(data);

            byte[] outInts = new byte[bufferLen];
            Marshal.Copy(buffer, outInts, 0, (int)bufferLen);
            Marshal.FreeHGlobal(buffer);

            if (retval == 0)
            {
                throw new CamException(String.Format("getRawLivePreview failed: code - {0}", PTPRespCode));
            }

            return outInts;
        }

        /// <summary>
        /// Clamps an int to 0 to 255; for example, 300 becomes 255 and -7 becomes 0.
        /// </summary>
        protected byte clip(int x)
        {
            if (x > 255)
            {
                x = 255;
            }
            if (x < 0)
            {
                x = 0;
            }
            return (byte)x;
        }

        /// <summary>
        /// Converts one Y, U, V sample to three bytes at p using fixed-point arithmetic with 12
        /// fractional bits.
        /// </summary>
        protected unsafe void yuvToRgb(UInt32 y, int u, int v, byte* p)
        {
            // Luma is shifted up 12 bits so the chroma products can be added at the same scale;
            // adding 2048 before the right shift rounds to nearest.
            int t = (int)(y << 12);

            // The chroma bytes are reinterpreted as signed, so 200 becomes -56.
            u = (sbyte)u;
            v = (sbyte)v;

            *p = clip((t + 7258 * u + 2048) >> 12); p++;
            *p = clip((t - 1411 * u - 2925 * v + 2048) >> 12); p++;
            *p = clip((t + 5743 * v + 2048) >> 12); p++;
        }

        /// <summary>
        /// Unpacks a raw frame into a 24-bit bitmap, then scales it to a 4:3 image of bitmap_height
        /// times pic_size_factor. It needs videoSettings from a previous getRawLivePreview.
        /// </summary>
        public virtual unsafe Bitmap convertRawLivePreview(byte[] screen_buffer, float pic_size_factor)
        {
            // The bitmap is built from the cached settings, which must match the settings the
            // frame was fetched with.
            VideoSettings VS = videoSettings;
            Bitmap newBitmap = new Bitmap((int)VS.live_image_width, (int)VS.live_image_height, PixelFormat.Format24bppRgb);
            Rectangle rect = new Rectangle(0, 0, newBitmap.Width, newBitmap.Height);
            BitmapData bData = newBitmap.LockBits(rect, ImageLockMode.ReadWrite, newBitmap.PixelFormat);

            byte* bmp_ptr = (byte*)bData.Scan0.ToPointer();

            int imgWidth = newBitmap.Width;
            int p = 0;
            for (int y = 0; y < VS.live_image_height; y++)
            {
                byte* row = bmp_ptr + y * bData.Stride;

                // Each 6-byte group holds U, Y, V, Y, Y, Y and makes four pixels that share one U
                // and V. The loop walks the full buffer width so padding groups are still
                // consumed.
                for (int x = 0; x < VS.live_image_buffer_width; x += 4)
                {
                    // Format24bppRgb stores pixels as blue, green, red, three bytes each, so pixel
                    // x starts at x * 3 within the row.
                    byte* pixel = row + x * 3;
                    // Pixels past the image width are not written, keeping writes inside the row,
                    // while their bytes in the buffer are still skipped.
                    if (x < imgWidth)
                        yuvToRgb(screen_buffer[p + 1], screen_buffer[p + 0], screen_buffer[p + 2], pixel);
                    if (x + 1 < imgWidth)
                        yuvToRgb(screen_buffer[p + 3], screen_buffer[p + 0], screen_buffer[p + 2], pixel + 3);
                    if (x + 2 < imgWidth)
                        yuvToRgb(screen_buffer[p + 4], screen_buffer[p + 0], screen_buffer[p + 2], pixel + 6);
                    if (x + 3 < imgWidth)
                        yuvToRgb(screen_buffer[p + 5], screen_buffer[p + 0], screen_buffer[p + 2], pixel + 9);
                    p += 6;
                }
            }

            newBitmap.UnlockBits(bData);

            // The width is the height times 4/3. For example, bitmap_height 240 with factor 1
            // gives 320 by 240.
            int width = (int)Math.Round(VS.bitmap_height * 1.33333333 * pic_size_factor);
            int height = (int)(VS.bitmap_height * pic_size_factor);

            var resized = new Bitmap(width, height, newBitmap.PixelFormat);
            using (var g = Graphics.FromImage(resized))
                g.DrawImage(newBitmap, 0, 0, resized.Width, resized.Height);
            // Only the intermediate bitmap is disposed; the caller owns the returned bitmap and
            // must dispose it.
            newBitmap.Dispose();

            return resized;
        }
    }
}
