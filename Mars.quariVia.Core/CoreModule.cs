/*
 * Autofac module that first runs the base scan, which registers every IService type in this
 * assembly. It then registers the main form as the single Form and an IScheduler built on that
 * form. It also registers the command-line service with the startup arguments, the UI, messaging
 * and camera factories, and the option pages from this assembly and the voice assembly.
 */
using Autofac;
using Mars.Common;
using Mars.Common.Wizard;
using Mars.quariVia.Core.CommandLine;
using Mars.quariVia.Core.Concurrency;
using Mars.quariVia.Core.Messaging;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.UI;

using System;
using System.Reflection;
using System.Windows.Forms;

using ImageProcessorModule;
using Mars.quariVia.Voice;
using System.Reactive.Concurrency;

namespace Mars.quariVia.Core
{
	public class CoreModule : ModuleBase
	{
		private readonly string[] args;

		public CoreModule(string[] args)
		{
			this.args = args;
		}

		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			var icon = Resources.quariviacapture;
			builder.RegisterInstance(icon).AsSelf();

			builder.RegisterType<MainForm>().As<Form>().AsImplementedInterfaces().SingleInstance();
			// The scheduler is constructed with the same singleton main form instance that is
			// resolved as Form.
			builder.Register(c => new Concurrency.ControlScheduler(c.Resolve<Form>())).As<IScheduler>().SingleInstance();

			// Only non-public instance constructors are considered, and the startup args fill the
			// parameter named args. There is one instance per closed generic type.
			builder.RegisterGeneric(typeof(CommandLineService<>))
				.As(typeof(ICommandLineService<>))
				.FindConstructorsWith(t => t.GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance))
				.WithParameter("args", args)
				.SingleInstance();

			// Registers a factory delegate. Each resolution builds a new CameraConnectorFactory
			// from the component context and returns its Create method.
			builder.Register<Func<bool, string, IImageSourceConnector>>(c => new CameraConnectorFactory(c.Resolve<IComponentContext>()).Create).AsSelf();

			builder.Register(context => new MasterForm
			{
				Text = Resources.NewProfileWizard
			}).As<IMasterForm>();

			builder.RegisterType<ImageProcessorForm>().AsSelf();

			// Product name and CLI flag are read from AppInfo each time the messenger is resolved,
			// not when the module loads.
			builder.Register(
				c => new QuariviaMessenger(AppInfo.ProductName, AppInfo.IsCli, c.Resolve<ICommandLineMessageDispatcher>())).AsSelf().AsImplementedInterfaces();

			builder.RegisterType<Worker>().AsSelf();
			builder.RegisterType<FileNameProvider>().As<IFileNameProvider>();

			RegisterOptionsPages(builder, Assembly.GetExecutingAssembly());
			RegisterOptionsPages(builder, Assembly.GetAssembly(typeof(VoiceOptionsPage)));
		}
	}
}
