/*
 * Binds a Windows Forms main window to the capture, profile, authorization, voice, TWAIN and
 * settings services, and leaves the menu, the main panel, the button list and the capture itself
 * to derived classes. SetMainForm must run first, because it builds the controls through the
 * abstract hooks and subscribes to settings, form and TWAIN events. The form's Load event applies
 * the saved layout and lock state. Its Shown event runs Starting, Start and Started under a busy
 * indicator. appMode moves between Standalone, TWAIN and Terminating, and it decides whether TWAIN
 * capture is enabled, whether closing hides the form or ends the app, and whether the form closes
 * after a TWAIN session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Controls;
using Mars.Common.Exceptions;
using Mars.Common.FormState;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Core.CaptureDestinations;
using Mars.quariVia.Core.Concurrency;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Messaging.Twain;
using Mars.quariVia.Core.Options;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Profiles;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.UI.HotKeys;
using Mars.quariVia.Core.Protection;
using EventArgs = System.EventArgs;
using ImageProcessorModule;

namespace Mars.quariVia.Core.UI
{
	/// <summary>
	///   Presenter for main form - implements logic of binding between main form and services
	/// </summary>
	[ServiceMeta(Shared = true)]
	public abstract class CoreMainFormPresenterBase : IService, IMainFormPresenter, IMessageHandler, ICaptureCommandsHandler, IUIUpdater, IApplicationStateManager
	{
		protected List<MenuItemAdapter> menuItems;
		/// <summary>
		/// ChangeAppMode, LockedModeChanged, SetCompactMode and the capture guards read these
		/// adapters without null checks, so they must be assigned before those methods run.
		/// </summary>
		protected MenuItemAdapter miAdminLockSettings;
		protected MenuItemAdapter miAdminPassword;
		protected MenuItemAdapter miCaptureToTwain;
		protected MenuItemAdapter miCaptureToFile;
		protected MenuItemAdapter miCaptureToClipboard;
		protected MenuItemAdapter miWindowMode;
		protected MenuItemAdapter miCompactMode;
		protected MenuItemAdapter miNewProfile;
		protected MenuItemAdapter miUpdateProfile;
		protected MenuItemAdapter miProfileManager;
		protected MenuItemAdapter miOptions;
		protected MenuItemAdapter miProcessingSettings;
		protected MenuItemAdapter miLockOnExit;
		/// <summary>
		/// FixCaptureButtonsText and ChangeAppMode read these buttons directly.
		/// </summary>
		protected CommandLink btnCaptureToTwain;
		protected CommandLink btnCaptureToFile;
		protected CommandLink btnProcessingSettings;
		protected CommandLink btnClose;
		protected CommandLink btnSelectProfile;
		protected CommandLink btnCaptureToClipboard;
		protected CommandsPanel commandsPanel;

		/// <summary>
		/// Assigned by SetMainForm; almost every handler below dereferences it.
		/// </summary>
		protected IMainForm mainForm;
		protected Control mainPanel;
		/// <summary>
		/// Holds the value returned by SetMinimumSizeByChild in OnLoad.
		/// </summary>
		protected Size sizeWithoutMainPanel;

		/// <summary>
		///   Application mode at startup
		/// </summary>
		private ApplicationMode startedMode = ApplicationMode.Standalone;

		/// <summary>
		///   Current application mode
		/// </summary>
		private ApplicationMode appMode = ApplicationMode.Standalone;

		/// <summary>
		/// Starts as false, so a first SetCompactMode(false) returns at its guard without touching
		/// the menu items or saving settings.
		/// </summary>
		protected bool isCompactMode;
		/// <summary>
		/// Set by Capture and cleared after the first completed capture; while set, it skips
		/// restoring the window location and skips the update check.
		/// </summary>
		protected bool isAutoCaptureMode;
		/// <summary>
		/// Created either by Capture with the auto flag or in OnLoad with no source; OnLoad keeps
		/// one that already exists.
		/// </summary>
		protected IImageSourceConnector imageSourceConnector;
		/// <summary>
		/// Used to filter ProfileUpdated notifications so that only the current profile refreshes
		/// the caption.
		/// </summary>
		private string profileName;
		/// <summary>
		/// Mirrors the last value pushed into isCapturing.
		/// </summary>
		protected bool isCapturingLatest;

		/// <summary>
		/// Fed on every SizeChanged; only delivered to WindowStateChanged after Started subscribes.
		/// </summary>
		protected readonly Subject<FormWindowState> windowState = new Subject<FormWindowState>();
		protected readonly Subject<bool> isCapturing = new Subject<bool>();
		private readonly IObservable<Unit> captureCompleted;

		protected CoreMainFormPresenterBase()
		{
			// Emits once each time capturing turns false after a different value, for example
			// true, true, false gives one Unit. The first false also passes DistinctUntilChanged,
			// so a first false with no true before it emits too; each subscriber gets its own
			// DistinctUntilChanged state.
			captureCompleted = isCapturing
				.DistinctUntilChanged()
				.Where(x => !x)
				.Select(_ => Unit.Default);

			// Kept for the life of the presenter so isCapturingLatest always holds the latest
			// pushed value.
			isCapturing.Subscribe(x => isCapturingLatest = x);
		}

		protected bool IsTwainMode
		{
			get { return appMode == ApplicationMode.TWAIN; }
		}

		abstract protected bool IsCaptureEnabled
		{
			get;
		}

		public IObservable<bool> IsCapturing
		{
			get { return isCapturing; }
		}

		public IObservable<Unit> CaptureCompleted
		{
			get { return captureCompleted; }
		}

		protected bool IsMainFormVisible
		{
			// A minimized form counts as not visible even though Visible is true.
			get { return mainForm.Visible && mainForm.WindowState != FormWindowState.Minimized; }
		}

		public bool IsCaptureToFileEnabled
		{
			// Capture commands are gated on the menu item's Enabled flag, so menu state and
			// command availability stay the same.
			get { return miCaptureToFile.Enabled; }
		}

		public bool IsCaptureToTwainEnabled
		{
			get { return miCaptureToTwain.Enabled; }
		}

		#region Dependencies

		public Icon Icon { get; set; }

		public IBusyIndicatorService BusyIndicator { get; set; }

		public IScheduler UIScheduler { get; set; }

		public IMessagingService MessagingService { get; set; }

		public IAuthorizationService AuthService { get; set; }

		public IProfilesUI ProfilesUI { get; set; }

		public Func<IHelpService> HelpServiceFactory { get; set; }

		public Func<IUpdaterService> UpdaterServiceFactory { get; set; }

		public Func<IAboutService> AboutServiceFactory { get; set; }

		public Func<IOptionsService> OptionsServiceFactory { get; set; }

		public IVoiceService VoiceService { get; set; }

		public Func<bool, string, IImageSourceConnector> ImageSourceConnectorFactory { get; set; }

		public FileCaptureDestination FileCaptureDestination { get; set; }

		public TwainCaptureDestination TwainCaptureDestination { get; set; }

		public ClipboardCaptureDestination ClipboardCaptureDestination { get; set; }

		public IHotKeyManager HotKeyManager { get; set; }

		#endregion Dependencies

		protected abstract void BuildMainMenu();

		protected abstract Control CreateMainPanel();

		protected abstract List<ButtonInfo> GetButtons();

		protected abstract void OnOptionsClick(object sender, EventArgs e);

		protected abstract void CompactModeChanged();

		protected abstract void UpdateInterface(bool enable);

		protected abstract void CaptureImage(ICaptureDestination destination);

		protected abstract void OnCaptureBefore();

		protected abstract void OnCaptureAfter();

		#region TWAIN

		private void OnTwainStart()
		{
			// Scheduled on UIScheduler because ChangeAppMode writes control properties.
			UIScheduler.Schedule(() => ChangeAppMode(ApplicationMode.TWAIN));
		}

		private void OnTwainEnd()
		{
			//TWAIN interface is closed but no capture has been made yet. Probably user has closed the interface without doing anything.
			if (appMode == ApplicationMode.Terminating)
			{
				return;
			}

			UIScheduler.Schedule(() => ChangeAppMode(ApplicationMode.Standalone));
		}

		private void OnUnexpectedTwainEnd()
		{
			// An open ImageProcessorForm means a transfer was still in progress, so it is closed
			// before the normal end handling runs.
			if (GetOpenImageProcessorForm() != null)
			{
				Log.Error("'TwainEnd' event was received before TWAIN Transfer was done. Current capture operation will be aborted.");
				MessagingService.Error(Resources.UnexpectedTwainEnd);
				CloseImageProcessorForm();
			}

			OnTwainEnd();
		}

		#endregion TWAIN

		private void ChangeAppMode(ApplicationMode mode)
		{
			Log.DebugFormat("Changing AppMode to {0}", Enum.GetName(typeof(ApplicationMode), mode));

			appMode = mode;

			// TWAIN capture is enabled only in TWAIN mode and only when the derived class allows
			// capture, so returning to Standalone always disables it.
			bool captureEnabled = IsTwainMode && IsCaptureEnabled;
			miCaptureToTwain.Enabled =
				btnCaptureToTwain.Enabled = captureEnabled;

			// Closes the form when the app was launched for TWAIN and the session returns to
			// Standalone with CloseOnCapture set; for example, SetTwainMode, then TwainEnd, then
			// Standalone leads to CloseMainForm.
			if (startedMode == ApplicationMode.TWAIN &&
				appMode == ApplicationMode.Standalone &&
				Settings.Default.CloseOnCapture)
			{
				CloseMainForm();
			}
		}

		/// <summary>
		/// Switches the application to twain mode. The form will be blocked until capture is complete or TWAIN interface notifies that capture is cancelled.
		/// </summary>
		public void SetTwainMode()
		{
			// Sets both fields so ChangeAppMode can later tell a session launched for TWAIN; it
			// touches no controls, so it can run before SetMainForm.
			startedMode = appMode = ApplicationMode.TWAIN;
		}

		public void Activate()
		{
			// ShowMainForm runs through UIScheduler rather than directly on the caller's thread.
			UIScheduler.Schedule(ShowMainForm);
		}

		public void Capture(string source)
		{
			isAutoCaptureMode = true;
			// Only prepares the connector and mode flag; no capture starts here, and OnLoad keeps
			// this connector because of its null-coalescing assignment.
			imageSourceConnector = ImageSourceConnectorFactory(isAutoCaptureMode, source);

			// A null or empty source is logged as the current source.
			string sourceName = source.IsNullOrEmpty() ? "current source" : source;
			Log.InfoFormat("Automatically capturing from {0}", sourceName);
		}

		public void Shutdown()
		{
			CloseImageProcessorForm();
			Application.Exit();
		}

		private static void CloseImageProcessorForm()
		{
			ImageProcessorForm imageProcessorForm = GetOpenImageProcessorForm();
			if (imageProcessorForm != null)
			{
				// ScheduleAndWait runs Close on the form's own thread and blocks until it is done,
				// so Shutdown's Application.Exit comes after the form has closed.
				new Concurrency.ControlScheduler(imageProcessorForm)
					.ScheduleAndWait(imageProcessorForm.Close);
			}
		}

		private static ImageProcessorForm GetOpenImageProcessorForm()
		{
			// SingleOrDefault returns null when no processor form is open and throws if more than
			// one is open.
			return Application
				.OpenForms
				.OfType<ImageProcessorForm>()
				.SingleOrDefault();
		}

		private void ShowMainForm()
		{
			if (!mainForm.Visible)
			{
				mainForm.Show();
			}

			// Runs even when the form was already visible, so Activate always raises the window.
			UnmanagedUtilities.BringAppToFront(mainForm.Handle);
		}

		#region MainForm initialisation

		public void SetMainForm(IMainForm form)
		{
			mainForm = form;

			// Controls are built first because InitTextAndIcon and the later subscriptions use the
			// form's tray icon, panels and menu items.
			InitControls();
			InitTextAndIcon();
			SubscribeToSettingsChanges();
			SubscribeToMainFormEvents();
			SubscribeToTwainEvents();
		}

		protected virtual void SubscribeToMainFormEvents()
		{
			mainForm.Load += OnLoad;
			mainForm.Shown += OnShown;
			mainForm.FormClosing += OnFormClosing;
			mainForm.FormClosed += OnFormClosed;
			mainForm.VisibleChanged += OnFormVisibleChanged;
			mainForm.SizeChanged += OnSizeChanged;
		}

		private void SubscribeToTwainEvents()
		{
			// Each handler drops the sender and the arguments and forwards to the matching private
			// method.
			TwainMessenger.Instance.TwainStart += (s, e) => OnTwainStart();
			TwainMessenger.Instance.TwainEnd += (s, e) => OnTwainEnd();
			TwainMessenger.Instance.UnexpectedTwainEnd += (s, e) => OnUnexpectedTwainEnd();
		}

		private void SubscribeToSettingsChanges()
		{
			// Every settings stream is observed on UIScheduler because each handler updates
			// controls.
			Observable.FromEventPattern<EventArgs<string>>(x => CoreModuleAppSettings.ProfileChanged += x, x => CoreModuleAppSettings.ProfileChanged -= x)
				.Select(args => args.EventArgs.Data)
				.ObserveOn(UIScheduler)
				.Subscribe(ProfileChanged);

			Observable.FromEventPattern<EventArgs<string>>(x => CoreModuleAppSettings.ProfileUpdated += x, x => CoreModuleAppSettings.ProfileUpdated -= x)
				.Select(args => args.EventArgs.Data)
				.Where(name => profileName == name)
				.ObserveOn(UIScheduler)
				.Subscribe(_ => CurrentProfileUpdated());

			Observable.FromEventPattern(x => CoreModuleAppSettings.ProfileSaving += x, x => CoreModuleAppSettings.ProfileSaving -= x)
				.ObserveOn(UIScheduler)
				.Subscribe(_ => ProfileSaving());

			Observable.FromEventPattern(x => CoreModuleAppSettings.LatestProfileModified += x, x => CoreModuleAppSettings.LatestProfileModified -= x)
				.ObserveOn(UIScheduler)
				.Subscribe(_ => ProfileModified());

			// Handles only a Profile set to null or empty; a named profile arrives through
			// ProfileChanged instead.
			Observable
				.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
				.Where(e => e.EventArgs.PropertyName == "Profile")
				.ObserveOn(UIScheduler)
				.Select(_ => Settings.Default.Profile)
				.Where(string.IsNullOrEmpty)
				.Subscribe(_ => CurrentProfileReset());

			Observable
				.FromEventPattern<PropertyChangedEventArgs>(Settings.Default, "PropertyChanged")
				.Where(e => e.EventArgs.PropertyName == "TouchscreenInterface")
				.ObserveOn(UIScheduler)
				.Subscribe(_ => ApplyTouchscreenInterface());
		}

		#region Controls initialization

		private void InitControls()
		{
			// CustomizeUI runs last so a derived class sees the menus, panel and buttons already
			// built.
			BuildMainMenu();
			BuildTrayMenu();
			InitMainPanel();
			BuildButtons();

			CustomizeUI(mainForm);
		}

		protected virtual void InitMainPanel()
		{
			mainPanel = CreateMainPanel();
			mainForm.MainPanel.Controls.Add(mainPanel);
			// Lets the voice service place its countdown control over the main panel.
			VoiceService.AddCountDownControl(mainForm.MainPanel, mainPanel);
		}

		private void BuildTrayMenu()
		{
			mainForm.TrayMenu.Items.Add(Resources.Tray_Restore, null, OnRestoreClick);

			mainForm.TrayMenu.Items.Add(new ToolStripSeparator());

			mainForm.TrayMenu.Items.Add(Resources.Tray_Close, null, OnExitClick);

			mainForm.TrayIcon.DoubleClick += OnRestoreClick;
		}

		protected virtual void CustomizeUI(IMainForm mainForm)
		{
		}

		private void InitTextAndIcon()
		{
			// The form and the tray share one icon and one title.
			mainForm.Icon = mainForm.TrayIcon.Icon = Icon;
			string productName = AppInfo.ProductName;
			if(ProtectionStatus.DemoMode)
			{
				// In demo mode a demo-mode suffix is added to the title and the tray text.
				productName = productName + " - " + TxtRes.DemoMode;
			}
			mainForm.Text = mainForm.TrayIcon.Text = productName;
		}

		private void BuildButtons()
		{
			commandsPanel = new CommandsPanel()
				{
					Dock = DockStyle.Fill,
					Parent = mainForm.RightPanel
				};

			List<ButtonInfo> buttons = GetButtons();

			// Buttons are added in the order GetButtons returns them.
			buttons.ForEach(x => commandsPanel.AddPanelButton(x.Caption, x.Handler, x.Configure));

			// Applied once here because the TouchscreenInterface subscription fires only when the
			// value changes.
			ApplyTouchscreenInterface();
		}

		private void ApplyTouchscreenInterface()
		{
			commandsPanel.BorderedButtons = Settings.Default.TouchscreenInterface;
		}

		#endregion Controls initialization

		protected void ConfigureDynamicButton(CommandLink button, Expression<Func<Settings, bool>> settingsProperty)
		{
			// Binds the button's Visible to a boolean setting; each visibility change repositions
			// the panel and recomputes the capture captions.
			button.AddBinding(x => x.Visible, Settings.Default, settingsProperty);
			button.VisibleChanged += (s, e) => commandsPanel.RepositionButtons();
			button.VisibleChanged += (s, e) => FixCaptureButtonsText();
		}

		/// <summary>
		/// Sets the correct text when both capture buttons are visible.
		/// </summary>
		protected virtual void FixCaptureButtonsText()
		{
			// With both buttons visible, each one gets its specific caption; with only one
			// visible, it gets the generic Capture caption.
			if (btnCaptureToTwain.Visible)
			{
				btnCaptureToTwain.HeaderText = btnCaptureToFile.Visible ? Resources.Main_CaptureToTwain : Resources.Main_Capture;
			}

			if (btnCaptureToFile.Visible)
			{
				btnCaptureToFile.HeaderText = btnCaptureToTwain.Visible ? Resources.Main_CaptureToFile : Resources.Main_Capture;
			}
		}

		#endregion MainForm initialisation

		protected virtual void ApplySettings()
		{
			ApplyMainFormLocation();
			// SetCompactMode returns early when the mode is unchanged, so calling it on every
			// profile change is cheap.
			SetCompactMode(Settings.Default.CompactMode);
		}

		private void ApplyMainFormLocation()
		{
			// main form will be handled in an automatic way, like in twain mode
			if (isAutoCaptureMode)
			{
				return;
			}
			
			var mainFormSettings = new MainFormSettings(mainForm);
			mainFormSettings.Load();
		}

		protected virtual void OnLoad(object sender, EventArgs e)
		{
			// The 320 by 240 size is passed with the main panel to compute the form's minimum
			// size.
			sizeWithoutMainPanel = mainForm.SetMinimumSizeByChild(mainPanel, new Size(320, 240));

			ApplySettings();

			// Current values are applied before subscribing so the UI is right at once; the
			// subscriptions then track later changes.
			LockedModeChanged(AuthService.LockedMode);
			LockOnExitChanged(AuthService.LockOnExit);
			AuthService.LockedModeChanged.Subscribe(LockedModeChanged);
			AuthService.LockOnExitChanged.Subscribe(LockOnExitChanged);
			BusyIndicator.SetParent(mainPanel);
			// Keeps a connector created by Capture; otherwise it creates a non-auto connector with
			// no source.
			imageSourceConnector = imageSourceConnector ?? ImageSourceConnectorFactory(false, null);
		}

		protected virtual void OnShown(object sender, EventArgs e)
		{
			// The busy indicator and wait cursor are released in the finally block even if
			// StartApplication throws something other than a MarsException.
			mainForm.UseWaitCursor = true;
			IDisposable busy = BusyIndicator.Show(Resources.Main_Loading);
			try
			{
				StartApplication();
			}
			finally
			{
				busy.Dispose();
				mainForm.ResetWaitCursor();
			}
		}

		private void StartApplication()
		{
			try
			{
				// A MarsException from Starting or Start is logged and reported, and Started is
				// skipped, so window-state tracking and the update check never begin; other
				// exceptions propagate.
				Starting();
				Start();
			}
			catch (MarsException ex)
			{
				Log.Error(ex.ToString());
				MessagingService.Error(Resources.Main_FatalError);
				return;
			}

			Started();
		}

		protected virtual void Starting()
		{
		}

		protected virtual void Start()
		{
			VoiceService.Start();
		}

		protected virtual void Started()
		{
			// The Subject does not replay, so size changes before this point never reach
			// WindowStateChanged; DistinctUntilChanged drops resizes that keep the same state.
			windowState
				.DistinctUntilChanged()
				.Subscribe(WindowStateChanged);

			if (!isAutoCaptureMode)
			{
				// The update check runs on UIScheduler and is skipped for automatic capture.
				Observable.Start(() => UpdaterServiceFactory().CheckUpdate(true), UIScheduler);
			}
		}

		protected void OnExitClick(object sender, EventArgs eventArgs)
		{
			ExitApplication();
		}

		protected void ExitApplication()
		{
			// Terminating is set before Close so OnFormClosing closes the form instead of hiding
			// it to the tray.
			appMode = ApplicationMode.Terminating;
			CloseMainForm();
		}

		protected void CloseMainForm()
		{
			mainForm.Close();
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			Log.Debug("Closing main form");

			// Hides only on a user close with HideToTray on outside Terminating; for example,
			// clicking the close button in Standalone with HideToTray true hides the form, while
			// any other close reason closes it.
			bool isClosing = e.CloseReason != CloseReason.UserClosing || 
			                 Settings.Default.HideToTray == false ||
			                 appMode == ApplicationMode.Terminating;
			if (isClosing)
			{
				// Marking Terminating also stops a later TwainEnd from switching the mode back.
				appMode = ApplicationMode.Terminating;
				return;
			}

			Log.Debug("Hiding main form");
			e.Cancel = true;
			mainForm.TrayIcon.Visible = true;
			mainForm.Hide();
		}

		protected virtual void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Log.Debug("Main form closed");

			// Authorization exit handling runs before the window settings are saved.
			AuthService.HandleApplicationExit();
			SaveSettings();

			Log.Info("Exit");
		}

		protected void SaveSettings()
		{
			var mainFormSettings = new MainFormSettings(mainForm);
			mainFormSettings.Save();
		}

		private void OnRestoreClick(object sender, EventArgs e)
		{
			mainForm.Show();
		}

		protected virtual void OnFormVisibleChanged(object sender, EventArgs e)
		{
			// The tray icon is shown only while the form is hidden, which keeps a way to restore
			// it.
			mainForm.TrayIcon.Visible = !mainForm.Visible;

			// Hiding the form in TWAIN mode notifies the TWAIN side that the interface closed.
			if (!mainForm.Visible && IsTwainMode)
			{
				TwainMessenger.Instance.NotifyTwainClose();
			}
		}

		protected virtual void WindowStateChanged(FormWindowState state)
		{

		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			windowState.OnNext(mainForm.WindowState);
			SizeChanged();
		}

		protected virtual void SizeChanged()
		{

		}

		protected void StoreWindowProperties()
		{
			MainFormSettings mainFormSettings = new MainFormSettings(mainForm);
			mainFormSettings.StoreWindowProperties();
		}

		protected void ShowProcessingSettings()
		{
			ImageProcessor.Configure();
		}

		#region Profiles

		private void ProfileChanged(string profileName)
		{
			ApplySettings();
			// ApplySettings runs before profileName is updated, so it still sees the previous
			// name.
			this.profileName = profileName;
			ShowProfileName(false);
		}

		private void ShowProfileName(bool isModified)
		{
			if (string.IsNullOrEmpty(profileName))
			{
				btnSelectProfile.HeaderText = Resources.Main_Profile;
				return;
			}

			// For example, profile Scan shows the profile label, a colon and Scan, followed by an
			// asterisk when modified.
			btnSelectProfile.HeaderText = string.Format("{0}: {1}", Resources.Main_Profile, profileName);
			if (isModified)
			{
				btnSelectProfile.HeaderText += '*';
			}
		}

		private void CurrentProfileUpdated()
		{
			ShowProfileName(false);
		}

		private void ProfileSaving()
		{
			SaveSettings();
		}

		private void ProfileModified()
		{
			ShowProfileName(true);
		}

		private void CurrentProfileReset()
		{
			profileName = string.Empty;
			ShowProfileName(false);
		}

		#endregion Profiles

		#region Changing modes

		public virtual void SetCompactMode(bool isCompactMode)
		{
			// Skips repeated calls so menus, form layout and settings are touched only on a real
			// change.
			if (this.isCompactMode == isCompactMode)
			{
				return;
			}

			this.isCompactMode = isCompactMode;
			miWindowMode.Checked = !isCompactMode;
			miCompactMode.Checked = isCompactMode;
			mainForm.SetCompactMode(isCompactMode);

			// Saves only when the setting differs, so applying the mode from settings causes no
			// write.
			if (Settings.Default.CompactMode != isCompactMode)
			{
				Settings.Default.CompactMode = isCompactMode;
				Settings.Default.Save();
			}

			CompactModeChanged();
		}

		#endregion Changing modes

		#region Profiles

		protected void NewProfile()
		{
			ProfilesUI.NewProfile();
		}

		protected void ShowSelectProfileMenu()
		{
			Point p = btnSelectProfile.Location;
			// Places the menu at the button's bottom-left corner, using the button's location
			// coordinates.
			p = new Point(p.X, btnSelectProfile.Location.Y + btnSelectProfile.Height);
			ProfilesUI.ShowSelectProfileMenu(p);
		}

		protected void UpdateProfile()
		{
			ProfilesUI.ShowUpdateProfile();
		}

		protected void ShowProfileManager()
		{
			ProfilesUI.ShowManager();
		}

		#endregion Profiles

		#region Admin mode

		protected void ChangePassword()
		{
			AuthService.ChangePassword();
		}

		protected void ToggleLockedMode()
		{
			AuthService.ToggleLockedMode();
		}

		protected virtual void LockedModeChanged(bool value)
		{
			mainForm.SetLocked(value);

			// When locked, the menu offers to unblock; otherwise it offers to block.
			string caption = value ? Resources.Main_UnblockParameters : Resources.Main_BlockParameters;
			miAdminLockSettings.Text = caption;

			// While locked, admin, profile, option and processing commands are disabled.
			miAdminPassword.Enabled = !value;
			miLockOnExit.Enabled = !value;
			miNewProfile.Enabled = !value;
			miUpdateProfile.Enabled = !value;
			miProfileManager.Enabled = !value;
			miOptions.Enabled = !value;
			miProcessingSettings.Enabled = !value;
			btnProcessingSettings.Enabled = !value;
			// Lets the derived class refresh its own controls with enable set to true.
			UpdateInterface();

			// Passes the lock state to the image processor as well.
			ImageProcessor.LockedMode = value;
		}

		protected void ToggleLockOnExit()
		{
			AuthService.ToggleLockOnExit();
		}

		protected void LockOnExitChanged(bool lockOnExit)
		{
			miLockOnExit.Checked = lockOnExit;
		}

		#endregion Admin mode

		#region Capture

		public void UpdateInterface()
		{
			UpdateInterface(true);
		}

		public void CaptureToFile()
		{
			// For TWAIN this flag is set in ChangeAppMode, so capture requests outside TWAIN mode
			// do nothing.
			if (!IsCaptureToFileEnabled)
			{
				return;
			}

			CaptureImage(FileCaptureDestination);
		}

		public void CaptureToTwain()
		{
			if (!IsCaptureToTwainEnabled)
			{
				return;
			}

			CaptureImage(TwainCaptureDestination);
		}

		public void CaptureToClipboard()
		{
			if (!miCaptureToClipboard.Enabled)
			{
				return;
			}

			CaptureImage(ClipboardCaptureDestination);
		}

		protected void CaptureInCurrentMode()
		{
			// TWAIN mode sends capture to TWAIN; any other mode captures to a file.
			if (IsTwainMode)
			{
				CaptureToTwain();
				return;
			}

			CaptureToFile();
		}

		protected void OnCaptureCompleted(CaptureResult result)
		{
			// The derived post-capture hook runs before any hiding or closing.
			OnCaptureAfter();

			if (isAutoCaptureMode)
			{
				// Auto capture is one-shot: the form hides, and the saved location skipped at load
				// is now applied.
				isAutoCaptureMode = false;
				mainForm.Hide();
				ApplyMainFormLocation();
			}

			// Evaluated as (CloseOnCapture and successful) or CloseApp; for example, CloseApp
			// closes the form even with CloseOnCapture off.
			if (Settings.Default.CloseOnCapture && result.IsSuccessful() || result == CaptureResult.CloseApp)
			{
				CloseMainForm();
			}
		}

		protected void ConnectToSource()
		{
			// The connector exists only after Capture or OnLoad, so this must not run before the
			// form has loaded.
			imageSourceConnector.Connect();
		}

		protected void ReconnectToSource()
		{
			imageSourceConnector.Reconnect();
		}

		public void Exit()
		{
			ExitApplication();
		}

		#endregion Capture
	}
}
