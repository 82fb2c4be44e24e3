/*
 * Base Autofac module that registers every type in the derived module's assembly assignable to
 * IService. It shapes each registration from the type's attributes: always as its implemented
 * interfaces, and optionally as a singleton, as itself, with property injection, or keyed.
 * RegisterOptionsPages separately adds every IOptionPage type of a given assembly.
 */
using System;
using System.Reflection;

using Autofac;
using Autofac.Builder;

using Mars.Common.Options;

namespace Mars.quariVia.Core
{
	public class ModuleBase : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			RegisterAssemblyServices(builder, GetType().Assembly);
		}

		protected void RegisterAssemblyServices(ContainerBuilder builder, Assembly assembly)
		{
			var serviceRegistration = builder.RegisterAssemblyTypes(assembly)
				.AssignableTo<IService>();

			// The action runs once per scanned type, so the attribute checks apply to each type on
			// its own.
			serviceRegistration.ActivatorData.ConfigurationActions.Add(ConfigureServiceRegistration);
		}

		private void ConfigureServiceRegistration(Type type, IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder)
		{
			registrationBuilder.AsImplementedInterfaces();

			if (ServiceMetaAttribute.IsShared(type))
			{
				registrationBuilder.SingleInstance();
			}

			if (ServiceMetaAttribute.IsRegisterSelf(type))
			{
				registrationBuilder.AsSelf();
			}

			if (ServiceMetaAttribute.IsPropertiesAutowired(type))
			{
				registrationBuilder.PropertiesAutowired();
			}

			if (ServiceKeyAttribute.IsKeyed(type))
			{
				object serviceKey = ServiceKeyAttribute.GetKey(type);
				Type serviceType = ServiceKeyAttribute.GetServiceType(type);

				registrationBuilder.Keyed(serviceKey, serviceType);
			}
		}

		protected void RegisterOptionsPages(ContainerBuilder builder, Assembly assembly)
		{
			builder.RegisterAssemblyTypes(assembly)
				.AssignableTo<IOptionPage>()
				.As<IOptionPage>();
		}
	}
}
