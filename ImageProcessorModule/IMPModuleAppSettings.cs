/*
 * Registers the module's Settings properties with the base settings class in four groups, each
 * under its own SettingsType, and exposes the shared Settings object and the module id. It also
 * turns the base class's profile callbacks into static events. Each callback property returns a
 * delegate that raises the matching static event with this instance as sender, so subscribers need
 * no reference to an instance.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Linq.Expressions;
using Mars.Common.Tools;
using Mars.Common.Profiles;
using ImageProcessorModule.Properties;

namespace ImageProcessorModule
{
	public class IMPModuleAppSettings : ModuleAppSettings
	{
		public IMPModuleAppSettings()
		{
			// Each group names Settings properties through lambdas, and the names are then passed
			// to AddConfigSettings. A Settings property left out of every group is not registered
			// here.
			var sharedConfigProperties =
				PropertiesFor<Settings>()
				.Property<Boolean>(_ => _.ApplyCropSettings)
				.Property<decimal>(_ => _.WidthRatio)
				.Property<decimal>(_ => _.HeightRatio)
				.Property<Int32>(_ => _.ZoomV2)
				.Property<Int32>(_ => _.VerticalOffsetV2)
				.Property<Int32>(_ => _.HorizontalOffsetV2)
				.Property<Int32>(_ => _.FrameEffect)
				.Property<UInt32>(_ => _.RoundedCornerRad)
				.Property<Color>(_ => _.RoundedCornerBackground)
				.Property<bool>(_ => _.ShowFaceRectangle)
				.Property<bool>(_ => _.ShowFaceCenter)
				.Property<bool>(_ => _.ConvertToGrayscale)
				.GetNames();
			AddConfigSettings(sharedConfigProperties, SettingsType.User);

			// Brightness, Contrast, Gamma and Sharpness go under Roaming, while the crop, frame
			// and face options above go under User.
			var sharedValuesProperties =
				PropertiesFor<Settings>()
				.Property<Int32>(_ => _.Brightness)
				.Property<Int32>(_ => _.Contrast)
				.Property<float>(_ => _.Gamma)
				.Property<Int32>(_ => _.Sharpness)
				.GetNames();
			AddConfigSettings(sharedValuesProperties, SettingsType.Roaming);

			var localProperties =
				PropertiesFor<Settings>()
				.Property<Point>(_ => _.ProcessingWindowLocation)
				.Property<String>(_ => _.ImageProcessingType)
				.GetNames();
			AddConfigSettings(localProperties, SettingsType.Local);

			var resizingProperties =
				PropertiesFor<Settings>()
				.Property<bool>(_ => _.ResizingEnabled)
				.Property<Size>(_ => _.ResultSize)
				.Property<bool>(_ => _.EnlargeEnabled)
				.GetNames();
			AddConfigSettings(resizingProperties, SettingsType.System);
		}

		/// <summary>
		/// Returns the single synchronized Settings.Default instance, so every caller reads and
		/// writes the same values.
		/// </summary>
		public override ApplicationSettingsBase ModuleSettings { get { return Settings.Default; } }

		/// <summary>
		/// IPMSettingsProvider passes this same constant to its base, which ties the provider to
		/// this module.
		/// </summary>
		public const string IMPModuleId = "ImageProcessorModule";
		public override string ModuleId { get { return IMPModuleId; } }

		/// <summary>
		/// The add and remove accessors are declared new and static, so they hide the base event
		/// and store handlers in a static field shared by all instances.
		/// </summary>
		public new static event EventHandler<EventArgs<string>> ProfileChanged
		{
			add { _profileChanged += value; }
			remove { _profileChanged -= value; }
		}
		/// <summary>
		/// The field starts as a no-op lambda, so the callbacks can invoke it without a null check,
		/// even when no handler is attached or all have been removed.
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
		/// Each get builds a new delegate that captures this and puts the profile name into
		/// EventArgs&lt;string&gt;.Data before raising the static event.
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
			get { return () => _profileSaving(this, System.EventArgs.Empty); }
		}
		public override Action LatestProfileModifiedCallback
		{
			get { return () => _latestProfileModified(this, System.EventArgs.Empty); }
		}
	}
}
