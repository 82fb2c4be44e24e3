/*
 * Registers the core's Settings properties with the profile machinery in three groups and relays
 * profile notifications to static events. The constructor turns each group of property lambdas
 * into names and registers them as User, Roaming or General settings through AddConfigSettings.
 * The four overridden callbacks each raise one of four static events that hide the base ones, so
 * subscribers need no instance of this class.
 */
using System;
using System.Configuration;
using Mars.Common.Profiles;
using Mars.Common.Tools;
using Mars.quariVia.Core.Processors;
using Mars.quariVia.Core.Properties;

namespace Mars.quariVia.Core
{
	/// <summary>
	/// The core's settings that profiles keep, and the core's profile events.
	/// </summary>
	public class CoreModuleAppSettings : ModuleAppSettings
	{
		public CoreModuleAppSettings()
		{
			// Each group lists Settings properties by lambda, with the property's type as the type
			// argument, and GetNames turns the list into names. This first group holds the file
			// and save options.
			var fileProperties =
				PropertiesFor<Settings>()
				.Property<string>(_ => _.ImageFolder)
				.Property<string>(_ => _.ImagePrefix)
				.Property<bool>(_ => _.UseImageCounter)
				.Property<bool>(_ => _.FlattenDate)
				.Property<bool>(_ => _.SeparateYear)
				.Property<bool>(_ => _.SeparateMonth)
				.Property<bool>(_ => _.SeparateDay)
				.Property<bool>(_ => _.OverwriteExistingImage)
				.Property<bool>(_ => _.AskBeforeSave)
				.Property<string>(_ => _.ImageFormat)
				.Property<int>(_ => _.ImageCompression)
				.Property<int>(_ => _.MaxImageCompression)
				.Property<bool>(_ => _.LimitImageSize)
				.Property<int>(_ => _.ImageSizeLimit)
				.Property<bool>(_ => _.SetImageResolution)
				.Property<int>(_ => _.ImageResolution)
				.GetNames();
			AddConfigSettings(fileProperties, SettingsType.User);

			var processingProperties =
				PropertiesFor<Settings>()
				.Property<bool>(_ => _.EnableImageProcessing)
				.Property<bool>(_ => _.EnableFaceDetection)
				.Property<bool>(_ => _.EnableFaceTracking)
				.Property<int>(_ => _.FaceTrackingSpeed)
				.Property<int>(_ => _.ProcessingWindowMode)
				.Property<Rotation>(_ => _.Rotation)
				.GetNames();
			// The processing options, including the rotation, form the Roaming group, and the
			// interface options below form the General group.
			AddConfigSettings(processingProperties, SettingsType.Roaming);

			var interfaceProperties =
				PropertiesFor<Settings>()
				.Property<bool>(_ => _.HideToTray)
				.Property<bool>(_ => _.CloseOnCapture)
				.Property<bool>(_ => _.TouchscreenInterface)
				.Property<bool>(_ => _.CompactMode)
				.Property<bool>(_ => _.ShowProfileButton)
				.Property<bool>(_ => _.ShowCloseButton)
				.Property<bool>(_ => _.ShowCaptureToTwainButton)
				.Property<bool>(_ => _.ShowCaptureToFileButton)
				.Property<bool>(_ => _.ShowCaptureToClipboardButton)
				.Property<bool>(_ => _.ShowUpdateAeAfButton)
				.Property<bool>(_ => _.ShowCameraSettingsButton)
				.GetNames();
			AddConfigSettings(interfaceProperties, SettingsType.General);
		}

		/// <summary>
		/// The registered values live in the shared Settings.Default instance, the same one the
		/// options pages edit.
		/// </summary>
		public override ApplicationSettingsBase ModuleSettings { get { return Settings.Default; } }

		/// <summary>
		/// Also passed to CoreModuleSettingsProvider's base constructor, so both use one module id.
		/// </summary>
		public const string CoreModuleId = "Core";
		public override string ModuleId { get { return CoreModuleId; } }

		/// <summary>
		/// The new modifier hides same-named base events; handlers attach to static delegates that
		/// every instance shares.
		/// </summary>
		public new static event EventHandler<EventArgs<string>> ProfileChanged
		{
			add { _profileChanged += value; }
			remove { _profileChanged -= value; }
		}
		/// <summary>
		/// Starting each delegate with an empty lambda keeps it non-null, so the callbacks can
		/// invoke it with no handler attached and no null check.
		/// </summary>
		private static EventHandler<EventArgs<string>> _profileChanged = (s, e) => { };

		public new static event EventHandler<EventArgs<string>> ProfileUpdated
		{
			add { _profileUpdated += value; }
			remove { _profileUpdated -= value; }
		}
		private static EventHandler<EventArgs<string>> _profileUpdated = (s, e) => { };

		public new static event EventHandler ProfileSaving
		{
			add { _profileSaving += value; }
			remove { _profileSaving -= value; }
		}
		private static EventHandler _profileSaving = (s, e) => { };

		public new static event EventHandler LatestProfileModified
		{
			add { _latestProfileModified += value; }
			remove { _latestProfileModified -= value; }
		}
		private static EventHandler _latestProfileModified = (s, e) => { };

		/// <summary>
		/// Each callback passes this instance as sender and wraps the profile name in
		/// EventArgs&lt;string&gt;.Data; every read of the property returns a new delegate.
		/// </summary>
		public override Action<string> ProfileChangedCallback
		{
			get { return name => _profileChanged(this, new EventArgs<string> { Data = name }); }
		}
		public override Action<string> ProfileUpdatedCallback
		{
			get { return name => _profileUpdated(this, new EventArgs<string> { Data = name }); }
		}
		public override Action ProfileSavingCallback
		{
			get { return () => _profileSaving(this, EventArgs.Empty); }
		}
		public override Action LatestProfileModifiedCallback
		{
			get { return () => _latestProfileModified(this, EventArgs.Empty); }
		}
	}
}
