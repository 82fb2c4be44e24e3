/*
 * Autofac module that keeps the base registrations and then adds this application's own. It
 * registers the type returned by GetCameraSettingsFormType as ICameraSettingsForm, and
 * FatalErrorDialog as itself; by Autofac's default, each resolve creates a new instance.
 */
using System;
using Autofac;
using Mars.quariVia.Core;

namespace Mars.quariVia.Ps.Gui
{
    public class PsGuiModule : QuariviaModule<CameraList, ApplicationController>
    {
        #region Constructors
        public PsGuiModule(ApplicationInformation applicationInformation)
            : base(applicationInformation)
        {
        }
        #endregion

        #region Methods

        #region Protected Methods
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType(GetCameraSettingsFormType()).As<ICameraSettingsForm>();
            builder.RegisterType<FatalErrorDialog>().AsSelf();
        }
        #endregion

        #region Private Methods
        private static Type GetCameraSettingsFormType()
        {
            return typeof(CameraSettingsForm);
        }
        #endregion

        #endregion
    }
}
