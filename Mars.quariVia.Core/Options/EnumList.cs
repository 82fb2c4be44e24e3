/*
 * Builds, for an enum type T, a list pairing each value with display text. The text comes from the
 * value's Description attribute, translated through a resource manager when one is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace Mars.quariVia.Core.Options
{
	public class EnumItem<T>
	{
		private T enumParameter;
		private string description;

		public EnumItem(T enumParameter, string description)
		{
			this.enumParameter = enumParameter;
			this.description = description;
		}

		public T EnumParameter
		{
			get { return enumParameter; }
			set { enumParameter = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}
	}

	public class EnumList<T>
	{
		public static IList<EnumItem<T>> GetEnumItemList(ResourceManager rm)
		{
			IList<EnumItem<T>> result = new List<EnumItem<T>>();
		    
			// Enum.GetValues throws if T is not an enum, and it returns values sorted by their
			// underlying numbers.
			foreach (T enumItem in Enum.GetValues(typeof(T)))
			{
				string itemDescription = GetEnumParameterDescription(enumItem, rm);
			        
				var item = new EnumItem<T>(enumItem, itemDescription);
				result.Add(item);
			}
			return result;
		}

		private static string GetEnumParameterDescription(T enumItem, ResourceManager rm)
		{
		    FieldInfo fi = enumItem.GetType().GetField(enumItem.ToString());

			var attributes = 
				(DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

			if (attributes.Length > 0)
			{
				// The description acts as a resource key. If the resource is missing or empty, the
				// key itself is shown: for example, Description("Fast") with no Fast resource
				// yields Fast. Without any Description attribute, the member name is used.
				string key = attributes[0].Description;

				if (rm != null && !string.IsNullOrEmpty(key))
				{
					string res = rm.GetString(key);
					return string.IsNullOrEmpty(res) ? key : res;
				}
                
				return key;
			}
			return enumItem.ToString();
		}
	}
}
