/*
 * HotKey wraps a Keys value, that is a key plus its modifier flags, and turns it into text through
 * the WinForms KeysConverter with the invariant culture, so the text is the same whatever the UI
 * language. HotKeyConverter is attached with the TypeConverter attribute, so code that looks up
 * converters through TypeDescriptor, such as the command line parser's value conversion, can turn
 * such text back into a HotKey.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Mars.Common.Controls
{
    /// <summary>
    /// A key with its modifiers that invokes a command, shown and stored as text such as "Ctrl+Add".
    /// </summary>
    [TypeConverter(typeof(HotKeyConverter))]
    public struct HotKey
    {
        private readonly Keys keys;

        public HotKey(Keys keys)
        {
            this.keys = keys;
        }

        public static explicit operator Keys(HotKey hotKey)
        {
            // Gives back the stored Keys, modifier flags included.
            return hotKey.keys;
        }

        public override string ToString()
        {
            // The invariant culture gives the same key names under any UI culture, so stored text
            // reads back on another system.
            return HotKeyConverter.KeysConverter.ConvertToString(null, CultureInfo.InvariantCulture, keys);
        }
    }

    /// <summary>
    /// Converts a <see cref="HotKey"/> to and from its text, so that settings can keep it as a string.
    /// </summary>
    internal class HotKeyConverter : TypeConverter
    {
        internal static readonly KeysConverter KeysConverter = new KeysConverter();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // Blank or whitespace-only text becomes Keys.None instead of being passed on to
            // KeysConverter.
            if (text.Trim().Length == 0)
            {
                return new HotKey(Keys.None);
            }
            // The culture argument is ignored in favour of the invariant one, so text written by
            // ToString parses back to the same keys.
            return new HotKey((Keys)KeysConverter.ConvertFrom(context, CultureInfo.InvariantCulture, text));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is HotKey)
            {
                // For a boxed HotKey, ToString already gives its invariant text.
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
