/*
 * Generic Autofac module that, after the base IService scan, registers the supplied
 * ApplicationInformation instance and a factory for activation parameters. It also registers the
 * chosen camera list and application controller types as singletons, and the controller
 * additionally as itself with property injection.
 */
using Autofac;
using System;
using ActivationLib;

namespace Mars.quariVia.Core
{
	public class QuariviaModule<TCameraList, TApplicationController> : ModuleBase 
		where TCameraList : ICameraList
		where TApplicationController : IApplicationController
	{
		protected ApplicationInformation applicationInformation;

		public QuariviaModule(ApplicationInformation applicationInformation)
		{
			this.applicationInformation = applicationInformation;
		}

		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

			builder.RegisterInstance(applicationInformation);
			RegisterActivation(builder);

			builder.RegisterType<TCameraList>().As<ICameraList>().SingleInstance();
			
			builder.RegisterType<TApplicationController>()
					.As<IApplicationController>()
					.AsSelf()
					.SingleInstance()
					.PropertiesAutowired();
		}

		private static void RegisterActivation(ContainerBuilder builder)
		{
			// Registered as a Func, so new ActivationParams are built each time the delegate is
			// invoked.
			builder.RegisterInstance<Func<ActivationParams>>(CreateActivationParams);
		}

		private static ActivationParams CreateActivationParams()
		{
			var activateUrls = new [] { "http://activate.example/quarivia/", "http://activation.example/quarivia/" };
			return new ActivationParams(activateUrls, "http://activate.example/quarivia/", "request", "ACTIVATION_KEY_PLACEHOLDER");
		}
	}
}
