using System;
using System.Linq;

namespace Mars.quariVia.Core
{
	/// <summary>
	/// Finds the attributes of a service on its class, its base classes or its interfaces.
	/// </summary>
	public static class ServiceAttributeExtensions
	{
		/// <summary>
		/// The attribute of the service, or a default one when the service has none.
		/// </summary>
		public static T GetServiceAttribute<T>(this Type type) where T : Attribute, new()
		{
			// A type without the attribute gets one made by the parameterless constructor.
			return type.FindServiceAttribute<T>() ?? new T();
		}

		internal static T FindServiceAttribute<T>(this Type type) where T : Attribute
		{
			// Attributes on the class and its bases come before those on its interfaces; the first
			// one found wins.
			return type.GetCustomAttributes(typeof(T), true)
				.Concat(type.GetInterfaces().SelectMany(i => i.GetCustomAttributes(typeof(T), true)))
				.Cast<T>()
				.FirstOrDefault();
		}
	}
}
