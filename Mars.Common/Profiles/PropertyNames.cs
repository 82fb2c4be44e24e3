using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Mars.Common.Expressions;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// Collects the names of settings properties, written as <c>.Property(_ => _.Name)</c> calls.
    /// </summary>
    public class PropertyNames<TSettings>
    {
        private readonly List<string> names = new List<string>();

        public PropertyNames<TSettings> Property<TValue>(Expression<Func<TSettings, TValue>> property)
        {
            names.Add(property.GetNameFor());
            return this;
        }

        public IEnumerable<string> GetNames()
        {
            return names;
        }
    }
}
