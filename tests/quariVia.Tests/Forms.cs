using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace quariVia.Tests
{
    /// <summary>
    /// Reaches into forms the way a user's clicks would: their controls and their private fields.
    /// </summary>
    internal static class Forms
    {
        /// <summary>
        /// The search is depth first, with a control yielded before its children. The parent itself
        /// is never included.
        /// </summary>
        public static IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T)
                    yield return (T)control;
                foreach (T child in Controls<T>(control))
                    yield return child;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            // GetField on the runtime type does not see private fields declared in base classes. A
            // missing name gives null and fails here.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
