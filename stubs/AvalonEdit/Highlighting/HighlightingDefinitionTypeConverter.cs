// Plain stand-in for the AvalonEdit highlighting converter (ICSharpCode.AvalonEdit.Highlighting); called members only.
using System;
using System.ComponentModel;
using System.Globalization;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>Converts a highlighting name to its definition and back.</summary>
    public class HighlightingDefinitionTypeConverter : TypeConverter
    {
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
            return value is string name && name.Length > 0 ? new NamedHighlightingDefinition(name) : null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return (value as IHighlightingDefinition)?.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
