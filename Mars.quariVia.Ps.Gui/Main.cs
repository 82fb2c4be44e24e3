/*
 * Starts the program by running Application with Bootstrapper and passing the command-line
 * arguments. Application sets up the shared application base for DeviceType.Ps and supplies a
 * PsGuiModule built from GetAppInfo. It also adds the PS and PS GUI module settings to the
 * settings that the base returns.
 */
using System;
using Mars.Common;
using Mars.Common.Profiles;
using Mars.quariVia.Core;

namespace Mars.quariVia.Ps.Gui
{
    internal class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            new Application().Run<Bootstrapper>(args);
        }
    }

    internal class Application : QuariviaApplication<CameraList, ApplicationController>
    {
        public Application() : base(DeviceType.Ps)
        {
        }

        protected override QuariviaModule<CameraList, ApplicationController> CreateAppModule()
        {
            return new PsGuiModule(GetAppInfo());
        }

        protected override byte GetAppCode()
        {
            return 39;
        }

        protected override ModuleAppSettings[] GetModulesSettings()
        {
            // The base settings come first, and the two PS entries are appended after them.
            var modules = new System.Collections.Generic.List<ModuleAppSettings>(base.GetModulesSettings())
                              {
                                  new PSModuleAppSettings(),
                                  new PSGuiModuleAppSettings()
                              };
            return modules.ToArray();
        }
    }
}
