/*
 * Module settings for the "PsGui" id. They expose Settings.Default as the backing settings and
 * turn the base class's profile callbacks into static events. Each callback getter returns a new
 * delegate that raises the matching event with this instance as sender, so subscribers to the
 * static events hear from every instance. The constructor registers eight hot-key and zoom-step
 * setting names as general settings through AddConfigSettings.
 */
using System;
using System.Configuration;
using Mars.Common.Profiles;
using Mars.Common.Tools;
using Mars.quariVia.Ps.Gui.Properties;

namespace Mars.quariVia.Ps.Gui
{
    public class PSGuiModuleAppSettings : ModuleAppSettings
    {
        #region Module identifier
        public const string PSGuiModuleId = "PsGui";
        #endregion

        #region Properties

        #region Public
        /// <summary>
        /// Each event starts with an empty handler that outside code cannot remove, so the
        /// callbacks can raise it without a null check.
        /// </summary>
        public static event EventHandler<EventArgs<String>> ProfileChanged = (s, e) => { };
        public static event EventHandler<EventArgs<String>> ProfileUpdated = (s, e) => { };
        public static event EventHandler ProfileSaving = (s, e) => { };
        public static event EventHandler LatestProfileModified = (s, e) => { };
        #endregion

        #region Public Override

        public override string ModuleId
        {
            get
            {
                return PSGuiModuleId;
            }
        }

        public override ApplicationSettingsBase ModuleSettings
        {
            get { return Settings.Default; }
        }

        public override Action<String> ProfileChangedCallback
        {
            get
            {
                // The profile name is passed on in the Data field of the event arguments.
                return name => ProfileChanged(this, new EventArgs<string> { Data = name });
            }
        }

        public override Action<String> ProfileUpdatedCallback
        {
            get
            {
                return name => ProfileUpdated(this, new EventArgs<string> { Data = name });
            }
        }

        public override Action ProfileSavingCallback
        {
            get
            {
                return () => ProfileSaving(this, EventArgs.Empty);
            }
        }

        public override Action LatestProfileModifiedCallback
        {
            get
            {
                return () => LatestProfileModified(this, EventArgs.Empty);
            }
        }
        #endregion

        #endregion

        #region Constructors
        public PSGuiModuleAppSettings()
        {
            // The selectors list the six zoom hot keys and the two step sizes. Only these names
            // are added to the configuration settings.
            var settingNames = PropertiesFor<Settings>()
                                   .Property(_ => _.ZoomMaxHotKey)
                                   .Property(_ => _.ZoomMinHotKey)
                                   .Property(_ => _.ZoomMinusHotKey)
                                   .Property(_ => _.ZoomMinusLargeHotKey)
                                   .Property(_ => _.ZoomPlusHotKey)
                                   .Property(_ => _.ZoomPlusLargeHotKey)
                                   .Property(_ => _.ZoomStep)
                                   .Property(_ => _.ZoomStepLarge)
                                   .GetNames();

            AddConfigSettings(settingNames, SettingsType.General);
        }
        #endregion
    }
}
