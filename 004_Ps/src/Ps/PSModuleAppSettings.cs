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

        public new static event EventHandler<EventArgs<string>> ProfileChanged
        {
            add { _profileChanged += value; }
            remove { _profileChanged -= value; }
        }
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

        #endregion
    }
}
