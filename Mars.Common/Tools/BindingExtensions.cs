using System;
using System.ComponentModel;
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
            string name = sourceProperty.GetNameFor();
            Binding binding = control.DataBindings.Add(controlProperty.GetNameFor(), source, name, false,
                DataSourceUpdateMode.OnPropertyChanged);

            // Mono's Binding follows only the source's <Name>Changed events, not INotifyPropertyChanged.
            var notifying = source as INotifyPropertyChanged;
            if (notifying != null)
            {
                PropertyChangedEventHandler changed = (s, e) =>
                {
                    if (e.PropertyName == name)
                    {
                        binding.ReadValue();
                    }
                };
                notifying.PropertyChanged += changed;
                control.Disposed += (s, e) => notifying.PropertyChanged -= changed;
            }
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
