/*
 * Declares the camera module's profile settings. The constructor registers fourteen Settings
 * properties, the zoom and camera options, as roaming config settings. The overrides bind the
 * module to Settings.Default and the id "Ps". Of the profile callbacks, only a profile change is
 * passed on, through the static ProfileChanged event; the update, saving and modified callbacks do
 * nothing.
 */
using System;
using System.Configuration;
using Mars.Common.Profiles;
using Mars.Common.Tools;
using Mars.quariVia.Ps.Properties;

namespace Mars.quariVia.Ps
{
    /// <summary>
    /// The camera settings that profiles keep, and the camera module's profile events.
    /// </summary>
    public class PSModuleAppSettings : ModuleAppSettings
    {
        public PSModuleAppSettings()
        {
            var cameraProperties =
                PropertiesFor<Settings>()
                .Property<Int32>(_ => _.CPZoom)
                .Property<string>(_ => _.CPMeteringType)
                .Property<string>(_ => _.CPResolution)
                .Property<string>(_ => _.CPImageQuality)
                .Property<string>(_ => _.CPWhiteBalance)
                .Property<string>(_ => _.CPISOSpeed)
                .Property<string>(_ => _.CPFocusingZone)
                .Property<string>(_ => _.CPFlashMode)
                .Property<string>(_ => _.CPTV)
                .Property<string>(_ => _.CPAV)
                .Property<string>(_ => _.CPExpComp)
                .Property<string>(_ => _.CPFlashComp)
                .Property<string>(_ => _.CPRedEyeCorr)
                .Property<string>(_ => _.CPFlashPower)
                .GetNames();
            AddConfigSettings(cameraProperties, SettingsType.Roaming);
        }

        public override ApplicationSettingsBase ModuleSettings { get { return Settings.Default; } }

        public const string PSModuleId = "Ps";
        public override string ModuleId { get { return PSModuleId; } }

        #region Profile events

        /// <summary>
        /// The field hides the base member of the same name. Starting with an empty handler means
        /// raising it never meets null. Because it is static, subscribers hear changes from every
        /// instance.
        /// </summary>
        public new static event EventHandler<EventArgs<string>> ProfileChanged = (s, e) => { };

        public override Action<string> ProfileChangedCallback
        {
            // Each read builds a new delegate that raises ProfileChanged with this instance as
            // sender and the profile name as Data.
            get { return name => ProfileChanged(this, new EventArgs<string> { Data = name }); }
        }
        public override Action<string> ProfileUpdatedCallback
        {
            get { return name => { }; }
        }
        public override Action ProfileSavingCallback
        {
            get { return () => { }; }
        }
        public override Action LatestProfileModifiedCallback
        {
            get { return () => { }; }
        }

        #endregion
    }
}
