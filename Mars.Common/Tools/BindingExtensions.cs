using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Mars.Common.Expressions;

namespace Mars.Common.Tools
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Binds the control's property to the source's property, both ways, updated as either changes.
        /// </summary>
        public static void AddBinding<TControl, TSource, TValue>(this TControl control,
            Expression<Func<TControl, TValue>> controlProperty, TSource source,
            Expression<Func<TSource, TValue>> sourceProperty) where TControl : Control
        {
            control.DataBindings.Add(controlProperty.GetNameFor(), source, sourceProperty.GetNameFor(), false,
                DataSourceUpdateMode.OnPropertyChanged);
        }

        public static void RemoveBinding<TControl, TValue>(this TControl control,
            Expression<Func<TControl, TValue>> controlProperty) where TControl : Control
        {
            Binding binding = control.DataBindings[controlProperty.GetNameFor()];
            if (binding != null)
            {
                // Mono's binding keeps its handlers on the control after the removal: it must not write to its item.
                binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
                control.DataBindings.Remove(binding);
            }
        }
    }
}
