using System;
using System.ComponentModel;
using System.Reflection;

namespace Mars.Common.CommandLineParsing
{
    /// <summary>
    /// Fills an object's public settable properties from command line switches of the same name.
    /// </summary>
    public static class CommandLineParser
    {
        /// <exception cref="ArgumentException">A switch names no property of the target, or its value does not convert to the property's type.</exception>
        public static void ParseArguments(object target, CommandLineDictionary arguments)
        {
            foreach (var argument in arguments)
            {
                PropertyInfo property = target.GetType().GetProperty(argument.Key,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || property.GetSetMethod() == null)
                {
                    throw new ArgumentException(string.Format("Unknown command line switch: /{0}", argument.Key), "arguments");
                }
                property.SetValue(target, ConvertValue(property, argument.Value), null);
            }
        }

        private static object ConvertValue(PropertyInfo property, string value)
        {
            if (property.PropertyType == typeof(bool) && value.Length == 0)
            {
                return true;
            }
            try
            {
                return TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    string.Format("Invalid value of command line switch /{0}: {1}", property.Name, value), "arguments", ex);
            }
        }
    }
}
