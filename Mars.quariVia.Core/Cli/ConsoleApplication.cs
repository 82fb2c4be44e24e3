/*
 * Runs a single headless capture. Run applies the profile, creates the source connector,
 * subscribes to controller events, initializes the controller and connects the source. When
 * preview starts, a wait handle is signalled and one capture goes to TWAIN or to a file. Started
 * waits up to five seconds for preview, then blocks until the capture completes, then stops the
 * controller. Capture state flows through isCapturing, and captureCompleted turns its changes to
 * false into a completion signal.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.CaptureDestinations;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.Cli
{
    [ServiceMeta(RegisterSelf = true)]
    public class ConsoleApplication : IService
    {
        private CommandLineParameters parameters;

        protected IImageSourceConnector imageSourceConnector;

        public bool IsTwainMode
        {
            get; private set;
        }

        public IMessagingService MessagingService
        {
            get; set;
        }

        public IProfilesService ProfilesService
        {
            get; set;
        }

        public IApplicationController ApplicationController
        {
            get; set;
        }
        public Func<bool, string, IImageSourceConnector> ImageSourceConnectorFactory
        {
            get; set;
        }

        public FileCaptureDestination FileCaptureDestination
        {
            get; set;
        }

        public TwainCaptureDestination TwainCaptureDestination
        {
            get; set;
        }

        public ClipboardCaptureDestination ClipboardCaptureDestination
        {
            get; set;
        }

        private readonly EventWaitHandle previewStarted = new AutoResetEvent(false);

        private readonly IObservable<Unit> captureCompleted;
        protected readonly Subject<bool> isCapturing = new Subject<bool>();

        public ConsoleApplication()
        {
            // Emits each time isCapturing changes to false; a first value of false also emits.
            // Replay(1) with AutoConnect(0) connects at once and keeps the last signal, so First()
            // in Started still returns if the capture ended earlier. Example: true, false, false
            // gives one signal.
            captureCompleted = isCapturing
                .DistinctUntilChanged()
                .Where(x => !x)
                .Select(_ => Unit.Default)
                .Replay(1)
                .AutoConnect(0);
        }

        public void Run(CommandLineParameters parameters)
        {
            this.parameters = parameters;
            IsTwainMode = parameters.Twain;
            ApplySettings();
            StartApplication();
        }

        private void ApplySettings()
        {
            if (!parameters.Profile.IsNullOrEmpty())
            {
                ProfilesService.Apply(parameters.Profile);
            }
        }

        private void StartApplication()
        {
            // Only MarsException is caught. It returns before Started, so the controller is not
            // stopped on this path.
            try
            {
                Starting();

                Start();
            }
            catch (MarsException e)
            {
                Log.Error(e.ToString());
                MessagingService.Error(Resources.Main_FatalError);
                return;
            }

            Started();
        }

        protected virtual void Starting()
        {
            CreateSourceConnector();

            // Subscriptions are made before Initialize and before connecting, so the first
            // PreviewStarted cannot be missed.
            ApplicationController.CaptureCompleted.Subscribe(OnCaptureCompleted);
            ApplicationController.PreviewStarted.Subscribe(_ => PreviewStarted());
            ApplicationController.Initialize();
        }

        protected virtual void Start()
        {
            ConnectToSource();
        }

        protected virtual void Started()
        {
            var timeout = TimeSpan.FromSeconds(5);
            // This AutoResetEvent is set in PreviewStarted; if five seconds pass without it, no
            // capture wait happens.
            bool started = previewStarted.WaitOne(timeout);
            if (started)
            {
                // Blocks with no timeout until a completion has been recorded.
                captureCompleted.First();
            }
            else
            {
                Log.Warn("Failed to start preview. Exiting.");
            }

            ApplicationController.Stop();
        }

        private void CreateSourceConnector()
        {
            // A null or empty source is logged as "current source".
            imageSourceConnector = ImageSourceConnectorFactory(true, parameters.Source);

            string source = parameters.Source.IsNullOrEmpty() ? "current source" : parameters.Source;
            Log.InfoFormat("Capturing from {0}", source);
        }

        private void PreviewStarted()
        {
            previewStarted.Set();
            CaptureInCurrentMode();
        }

        public void CaptureToFile()
        {
            CaptureImage(FileCaptureDestination);
        }

        public void CaptureToTwain()
        {
            CaptureImage(TwainCaptureDestination);
        }

        public void CaptureToClipboard()
        {
            CaptureImage(ClipboardCaptureDestination);
        }

        protected void CaptureInCurrentMode()
        {
            if (IsTwainMode)
            {
                CaptureToTwain();
                return;
            }

            CaptureToFile();
        }

        protected void CaptureImage(ICaptureDestination destination)
        {
            // capturing starts true, so if OnCaptureBefore or CaptureImage throws, the finally
            // block still publishes false and releases Started. A true result publishes false at
            // once; a false result leaves completion to CaptureCompleted through
            // OnCaptureCompleted.
            bool capturing = true; 
            try
            {
                OnCaptureBefore();
                capturing = ApplicationController.CaptureImage(destination);
            }
            finally
            {
                if (capturing)
                {
                    OnCaptureAfter();
                }
            }
        }

        protected void OnCaptureCompleted(CaptureResult result)
        {
            OnCaptureAfter();
        }

        protected void OnCaptureBefore()
        {
            isCapturing.OnNext(true);
        }

        protected void OnCaptureAfter()
        {
            isCapturing.OnNext(false);
        }


        protected void ConnectToSource()
        {
            imageSourceConnector.Connect();
        }
    }
}
