/*
 * Runs the Ps main window on top of CoreMainFormPresenterBase. It builds the main menu, which is
 * also used as the preview's context menu, the command buttons, the preview panel and the zoom
 * control. It also keeps their enabled state in line with the camera connection and the capture
 * state. Starting subscribes to the controller's connection, preview, reconnect, capture-request
 * and capture-completed streams on the UI scheduler, and Start connects to the camera. A capture
 * disables the interface, runs the voice informant off the UI thread, then captures through the
 * controller. Messages from other instances are passed to the window's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.Common.Logging;
using Mars.quariVia.Core;
using Mars.quariVia.Core.CaptureDestinations;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Processors;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.Tlc;
using Mars.quariVia.Core.UI;
using Mars.quariVia.Core.UI.HotKeys;
using Mars.quariVia.Core.UI.InfoBar;
using Mars.quariVia.Ps.Gui.Properties;
using CoreResources = Mars.quariVia.Core.Properties.Resources;
using CoreSettings = Mars.quariVia.Core.Properties.Settings;

namespace Mars.quariVia.Ps.Gui
{
	/// <summary>
	///   Presenter of the Ps main form: menus, command buttons, live view and capture
	/// </summary>
	internal class MainFormPresenter : CoreMainFormPresenterBase, IUICommandsHandler, IMessageHandler
	{
		/// <summary>
		/// The self-timer's delay in seconds. It is used for the menu text, the on-screen timer and
		/// the capture delay, so the three always agree.
		/// </summary>
		private const int SelfTimerSeconds = 10;

		private readonly ApplicationController controller;
		private readonly ZoomControl zoomControl;
		private readonly Func<IPreviewContainer, CommonInfoUpdater> commonInfoUpdaterFactory;
		private readonly Func<List<MenuItemAdapter>, IHotKeyValidator> hotKeyValidatorFactory;
		private readonly Func<BatteryLevelInfoUpdater> batteryLevelInfoUpdaterFactory;

		private PreviewPanel previewPanel;
		private CommonInfoUpdater commonInfoUpdater;
		private BatteryLevelInfoUpdater batteryLevelInfoUpdater;
		private MenuItemAdapter miCameraSettings;
		private MenuItemAdapter miUpdateAeAf;
		private MenuItemAdapter miSelectCamera;
		private MenuItemAdapter miExposureWarning;
		private MenuItemAdapter miPreviewWindow;
		private MenuItemAdapter miTimeLapse;
		private MenuItemAdapter miSelfTimer;
		private MenuItemAdapter miExternalTools;
		private CommandLink btnUpdateAeAf;
		private CommandLink btnCameraSettings;
		/// <summary>
		/// Mirrors CameraSettingsUI.FormVisible, which is subscribed in CustomizeUI, so
		/// ToggleCameraSettings knows whether to close or to open the form.
		/// </summary>
		private bool cameraSettingsVisible;
		/// <summary>
		/// True from the start of a self-timer countdown until its capture fires, so that further
		/// clicks start no second countdown.
		/// </summary>
		private bool selfTimerRunning;
		/// <summary>
		/// Kept so the reconnect-on-ready subscription can be ended when the form closes.
		/// </summary>
		private IDisposable cameraReady;

		public MainFormPresenter(ApplicationController controller, ZoomControl zoomControl,
			Func<IPreviewContainer, CommonInfoUpdater> commonInfoUpdaterFactory,
			Func<List<MenuItemAdapter>, IHotKeyValidator> hotKeyValidatorFactory,
			Func<BatteryLevelInfoUpdater> batteryLevelInfoUpdaterFactory)
		{
			this.controller = controller;
			this.zoomControl = zoomControl;
			this.commonInfoUpdaterFactory = commonInfoUpdaterFactory;
			this.hotKeyValidatorFactory = hotKeyValidatorFactory;
			this.batteryLevelInfoUpdaterFactory = batteryLevelInfoUpdaterFactory;
		}

		#region Dependencies

		public ICameraSettingsUI CameraSettingsUI { get; set; }

		public ICameraSelector CameraSelector { get; set; }

		public ITimeLapseCaptureUI TimeLapseCaptureUI { get; set; }

		public ITimerService TimerService { get; set; }

		public IPreviewWindow PreviewWindow { get; set; }

		public IBackgroundCorrectionOptions BackgroundCorrectionOptions { get; set; }

		public IExternalToolsService ExternalToolsService { get; set; }

		public ICameraList CameraList { get; set; }

		#endregion Dependencies

		/// <summary>
		/// Capture is possible only with a connected camera and no capture in progress.
		/// UpdateInterface combines this with its enable flag.
		/// </summary>
		protected override bool IsCaptureEnabled
		{
			get { return controller.IsCameraConnected && !isCapturingLatest; }
		}

		#region Menu and buttons

		protected override void BuildMainMenu()
		{
			miCaptureToFile = Item("Capture to &file", (s, e) => CaptureToFile());
			miCaptureToFile.ShortcutKeys = Keys.F5;
			miCaptureToClipboard = Item("Capture to &clipboard", (s, e) => CaptureToClipboard());
			miCaptureToTwain = Item("Capture to &TWAIN", (s, e) => CaptureToTwain());
			miTimeLapse = Item("T&ime-lapse capture...", (s, e) => TimeLapseCaptureUI.Show());
			// The delay is built into the text, for example "&Self-timer capture (10 s)".
			miSelfTimer = Item("&Self-timer capture (" + SelfTimerSeconds + " s)", (s, e) => StartSelfTimer());

			miSelectCamera = Item("&Select camera...", (s, e) => CameraSelector.SelectCamera());
			miCameraSettings = Item("Camera &settings", (s, e) => ToggleCameraSettings());
			miUpdateAeAf = Item("&Update AE/AF", (s, e) => UpdateAeAf());
			miExposureWarning = Item("&Exposure warning", (s, e) => ToggleExposureWarning());

			miNewProfile = Item("&New profile...", (s, e) => NewProfile());
			miUpdateProfile = Item("&Update profile", (s, e) => UpdateProfile());
			miProfileManager = Item("Profile &manager...", (s, e) => ShowProfileManager());

			miOptions = Item("&Options...", OnOptionsClick);
			miProcessingSettings = Item("&Processing settings...", (s, e) => ShowProcessingSettings());
			// The external tools entry is filled each time it opens. The empty placeholder item
			// gives it a child, so it is built as a submenu, and FillExternalTools clears it away.
			miExternalTools = Item("E&xternal tools", null);
			miExternalTools.Items.Add(new MenuItemAdapter(""));
			miAdminLockSettings = Item(CoreResources.Main_BlockParameters, (s, e) => ToggleLockedMode());
			miAdminPassword = Item("Administrator &password...", (s, e) => ChangePassword());
			miLockOnExit = Item("&Lock on exit", (s, e) => ToggleLockOnExit());

			miWindowMode = Item("&Window mode", (s, e) => SetCompactMode(false));
			miCompactMode = Item("&Compact mode", (s, e) => SetCompactMode(true));
			miPreviewWindow = Item("&Preview window", (s, e) => PreviewWindow.SetVisible(!miPreviewWindow.Checked));

			MenuItemAdapter miHelp = Item("&Help", (s, e) => HelpServiceFactory().ShowHelpContent());
			miHelp.ShortcutKeys = Keys.F1;

			menuItems = new List<MenuItemAdapter>
				{
					Menu("&File", miCaptureToFile, miCaptureToClipboard, miCaptureToTwain, new MenuItemSeparator(),
						miTimeLapse, miSelfTimer, new MenuItemSeparator(), Item("E&xit", OnExitClick)),
					Menu("&Camera", miSelectCamera, miCameraSettings, miUpdateAeAf, new MenuItemSeparator(),
						Item("Rotate &left", (s, e) => controller.RotateLeft()),
						Item("Rotate &right", (s, e) => controller.RotateRight()),
						Item("Reset r&otation", (s, e) => controller.RotationReset()),
						new MenuItemSeparator(), miExposureWarning),
					Menu("&Profiles", miNewProfile, Item("&Select profile...", (s, e) => ShowSelectProfileMenu()),
						miUpdateProfile, miProfileManager),
					Menu("&Tools", miOptions, miProcessingSettings,
						Item("&Background correction...", (s, e) => BackgroundCorrectionOptions.Show(controller.ApplyBackgroundProcessingSettings)),
						miExternalTools, new MenuItemSeparator(), miAdminLockSettings, miAdminPassword, miLockOnExit),
					Menu("&View", miWindowMode, miCompactMode, new MenuItemSeparator(), miPreviewWindow),
					Menu("&Help", miHelp,
						Item("Send &error report...", (s, e) => HelpServiceFactory().SendErrorReport()),
						Item("Check for &updates", (s, e) => UpdaterServiceFactory().CheckUpdate(false)),
						Item("&About...", (s, e) => AboutServiceFactory().Show()))
				};

			// The items are added to the form's menu strip. CreateMainPanel later builds the
			// context menu from the same menuItems, so BuildMainMenu must run first.
			mainForm.MainMenu.Items.AddRange(menuItems.Select(x => x.GetToolStripItem()).ToArray());
			var toolsMenu = (ToolStripMenuItem)miExternalTools.GetToolStripItem();
			// The tools submenu is rebuilt on every opening, so changes to the saved tools show up
			// without rebuilding the menu. An entry without a handler is added disabled.
			toolsMenu.DropDownOpening += (s, e) => FillExternalTools(toolsMenu.DropDownItems.Clear, (text, onClick) => toolsMenu.DropDownItems.Add(text, null, onClick).Enabled = onClick != null);
		}

		private static MenuItemAdapter Item(string text, EventHandler onClick)
		{
			return new MenuItemAdapter(text, null, onClick);
		}

		private static MenuItemAdapter Menu(string text, params MenuItemAdapter[] items)
		{
			var menu = new MenuItemAdapter(text);
			menu.Items.AddRange(items);
			return menu;
		}

		protected override List<ButtonInfo> GetButtons()
		{
			// The third argument receives the created button. It is kept in a field because
			// UpdateInterface sets its Enabled state, so the buttons must exist before
			// UpdateInterface first runs. Every button except Processing settings also goes
			// through ConfigureDynamicButton with its Show setting.
			return new List<ButtonInfo>
				{
					new ButtonInfo(CoreResources.Main_CaptureToTwain, (s, e) => CaptureToTwain(), b => { btnCaptureToTwain = b; ConfigureDynamicButton(b, x => x.ShowCaptureToTwainButton); }),
					new ButtonInfo(CoreResources.Main_CaptureToFile, (s, e) => CaptureToFile(), b => { btnCaptureToFile = b; ConfigureDynamicButton(b, x => x.ShowCaptureToFileButton); }),
					new ButtonInfo("Capture to clipboard", (s, e) => CaptureToClipboard(), b => { btnCaptureToClipboard = b; ConfigureDynamicButton(b, x => x.ShowCaptureToClipboardButton); }),
					new ButtonInfo("Update AE/AF", (s, e) => UpdateAeAf(), b => { btnUpdateAeAf = b; ConfigureDynamicButton(b, x => x.ShowUpdateAeAfButton); }),
					new ButtonInfo("Camera settings", (s, e) => ToggleCameraSettings(), b => { btnCameraSettings = b; ConfigureDynamicButton(b, x => x.ShowCameraSettingsButton); }),
					new ButtonInfo(CoreResources.Main_Profile, (s, e) => ShowSelectProfileMenu(), b => { btnSelectProfile = b; ConfigureDynamicButton(b, x => x.ShowProfileButton); }),
					new ButtonInfo("Processing settings", (s, e) => ShowProcessingSettings(), b => btnProcessingSettings = b),
					new ButtonInfo("Close", OnExitClick, b => { btnClose = b; ConfigureDynamicButton(b, x => x.ShowCloseButton); })
				};
		}

		protected override Control CreateMainPanel()
		{
			previewPanel = new PreviewPanel();
			// The context menu reuses the main menu's items as MenuItem objects, so both menus run
			// the same handlers.
			previewPanel.ContextMenu = new ContextMenu(menuItems.Select(x => x.GetMenuItem()).ToArray());
			MenuItem toolsItem = miExternalTools.GetMenuItem();
			// The same refill as the menu strip does on DropDownOpening, done here for the context
			// menu's copy of the tools submenu.
			toolsItem.Popup += (s, e) => FillExternalTools(toolsItem.MenuItems.Clear, (text, onClick) => toolsItem.MenuItems.Add(text, onClick).Enabled = onClick != null);
			previewPanel.Resize += (s, e) => UpdateInfo();
			previewPanel.FrameSizeChanged += (s, e) => UpdateInfo();
			// Each preview frame goes both to the panel and to the separate preview window.
			controller.NextPreviewFrame.Subscribe(previewPanel.ShowFrame);
			controller.NextPreviewFrame.Subscribe(PreviewWindow.ShowImage);
			return previewPanel;
		}

		protected override void CustomizeUI(IMainForm form)
		{
			zoomControl.Dock = DockStyle.Bottom;
			zoomControl.Step = Settings.Default.ZoomStep;
			zoomControl.StepLarge = Settings.Default.ZoomStepLarge;
			mainForm.MainPanel.Controls.Add(zoomControl);

			// The info updater needs previewPanel, so this has to run after CreateMainPanel.
			commonInfoUpdater = commonInfoUpdaterFactory(previewPanel);
			batteryLevelInfoUpdater = batteryLevelInfoUpdaterFactory();
			batteryLevelInfoUpdater.Initialize();
			RegisterZoomHotKeys();

			PreviewWindow.IsVisible.ObserveOn(UIScheduler).Subscribe(x => miPreviewWindow.Checked = x);
			// One subscription keeps both the visibility flag and the menu's check mark equal to
			// the form's visibility.
			CameraSettingsUI.FormVisible.ObserveOn(UIScheduler).Subscribe(x => cameraSettingsVisible = miCameraSettings.Checked = x);
		}

		private void RegisterZoomHotKeys()
		{
			// The validator is given the menu items, and it decides whether a hot key may be used
			// alongside them.
			IHotKeyValidator validator = hotKeyValidatorFactory(menuItems);
			Settings settings = Settings.Default;
			RegisterHotKey(validator, settings.ZoomPlusHotKey, zoomControl.IncreaseZoom);
			RegisterHotKey(validator, settings.ZoomMinusHotKey, zoomControl.DecreaseZoom);
			RegisterHotKey(validator, settings.ZoomPlusLargeHotKey, zoomControl.IncreaseZoomLarge);
			RegisterHotKey(validator, settings.ZoomMinusLargeHotKey, zoomControl.DecreaseZoomLarge);
			RegisterHotKey(validator, settings.ZoomMaxHotKey, zoomControl.MaximizeZoom);
			RegisterHotKey(validator, settings.ZoomMinHotKey, zoomControl.MinimizeZoom);
		}

		private void RegisterHotKey(IHotKeyValidator validator, HotKey hotKey, Action action)
		{
			var keys = (Keys)hotKey;
			// A hot key set to Keys.None is unset, and a key that the validator rejects is
			// skipped. In both cases that zoom action has no hot key.
			if (keys != Keys.None && validator.Validate(hotKey))
			{
				HotKeyManager.RegisterHotKey(keys, _ => action());
			}
		}

		private void FillExternalTools(Action clear, Action<string, EventHandler> add)
		{
			clear();
			// Tools are read once for the loop and once more for the empty check. Each read
			// deserializes the settings again.
			foreach (ExternalTool tool in ExternalToolsService.Tools)
			{
				// The loop variable is copied to a local, so each handler keeps its own tool.
				ExternalTool t = tool;
				add(t.Title, (s, e) => RunExternalTool(t));
			}

			if (!ExternalToolsService.Tools.Any())
			{
				// A single disabled "(none)" entry shows that no tools are saved.
				add("(none)", null);
			}
		}

		private void RunExternalTool(ExternalTool tool)
		{
			// The image folder falls back to My Pictures when the setting is empty.
			string folder = CoreSettings.Default.ImageFolder;
			if (string.IsNullOrEmpty(folder))
			{
				folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			}

			// The tool gets the file in the folder with the latest write time, whatever its type.
			// A folder that is missing or empty gives null.
			FileInfo last = Directory.Exists(folder)
				? new DirectoryInfo(folder).GetFiles().OrderByDescending(f => f.LastWriteTime).FirstOrDefault()
				: null;
			if (last == null)
			{
				MessagingService.Error("There is no saved image yet.");
				return;
			}

			ExternalToolsService.Execute(tool, new[] { last.FullName });
		}

		#endregion Menu and buttons

		#region Start

		protected override void Starting()
		{
			// All these streams are observed on the UI scheduler because their handlers touch
			// controls. They are set up before controller.Initialize runs.
			controller.CameraConnected.ObserveOn(UIScheduler).Subscribe(CameraConnectedChanged);
			controller.PreviewStarted.ObserveOn(UIScheduler).Subscribe(_ => UpdateInterface());
			controller.ReconnectRequested.ObserveOn(UIScheduler).Subscribe(_ => ReconnectToSource());
			controller.ImageCaptureRequested.ObserveOn(UIScheduler).Subscribe(_ => CaptureInCurrentMode());
			controller.CaptureCompleted.ObserveOn(UIScheduler).Subscribe(OnCaptureCompleted);
			// A camera that becomes ready is connected only while none is connected, so a ready
			// signal during a session is ignored.
			cameraReady = CameraList.CameraReady.ObserveOn(UIScheduler).Where(_ => !controller.IsCameraConnected).Subscribe(_ => ConnectToSource());
			controller.Initialize();
			UpdateInterface();
		}

		protected override void Start()
		{
			base.Start();
			ConnectToSource();
		}

		protected override void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			base.OnFormClosed(sender, e);
			// The ready subscription is ended before the controller stops, so a late ready signal
			// cannot start a new connection.
			cameraReady.Dispose();
			controller.Stop();
		}

		private void CameraConnectedChanged(bool connected)
		{
			if (!connected)
			{
				// On disconnect the last frame is cleared from the panel. On connect the battery
				// level is read again.
				previewPanel.Clear();
			}
			else
			{
				batteryLevelInfoUpdater.Update();
			}

			UpdateInterface();
		}

		private void UpdateInfo()
		{
			// The null check covers Resize and FrameSizeChanged events that the panel raises
			// before CustomizeUI creates the updater.
			if (commonInfoUpdater != null)
			{
				commonInfoUpdater.Update();
			}
		}

		#endregion Start

		#region Interface state

		protected override void UpdateInterface(bool enable)
		{
			// For example, with a connected camera, no capture in progress and TWAIN mode off, the
			// file, clipboard, time-lapse and self-timer commands are enabled and TWAIN is
			// disabled. With enable false, the capture, AE/AF and camera settings commands are
			// disabled.
			bool capture = enable && IsCaptureEnabled;
			miCaptureToFile.Enabled = btnCaptureToFile.Enabled = capture;
			miCaptureToClipboard.Enabled = btnCaptureToClipboard.Enabled = capture;
			miCaptureToTwain.Enabled = btnCaptureToTwain.Enabled = capture && IsTwainMode;
			miTimeLapse.Enabled = miSelfTimer.Enabled = capture;
			miUpdateAeAf.Enabled = btnUpdateAeAf.Enabled = enable && IsUpdateAeAfEnabled;
			// Camera settings also stay disabled in locked mode.
			miCameraSettings.Enabled = btnCameraSettings.Enabled = enable && controller.IsCameraConnected && !AuthService.LockedMode;
			miSelectCamera.Enabled = enable && !isCapturingLatest;
			UpdateInfo();
		}

		protected override void CompactModeChanged()
		{
			zoomControl.Visible = !isCompactMode;
		}

		protected override void LockedModeChanged(bool value)
		{
			base.LockedModeChanged(value);
			// The camera settings form is also locked or unlocked, which is why this override
			// calls the base first and then passes the value on.
			CameraSettingsUI.SetLocked(value);
		}

		protected override void OnOptionsClick(object sender, EventArgs e)
		{
			// When Show returns false, the processing settings are not applied again.
			if (!OptionsServiceFactory().Show())
			{
				return;
			}

			ApplyProcessingSettings();
		}

		// A profile change ends here: the processing settings follow it as the window does.
		protected override void ApplySettings()
		{
			base.ApplySettings();
			ApplyProcessingSettings();
		}

		private void ApplyProcessingSettings()
		{
			// Face detection, rotation and background processing are all applied again from the
			// current settings.
			controller.ApplyFaceDetectionSettings();
			controller.ApplyRotationSettings();
			controller.ApplyBackgroundProcessingSettings();
		}

		private void ToggleExposureWarning()
		{
			// The menu check mark holds the state, and the controller is told the new value.
			miExposureWarning.Checked = !miExposureWarning.Checked;
			controller.EnableExposureControl(miExposureWarning.Checked);
		}

		// A click during the countdown adds nothing: the countdown that runs captures once when it ends.
		private void StartSelfTimer()
		{
			if (selfTimerRunning)
			{
				return;
			}

			selfTimerRunning = true;
			TimerService.Seconds = SelfTimerSeconds;
			TimerService.Enabled = true;
			TimerService.Start();
			// The capture runs on the UI thread when the delay ends. The flag is cleared first, so
			// a click right after the capture can start a new countdown.
			Observable.Timer(TimeSpan.FromSeconds(SelfTimerSeconds)).ObserveOn(UIScheduler).Subscribe(_ =>
			{
				selfTimerRunning = false;
				CaptureInCurrentMode();
			});
		}

		#endregion Interface state

		#region Capture

		protected override void CaptureImage(ICaptureDestination destination)
		{
			// A request that comes while a capture is in progress is dropped, not queued.
			if (isCapturingLatest)
			{
				return;
			}

			// The countdown before shooting runs on a worker thread while the window paints it: the shot follows it.
			OnCaptureBefore();
			Observable.Start(VoiceService.RunInformant).ObserveOn(UIScheduler).Subscribe(_ => CaptureNow(destination));
		}

		private void CaptureNow(ICaptureDestination destination)
		{
			// Starts as true, so an exception from the controller still runs OnCaptureAfter and
			// enables the interface again. When CaptureImage returns false, OnCaptureAfter is not
			// called here.
			bool nothingPending = true;
			try
			{
				nothingPending = controller.CaptureImage(destination);
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString());
				MessagingService.Error(ex.Message);
			}
			finally
			{
				if (nothingPending)
				{
					OnCaptureAfter();
				}
			}
		}

		protected override void OnCaptureBefore()
		{
			isCapturing.OnNext(true);
			UpdateInterface(false);
		}

		protected override void OnCaptureAfter()
		{
			// The informant is reset, then the capturing state is cleared before the controls are
			// enabled again.
			VoiceService.ResetInformant();
			isCapturing.OnNext(false);
			UpdateInterface();
		}

		#endregion Capture

		#region IUICommandsHandler

		public void ToggleCameraSettings()
		{
			// When the form is open, the call closes it. Otherwise it opens only with a connected
			// camera, and does nothing without one.
			if (cameraSettingsVisible)
			{
				CameraSettingsUI.Close();
				return;
			}

			if (controller.IsCameraConnected)
			{
				CameraSettingsUI.Show();
			}
		}

		public void UpdateAeAf()
		{
			// The same check as the button's enabled state, so a hot key or a message cannot
			// update AE/AF while capturing or without a camera.
			if (IsUpdateAeAfEnabled)
			{
				controller.UpdateAeAf();
			}
		}

		public bool IsUpdateAeAfEnabled
		{
			get { return controller.IsCameraConnected && !isCapturingLatest; }
		}

		#endregion IUICommandsHandler

		#region IMessageHandler

		// Other instances' messages arrive on the messenger's thread: closing and the window mode belong to the window's thread.
		// A close by message ends as File > Exit does: the main form closes, so its settings are saved.
		void IMessageHandler.Shutdown()
		{
			UIScheduler.Schedule(() =>
			{
				// The application is exited on the window's thread before the base shutdown runs.
				ExitApplication();
				base.Shutdown();
			});
		}

		void IMessageHandler.SetCompactMode(bool isCompactMode)
		{
			UIScheduler.Schedule(() => SetCompactMode(isCompactMode));
		}

		#endregion IMessageHandler
	}
}
