// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Detect
{
    /// <summary>
    /// Works out the type of each column from the rows given to it: the first type, in the order
    /// integer, decimal, percentage, currency, logical, date, time, date and time, that every
    /// non-empty cell of the column reads as; text when none does.
    /// </summary>
    public class TextTypeDetector
    {
        private static readonly TextType[] Candidates =
        {
            TextType.Integer, TextType.Double, TextType.Percentage, TextType.Currency,
            TextType.Boolean, TextType.Date, TextType.Time, TextType.DateTime,
        };

        private readonly CultureInfo _culture;
        private readonly Dictionary<uint, bool[]> _possible = new Dictionary<uint, bool[]>();

        public TextTypeDetector(CultureInfo culture)
        {
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        /// <summary>Takes the cells of a row of the source into account.</summary>
        public void AddRow(ICellSource source, int row)
        {
            Row data = source.Rows[row];
            foreach (Column column in source.Columns)
            {
                string value = data[column];
                if (string.IsNullOrWhiteSpace(value)) { continue; }
                if (!_possible.TryGetValue(column.ID, out bool[] possible))
                {
                    possible = new bool[Candidates.Length];
                    for (int index = 0; index < possible.Length; index++) { possible[index] = true; }
                    _possible.Add(column.ID, possible);
                }
                for (int index = 0; index < Candidates.Length; index++)
                {
                    if (possible[index] && !Matches(Candidates[index], value.Trim()))
                    {
                        possible[index] = false;
                    }
                }
            }
        }

        /// <summary>True when a filled cell of the column has been seen.</summary>
        public bool HasResult(Column column)
        {
            return _possible.ContainsKey(column.ID);
        }

        /// <summary>The column's type (Text when nothing else fits every cell).</summary>
        public TextType FetchResult(Column column)
        {
            if (_possible.TryGetValue(column.ID, out bool[] possible))
            {
                for (int index = 0; index < Candidates.Length; index++)
                {
                    if (possible[index]) { return Candidates[index]; }
                }
            }
            return TextType.Text;
        }

        private bool Matches(TextType textType, string value)
        {
            NumberFormatInfo numbers = _culture.NumberFormat;
            switch (textType)
            {
                case TextType.Integer:
                    return long.TryParse(value, NumberStyles.AllowLeadingSign, _culture, out _);
                case TextType.Double:
                    return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, _culture, out _);
                case TextType.Percentage:
                    return value.EndsWith(numbers.PercentSymbol, StringComparison.Ordinal) &&
                           double.TryParse(value.Substring(0, value.Length - numbers.PercentSymbol.Length).Trim(), NumberStyles.Float | NumberStyles.AllowThousands, _culture, out _);
                case TextType.Currency:
                    return value.Contains(numbers.CurrencySymbol) && decimal.TryParse(value, NumberStyles.Currency, _culture, out _);
                case TextType.Boolean:
                    return bool.TryParse(value, out _);
                case TextType.Date:
                    return DateTime.TryParse(value, _culture, DateTimeStyles.AllowWhiteSpaces, out DateTime date) &&
                           date.TimeOfDay == TimeSpan.Zero && value.IndexOf(_culture.DateTimeFormat.TimeSeparator, StringComparison.Ordinal) < 0;
                case TextType.Time:
                    return DateTime.TryParse(value, _culture, DateTimeStyles.NoCurrentDateDefault, out DateTime time) && time.Date == DateTime.MinValue.Date;
                case TextType.DateTime:
                    return DateTime.TryParse(value, _culture, DateTimeStyles.AllowWhiteSpaces, out _);
                default:
                    return false;
            }
        }
    }
}
