/*
 * Attribute carrying registration options for IService types, read through GetServiceAttribute by
 * static helpers. Property autowiring defaults to on, while sharing and self-registration default
 * to off.
 */
using System;

namespace Mars.quariVia.Core
{
	public class ServiceMetaAttribute : Attribute
	{
		public bool Shared { get; set; }

		public bool RegisterSelf { get; set; }

		public bool PropertiesAutowired { get; set; }

		public ServiceMetaAttribute()
		{
			PropertiesAutowired = true;
		}

		public static bool IsShared(Type type)
		{
			return type.GetServiceAttribute<ServiceMetaAttribute>().Shared;
		}

		/// <summary>
		/// Transient is simply the negation of Shared.
		/// </summary>
		public static bool IsTransient(Type type)
		{
			return !IsShared(type);
		}

		public static bool IsRegisterSelf(Type type)
		{
			return type.GetServiceAttribute<ServiceMetaAttribute>().RegisterSelf;
		}

		public static bool IsPropertiesAutowired(Type type)
		{
			return type.GetServiceAttribute<ServiceMetaAttribute>().PropertiesAutowired;
		}
	}
}
