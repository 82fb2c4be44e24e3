/*
 * Marks a class or interface for keyed registration. The static helpers read the mark found on the
 * type, its base classes or its interfaces.
 */
using System;

namespace Mars.quariVia.Core
{
	/// <summary>
	/// Registers a service under a key, as the given service type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class ServiceKeyAttribute : Attribute
	{
		public object Key { get; private set; }

		public Type ServiceType { get; private set; }

		public ServiceKeyAttribute(object key, Type serviceType)
		{
			Key = key;
			ServiceType = serviceType;
		}

		public static bool IsKeyed(Type type)
		{
			return type.FindServiceAttribute<ServiceKeyAttribute>() != null;
		}

		/// <summary>
		/// GetKey and GetServiceType dereference the found attribute without a null check. Call
		/// IsKeyed first on types that may have no mark.
		/// </summary>
		public static object GetKey(Type type)
		{
			return type.FindServiceAttribute<ServiceKeyAttribute>().Key;
		}

		public static Type GetServiceType(Type type)
		{
			return type.FindServiceAttribute<ServiceKeyAttribute>().ServiceType;
		}
	}
}
