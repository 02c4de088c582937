// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions
{
    /// <summary>
    /// Reads cell text as the value of a column type.
    /// </summary>
    public static class ColumnExtensions
    {
        /// <summary>The columns' display names as one phrase: "A", "A and B", "A, B and C".</summary>
        public static string MakeColumnsDescription(this IEnumerable<Column> columns)
        {
            List<string> names = columns.Where(column => column != null).Select(column => column.DisplayName()).ToList();
            if (names.Count <= 1)
            {
                return names.FirstOrDefault() ?? string.Empty;
            }
            return string.Join(", ", names.Take(names.Count - 1)) + " and " + names[names.Count - 1];
        }

        /// <summary>
        /// Parses the text as the type; on failure value is null and the result false. Text (and no
        /// type) always succeeds with the text itself.
        /// </summary>
        public static bool TryParseValue(this TextType textType, CultureInfo culture, string text, out object value)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            value = null;
            string trimmed = (text ?? string.Empty).Trim();
            switch (textType)
            {
                case TextType.Integer:
                    if (Int64.TryParse(trimmed, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out long integer))
                    {
                        value = integer;
                        return true;
                    }
                    return false;
                case TextType.Double:
                    if (Double.TryParse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, culture, out double real))
                    {
                        value = real;
                        return true;
                    }
                    return false;
                case TextType.Percentage:
                    string percent = trimmed.EndsWith(culture.NumberFormat.PercentSymbol) ? trimmed.Substring(0, trimmed.Length - culture.NumberFormat.PercentSymbol.Length).Trim() : trimmed;
                    if (Double.TryParse(percent, NumberStyles.Float | NumberStyles.AllowThousands, culture, out double ratio))
                    {
                        value = percent.Length == trimmed.Length ? ratio : ratio / 100.0;
                        return true;
                    }
                    return false;
                case TextType.Currency:
                    if (Decimal.TryParse(trimmed, NumberStyles.Currency, culture, out decimal money))
                    {
                        value = money;
                        return true;
                    }
                    return false;
                case TextType.Date:
                case TextType.DateTime:
                case TextType.Month_and_Year:
                    if (System.DateTime.TryParse(trimmed, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime date))
                    {
                        value = textType == TextType.Date ? date.Date : date;
                        return true;
                    }
                    return false;
                case TextType.Time:
                    if (TimeSpan.TryParse(trimmed, culture, out TimeSpan span))
                    {
                        value = System.DateTime.MinValue.Add(span);
                        return true;
                    }
                    if (System.DateTime.TryParse(trimmed, culture, DateTimeStyles.NoCurrentDateDefault, out DateTime time))
                    {
                        value = time;
                        return true;
                    }
                    return false;
                case TextType.Boolean:
                    if (Boolean.TryParse(trimmed, out bool logical))
                    {
                        value = logical;
                        return true;
                    }
                    switch (trimmed.ToLowerInvariant())
                    {
                        case "yes": case "y": case "1": case "on":
                            value = true;
                            return true;
                        case "no": case "n": case "0": case "off":
                            value = false;
                            return true;
                    }
                    return false;
                case TextType.Text_Length:
                    value = (long)(text ?? string.Empty).Length;
                    return true;
                default:
                    value = text ?? string.Empty;
                    return true;
            }
        }

        /// <summary>
        /// Parses into an existing result; the result is only replaced when the text parses.
        /// </summary>
        public static bool TryParseValueF(this TextType textType, CultureInfo culture, string text, ref object result)
        {
            if (textType.TryParseValue(culture, text, out object value))
            {
                result = value;
                return true;
            }
            return false;
        }
    }
}
