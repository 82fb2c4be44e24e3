/*
 * Builds the program from Autofac modules and runs it. A subclass supplies the application's
 * module and its app code, and may add modules through AddModule before Run. Run registers the
 * core module with the command-line arguments, then the application's module, then each added
 * module in the order it was added, and finally the bootstrapper type. It then resolves the
 * bootstrapper and runs it inside the container's lifetime. GetAppInfo builds the application
 * information once from the product name, device type, CLI flag, app code and module settings.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.Core;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Profiles;

namespace Mars.quariVia.Core
{
	/// <summary>
	/// The program: joins the core module, the application's module and the added modules in a container,
	/// then runs the bootstrapper.
	/// </summary>
	public abstract class QuariviaApplication<TCameraList, TApplicationController> : IApplication
		where TCameraList : ICameraList
		where TApplicationController : IApplicationController
	{
		private const string ProductName = "quariVia";

		private readonly DeviceType deviceType;
		private readonly List<IModule> modules = new List<IModule>();
		private ApplicationInformation appInfo;

		protected QuariviaApplication(DeviceType deviceType)
		{
			this.deviceType = deviceType;
		}

		public bool IsCli { get; set; }

		public void AddModule(IModule module)
		{
			modules.Add(module);
		}

		public void Run<TBootstrapper>(string[] args) where TBootstrapper : IBootstrapper
		{
			var builder = new ContainerBuilder();
			builder.RegisterModule(new CoreModule(args));
			builder.RegisterModule(CreateAppModule());
			// Added modules are registered after the core and application modules. Under Autofac's
			// default of last registration wins, a module added here can override their services.
			modules.ForEach(module => builder.RegisterModule(module));
			builder.RegisterType<TBootstrapper>().AsSelf();

			using (IContainer container = builder.Build())
			{
				// The container is disposed as soon as Run returns, and with it the components it
				// owns, so the bootstrapper's Run must cover the program's whole life.
				container.Resolve<TBootstrapper>().Run();
			}
		}

		protected abstract QuariviaModule<TCameraList, TApplicationController> CreateAppModule();

		protected abstract byte GetAppCode();

		protected virtual ModuleAppSettings[] GetModulesSettings()
		{
			return new ModuleAppSettings[] { new CoreModuleAppSettings(), new IMPModuleAppSettings() };
		}

		protected ApplicationInformation GetAppInfo()
		{
			// The information is built on the first call and kept, so IsCli and GetAppCode are
			// read only once. Set IsCli before anything calls GetAppInfo.
			return appInfo ?? (appInfo = new ApplicationInformation(ProductName, deviceType, ProductType.Capture, IsCli, GetAppCode(), GetModulesSettings()));
		}
	}
}
