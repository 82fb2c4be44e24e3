/*
 * Drives a camera from two background threads that Start launches. SupervisorLoop runs MainLoop,
 * which opens a session, checks the PS module version, loads parameters and then polls the device,
 * while PreviewDecodeLoop turns raw preview frames into bitmaps. Capture, SetParam, Pause,
 * UpdateAeAf and EnableCameraChangeNotification only enqueue messages on commandQueue, which
 * MainLoop handles in order on its own thread. MainLoop hands the latest raw frame to the decode
 * thread through rawPreviewImage and wakes it with CmdNewFrame on previewCommandQueue. Shots and
 * zooms run as enumerators of DateTime deadlines that MainLoop steps between idle passes, and
 * errors set CameraError and end in Dispose, which posts CmdHalt to both queues and joins or
 * aborts the threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Mars.Common;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Ps.Camera;
using static Mars.quariVia.Ps.Camera.ParametersData;
using Mars.quariVia.Ps.Camera.Sys;

namespace Mars.quariVia.Ps
{
    public class PsCamera : AbstractCamera
    {
        #region Command messages

        /// <summary>
        /// Base of every message on both queues; the loops dispatch on the concrete type with is
        /// checks.
        /// </summary>
        protected class CmdMsgBase { }
        /// <summary>
        /// Posted only by Dispose, to both queues; each loop returns when it reads it.
        /// </summary>
        protected class CmdHalt : CmdMsgBase { }
        /// <summary>
        /// Carries no frame; on receiving it the decode thread reads the shared rawPreviewImage
        /// field.
        /// </summary>
        protected class CmdNewFrame : CmdMsgBase { }
        /// <summary>
        /// Makes DoShoot the active stepped operation in MainLoop.
        /// </summary>
        protected class CmdCapture : CmdMsgBase { }
        /// <summary>
        /// MainLoop casts Val to Int32 for Zoom_id and to String for every other handled id, so
        /// callers must box the matching type; a mismatch throws inside MainLoop and ends it
        /// through SupervisorLoop's handler.
        /// </summary>
        protected class CmdModifyParam : CmdMsgBase
        {
            public ParametersId ModifyId { get; private set; }
            public Object Val { get; private set; }

            public CmdModifyParam(ParametersId id, Object val)
            {
                ModifyId = id;
                Val = val;
            }
        }
        protected class CmdUpdateAeAf : CmdMsgBase { }
        /// <summary>
        /// Flag true stops MainLoop from fetching new preview frames; false resumes fetching.
        /// </summary>
        protected class CmdFreezePreview : CmdMsgBase
        {
            public bool Flag { get; private set; }

            public CmdFreezePreview(bool freeze)
            {
                Flag = freeze;
            }
        }
        /// <summary>
        /// Sets cameraChangeNotificationEnabled on the camera thread; enabling also calls
        /// CameraVoidModification at once.
        /// </summary>
        protected class CmdEnableParamChangeNotification : PsCamera.CmdMsgBase
        {
            public bool Enable { get; private set; }
            public CmdEnableParamChangeNotification(bool enable)
            {
                Enable = enable;
            }
        }
        #endregion

        /// <summary>
        /// Written by MainLoop once init has finished and read by GetCameraInfo from other threads;
        /// they stay empty until then.
        /// </summary>
        protected volatile string cameraModel = "";
        protected volatile string firmwareVersion = "";
        protected volatile string moduleVersion = "";

        /// <summary>
        /// Set by the first Dispose(bool) call so that later calls return early.
        /// </summary>
        private volatile bool disposed = false;

        protected CameraInfo cameraInfo;
        /// <summary>
        /// Latest frame from getRawLivePreview, written by MainLoop and read by PreviewDecodeLoop;
        /// prevRawPreviewImage holds the last array decoded, compared by reference so the same
        /// frame is not decoded twice.
        /// </summary>
        protected byte[] rawPreviewImage;
        protected byte[] prevRawPreviewImage;
        /// <summary>
        /// Written only on the camera thread, by CmdFreezePreview and by DoShoot around a shot;
        /// while true no preview frames are fetched.
        /// </summary>
        protected bool freezePreview;

        /// <summary>
        /// Read only by MainLoop, without blocking; filled by the public methods and Dispose.
        /// </summary>
        protected CommandQueue<CmdMsgBase> commandQueue = new CommandQueue<CmdMsgBase>();
        /// <summary>
        /// Read by PreviewDecodeLoop with a blocking Get; MainLoop posts CmdNewFrame and Dispose
        /// posts CmdHalt.
        /// </summary>
        protected CommandQueue<CmdMsgBase> previewCommandQueue = new CommandQueue<CmdMsgBase>();

        /// <summary>
        /// Set by Dispose and checked only on entry to SupervisorLoop and MainLoop, so a loop
        /// already running stops through CmdHalt instead.
        /// </summary>
        protected volatile bool isHaltMode = false;

        /// <summary>
        /// Created by InitDevice at the start of MainLoop on the supervisor thread; every device
        /// call goes through it.
        /// </summary>
        private CamBase theCamera;

        protected Thread supervisorLoopThread;
        protected Thread previewDecodeThread;

        /// <summary>
        /// Components of the minimum PS module version, compared in order with the dotted version
        /// MainLoop reads from the camera.
        /// </summary>
        private readonly int[] minRequiredPsModuleVer = new[] { 2, 1, 4 };

        /// <summary>
        /// Shooting modes MainLoop accepts while polling; any other mode ends the session with
        /// IncorrectMode.
        /// </summary>
        protected ShootingMode[] acceptableCamModes;

        #region Threads

        /// <summary>
        /// Thread body that runs MainLoop and converts the exceptions escaping it into a
        /// CameraError before scheduling teardown.
        /// </summary>
        protected void SupervisorLoop()
        {
            if (isHaltMode)
            {
                return;
            }

            try
            {
                MainLoop();
            }
            catch (CamBase.LowBatteryLevelException)
            {
                // This exception type is reported as LowBatteryLevel directly, without the
                // liveness check below.
                Log.Error("Low battery level");
                CameraError = CameraError.LowBatteryLevel;
                DisposeMe();
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Exception in main loop: {0}", e.Message));
                Log.Error(e.StackTrace);

                // Polls isAlive up to 16 times, 500 ms apart (about 8 s), stopping at the first
                // false. FatalError is set only when all 16 checks succeed; a camera that stops
                // answering leaves CameraError as it was.
                bool alive = true;
                for (int i = 0; i < 16 && (alive = theCamera.isAlive()); ++i)
                    Thread.Sleep(500);

                if (alive)
                {
                    Log.Error("Camera fatal error");
                    CameraError = CameraError.FatalError;
                }
                DisposeMe();
            }
        }

        /// <summary>
        /// Runs Dispose(true) on a new background thread, so the supervisor thread can return right
        /// after calling it while the teardown thread joins it for up to 5 s, instead of skipping
        /// it as its own thread.
        /// </summary>
        protected void DisposeMe()
        {
            var thread = new Thread(() =>
            {
                Dispose(true);
            }) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Reuses the ParametersData that the constructor built with CamBase.InitParams.
        /// </summary>
        protected void InitDevice()
        {
            theCamera = CamBase.MakeCamera(cameraInfo, ParametersData);
        }

        /// <summary>
        /// Runs until CmdHalt, an old module or a wrong shooting mode. Init steps go in a fixed
        /// order: session, version info and module check, wait for record mode, parameter load,
        /// camera log, file cleanup; then the polling loop starts.
        /// </summary>
        protected void MainLoop()
        {
            if (isHaltMode)
            {
                return;
            }

            InitDevice();

            Log.Info("begin camera init");

            Log.Info("Open session");
            theCamera.OpenSession();

            Log.Info("camera init: load camera version info");
            theCamera.loadCameraVersionsInfo();

            Log.InfoFormat("ps module version: {0}", theCamera.CamPSmVersion);
            // Takes the text before the first space and splits it on dots, e.g. "2.1.5 x" gives
            // "2", "1", "5"; int.Parse throws on a non-numeric part, which SupervisorLoop catches.
            var modVerString = theCamera.CamPSmVersion.Split(' ').First().Split('.');
            // Zip pairs components with the minimum up to the shorter length, SkipWhile drops
            // equal pairs and the first differing pair decides. Traced: 2.1.3 differs first at
            // (3,4) with hig false and is rejected; 2.2.0 differs at (2,1) and is accepted; 2.1.4
            // and 2.1 have no difference and are accepted.
            var firstDifference =
                modVerString.Zip(minRequiredPsModuleVer, (s, p) =>
                {
                    var curVer = int.Parse(s);
                    return new { cv = curVer, pv = p, hig = curVer > p };
                }).SkipWhile(cvtv => cvtv.cv == cvtv.pv)
                .FirstOrDefault();

            if (firstDifference != null && !firstDifference.hig)
            {
                Log.Error("Old ps module version");
                CameraError = CameraError.OldPSModule;
                DisposeMe();
                return;
            }

            Log.Info("camera init: wait for rec mode");
            theCamera.waitForRec();

            Log.Info("camera init: load params");
            theCamera.Parameters.Loading = true;
            theCamera.loadParams();
            theCamera.Parameters.Loading = false;

            // Only a CamException from the log download is absorbed, so init continues; other
            // exception types still reach SupervisorLoop.
            try
            {
                string r = theCamera.getCamLog();
                Log.Info("camera log:\n" + r);
            }
            catch(CamBase.CamException)
            {
                Log.Error("camera log downloading failed");
            }

            Log.Info("camera init: clear old files");
            theCamera.clearFiles();

            // Minimum interval between preview fetches, read once after init.
            var prevFrameTimeout = theCamera.PreviewFrameTimeout;

            cameraModel = cameraInfo.Name;
            firmwareVersion = theCamera.CamFirmwareVersion;
            moduleVersion = theCamera.CamPSmVersion;

            // pollTimeoutCmd is the running shot or zoom and pollTimeoutVal the time before which
            // its next step must not run; while it is non-null the queue is not read and parameter
            // polling is skipped.
            IEnumerator<DateTime> pollTimeoutCmd = null;
            var pollTimeoutVal = DateTime.Now;

            // Time of the last updateParams poll; polls run about every 2 s.
            var paramsLastUpdate = DateTime.Now;

            // MinValue makes the first idle pass fetch a preview frame at once.
            var lastFrame = DateTime.MinValue;
            // Starting from Unknown, the first poll logs the battery level unless it is also
            // Unknown.
            var prevBattLevel = BatteryLevel.Unknown;
            while (true)
            {
                // A null command means an idle pass: the 20 ms sleep, preview fetch, stepping the
                // active operation and polling all happen in this branch, so queued commands wait
                // until a running operation finishes.
                var command = pollTimeoutCmd == null ? commandQueue.TryGet() : null;
                if (command == null)
                {
                    Thread.Sleep(20);
                    //previev
                    if (!freezePreview && DateTime.Now - lastFrame > prevFrameTimeout)
                    {
                        // Replaces the shared array; the decode thread detects the new frame by
                        // reference.
                        rawPreviewImage = theCamera.getRawLivePreview();
                        previewCommandQueue.Put(new CmdNewFrame());
                        lastFrame = DateTime.Now;
                    }

                    //pollTimeoutCmd
                    if (pollTimeoutCmd != null && DateTime.Now > pollTimeoutVal)
                    {
                        if (!pollTimeoutCmd.MoveNext())
                        {
                            pollTimeoutCmd = null;
                        }
                        else
                        {
                            pollTimeoutVal = pollTimeoutCmd.Current;
                        }
                    }

                    if (pollTimeoutCmd == null)
                    {
                        //controls polling
                        if (DateTime.Now - paramsLastUpdate > TimeSpan.FromSeconds(2))
                        {
                            theCamera.updateParams();

                            if (theCamera.Parameters.BatteryLevel_Gui != prevBattLevel)
                            {
                                prevBattLevel = theCamera.Parameters.BatteryLevel_Gui;
                                Log.InfoFormat("Battery level: {0}", prevBattLevel);
                            }

                            // After OnShootButtonPressed the thread sleeps 1 s, holding up preview
                            // and command handling for that time.
                            if (theCamera.IsShootPressed())
                            {
                                OnShootButtonPressed();
                                Thread.Sleep(1000);
                            }

                            // A mode outside acceptableCamModes closes the session, schedules
                            // teardown and returns normally, so SupervisorLoop's handlers do not
                            // run.
                            if (!acceptableCamModes.Contains(theCamera.Parameters.ShootingMode_Camera))
                            {
                                Log.ErrorFormat("Incorrect camera mode: {0}", theCamera.Parameters.ShootingMode_Camera);
                                CameraError = CameraError.IncorrectMode;
                                theCamera.closeSession();
                                DisposeMe();
                                return;
                            }
                            // Stamped after the whole poll, including any 1 s sleep, so the next
                            // poll comes 2 s after this one ends.
                            paramsLastUpdate = DateTime.Now;
                        }
                    }
                }
                else
                {
                    //halt
                    if (command is CmdHalt)
                    {
                        // CmdHalt is read only when no shot or zoom is running, so halting waits
                        // for it; returning here lets the join in Dispose succeed instead of
                        // aborting the thread.
                        theCamera.closeSession();
                        return; //it's the last command
                    }

                    //capture
                    if (command is CmdCapture)
                    {
                        Log.Debug("Capture msg");
                        // DoShoot runs lazily: this first MoveNext executes it up to its first
                        // yield, freezing preview; if nothing is yielded, the shot has already
                        // finished and OnCaptureCompleted has been raised.
                        pollTimeoutCmd = DoShoot().GetEnumerator();
                        if (!pollTimeoutCmd.MoveNext())
                        {
                            pollTimeoutCmd = null;
                        }
                        else
                        {
                            pollTimeoutVal = pollTimeoutCmd.Current;
                        }
                    }

                    //modify param
                    if (command is CmdModifyParam)
                    {
                        var cmdModifyParam = (CmdModifyParam)command;
                        // Each case stores the value on Parameters; an id not listed stores
                        // nothing but still reaches setParam below.
                        switch (cmdModifyParam.ModifyId)
                        {
                            case ParametersId.FlashMode_id:
                                theCamera.Parameters.FlashMode_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.FocusingZone_id:
                                theCamera.Parameters.FocusingZone_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.ImageQuality_id:
                                theCamera.Parameters.ImageQuality_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.ISOSpeed_id:
                                theCamera.Parameters.ISOSpeed_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.MeteringType_id:
                                theCamera.Parameters.MeteringType_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.Resolution_id:
                                theCamera.Parameters.Resolution_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.WhiteBalance_id:
                                theCamera.Parameters.WhiteBalance_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.Zoom_id:
                                theCamera.Parameters.Zoom_Gui = (Int32)cmdModifyParam.Val;
                                break;
                            case ParametersId.Av_id:
                                theCamera.Parameters.Av_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.Tv_id:
                                theCamera.Parameters.Tv_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.ExpComp_id:
                                // ExpComp is stored only for ExpAndFlash or ExpOnly and FlashComp
                                // only for ExpAndFlash; otherwise the value is dropped but
                                // setParam still runs.
                                if (theCamera.Parameters.ManualExpositionType == ManualExpositionSupportLevel.ExpAndFlash ||
                                    theCamera.Parameters.ManualExpositionType == ManualExpositionSupportLevel.ExpOnly)
                                {
                                    theCamera.Parameters.ExpComp_Gui = (String)cmdModifyParam.Val;
                                }
                                break;
                            case ParametersId.FlashComp_id:
                                if (theCamera.Parameters.ManualExpositionType == ManualExpositionSupportLevel.ExpAndFlash)
                                {
                                    theCamera.Parameters.FlashComp_Gui = (String)cmdModifyParam.Val;
                                }
                                break;
                            case ParametersId.RedEyeComp_id:
                                theCamera.Parameters.RedEyeCorr_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.RedEyeLamp_id:
                                theCamera.Parameters.RedEyeLamp_Gui = (String)cmdModifyParam.Val;
                                break;
                            case ParametersId.FlashPower_id:
                                theCamera.Parameters.FlashPower_Gui = (String)cmdModifyParam.Val;
                                break;
                        }

                        // Zoom runs as a stepped operation through pollTimeoutCmd, like a shot;
                        // every other id is written in one setParam call.
                        if (cmdModifyParam.ModifyId == ParametersId.Zoom_id)
                        {
                            pollTimeoutCmd = theCamera.setZoomFromParam().GetEnumerator();
                            if (!pollTimeoutCmd.MoveNext())
                            {
                                pollTimeoutCmd = null;
                            }
                            else
                            {
                                pollTimeoutVal = pollTimeoutCmd.Current;
                            }
                        }
                        else
                        {
                            theCamera.setParam(cmdModifyParam.ModifyId);
                        }

                        // With notifications on, CameraVoidModification runs after each parameter
                        // change.
                        if (cameraChangeNotificationEnabled)
                        {
                            theCamera.Parameters.CameraVoidModification();
                        }
                    }

                    //update ae/af
                    if (command is CmdUpdateAeAf)
                    {
                        theCamera.updateAeAf();
                    }

                    //freeze preview
                    if (command is CmdFreezePreview)
                    {
                        // DoShoot also writes this flag and sets it false when a shot ends,
                        // whatever an earlier Pause(true) set.
                        freezePreview = ((CmdFreezePreview)command).Flag;
                    }

                    //Enable Parameters change notification
                    if (command is CmdEnableParamChangeNotification)
                    {
                        cameraChangeNotificationEnabled = ((CmdEnableParamChangeNotification)command).Enable;
                        if (cameraChangeNotificationEnabled)
                        {
                            theCamera.Parameters.CameraVoidModification();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In this class the flag is written only by MainLoop when it dequeues this message.
        /// </summary>
        public override void EnableCameraChangeNotification(bool enable)
        {
            commandQueue.Put(new CmdEnableParamChangeNotification(enable));
        }

        /// <summary>
        /// Iterator that freezes preview, makes sure AppInfo.TempDir exists, then relays each
        /// deadline from shootAllActions to MainLoop. file_name is filled through the callback
        /// during those steps and handed to OnCaptureCompleted after the last one; if a step
        /// throws, neither the unfreeze nor the event runs.
        /// </summary>
        protected IEnumerable<DateTime> DoShoot()
        {
            string file_name = "";

            freezePreview = true;
            var fileNameCallback = new Action<string>((s) => { file_name = s; });
            var path = AppInfo.TempDir;
            Log.Debug("DoShoot: Pre Directory.Exists");
            if (!Directory.Exists(path))
            {
                Log.Debug("DoShoot: CreateDirectorys");
                Directory.CreateDirectory(path);
            }
            var shootPoll = theCamera.shootAllActions(path, fileNameCallback);
            using (var x = shootPoll.GetEnumerator())
            {
                while (x.MoveNext())
                {
                    yield return x.Current;
                }
            }
            freezePreview = false;
            OnCaptureCompleted(file_name, null);
        }

        /// <summary>
        /// Blocks on previewCommandQueue; for each CmdNewFrame it decodes whatever rawPreviewImage
        /// holds at that moment, unless that array was already decoded. Several CmdNewFrame for one
        /// frame decode it once, and a frame replaced before this thread runs is skipped.
        /// </summary>
        protected void PreviewDecodeLoop()
        {
            while (true)
            {
                var message = previewCommandQueue.Get();
                if (message is CmdHalt)
                {
                    return;
                }

                if (message is CmdNewFrame)
                {
                    try
                    {
                        if (prevRawPreviewImage != rawPreviewImage)
                        {
                            Bitmap bmp = theCamera.convertRawLivePreview(rawPreviewImage, 2.0f);
                            prevRawPreviewImage = rawPreviewImage;
                            OnNewFrame(bmp);
                        }
                    }
                    catch { } // May happen when init.
                }
            }
        }
        #endregion

        /// <summary>
        /// Prepares the threads and parameter data but starts nothing; Start runs the loops. With
        /// AppInfo.IsID only AUTO and PROGRAM are accepted, otherwise AV, TV and MANUAL too.
        /// </summary>
        public PsCamera(CameraInfo info)
        {
            CameraError = CameraError.None;
            ControlRecPause = false;

            supervisorLoopThread = new Thread(SupervisorLoop) { IsBackground = true };
            previewDecodeThread = new Thread(PreviewDecodeLoop) { IsBackground = true };
            acceptableCamModes = AppInfo.IsID
                            ? new[] { ShootingMode.AUTO, ShootingMode.PROGRAM }
                            : new[]
                            {
                                ShootingMode.AUTO, ShootingMode.PROGRAM,
                                ShootingMode.AV,
                                ShootingMode.TV, ShootingMode.MANUAL
                            };

            // ParametersData is built here from the camera type so it already exists when
            // InitDevice hands it to CamBase.MakeCamera.
            cameraInfo = info;
            ParametersData = CamBase.InitParams(cameraInfo.CameraType);
        }

        public override string DisplayName
        {
            get { return cameraInfo.Name; }
        }

        public override string ID
        {
            get { return cameraInfo.ID; }
        }

        public override void Capture()
        {
            Log.Debug("Camera.Capture");
            commandQueue.Put(new CmdCapture());
        }

        public override void UpdateAeAf()
        {
            commandQueue.Put(new CmdUpdateAeAf());
        }

        public override void SetParam(ParametersId id, Object value)
        {
            commandQueue.Put(new CmdModifyParam(id, value));
        }

        /// <summary>
        /// Yields empty strings until MainLoop has finished init.
        /// </summary>
        public override void GetCameraInfo(out string camModel, out string firmwareVer, out string moduleVer)
        {
            camModel = cameraModel;
            firmwareVer = firmwareVersion;
            moduleVer = moduleVersion;
        }

        /// <summary>
        /// SuppressFinalize keeps the finalizer from calling Dispose(false) after this teardown.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each Thread object can be started once, so a second Start throws ThreadStateException.
        /// </summary>
        public override void Start()
        {
            supervisorLoopThread.Start();
            previewDecodeThread.Start();
        }

        /// <summary>
        /// Empty; the loops end only through Dispose or an exit from MainLoop.
        /// </summary>
        public override void Stop()
        {
        }

        /// <summary>
        /// Queued like other commands, so it takes effect only after any running shot or zoom.
        /// </summary>
        public override void Pause(bool pause)
        {
            commandQueue.Put(new CmdFreezePreview(pause));
        }

        /// <summary>
        /// Sets isHaltMode, posts CmdHalt to both queues, waits for each thread and finally raises
        /// OnDisposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;

            isHaltMode = true;

            commandQueue.Put(new CmdHalt());
            previewCommandQueue.Put(new CmdHalt());

            // A thread that is not alive (including one never started) or is the calling thread is
            // skipped, since a thread cannot join itself; otherwise it gets 5 s to return before
            // Thread.Abort.
            Action<Thread> softKillThread = (thread) =>
            {
                if (thread.IsAlive && System.Threading.Thread.CurrentThread.ManagedThreadId != thread.ManagedThreadId)
                {
                    if (!thread.Join(5000))
                    {
                        thread.Abort();
                    }
                }
            };

            softKillThread(supervisorLoopThread);
            softKillThread(previewDecodeThread);

            // Raised once both threads have ended, been aborted, or been skipped as not alive or
            // as the caller.
            OnDisposed();
        }

        /// <summary>
        /// Runs the same teardown as Dispose when the object was never disposed.
        /// </summary>
        ~PsCamera()
        {
            Dispose(false);
        }
    }
}
