// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// Compares rows by the keys of a sort. Text compares by the culture; other types compare by
    /// their parsed values, with cells that don't parse after those that do (in text order).
    /// </summary>
    internal class RowSortComparer : IComparer<Row>
    {
        private readonly RowSortProperty[] _items;
        private readonly CultureInfo _culture;
        private readonly CompareOptions _options;

        public RowSortComparer(RowSort sort, CultureInfo culture, bool matchCase, bool ignoreSymbols)
        {
            _items = new List<RowSortProperty>(sort).ToArray();
            _culture = culture ?? CultureInfo.CurrentCulture;
            _options = CompareOptions.None;
            if (!matchCase) { _options |= CompareOptions.IgnoreCase; }
            if (ignoreSymbols) { _options |= CompareOptions.IgnoreSymbols; }
        }

        public int Compare(Row x, Row y)
        {
            foreach (RowSortProperty item in _items)
            {
                int result = CompareText(item.SortType, x[item.Column], y[item.Column]);
                if (result != 0)
                {
                    return item.Direction == SortDirection.Descending ? -result : result;
                }
            }
            return 0;
        }

        private int CompareText(TextType sortType, string x, string y)
        {
            if (sortType != TextType.None && sortType != TextType.Text)
            {
                bool parsedX = sortType.TryParseValue(_culture, x, out object valueX) && !string.IsNullOrWhiteSpace(x);
                bool parsedY = sortType.TryParseValue(_culture, y, out object valueY) && !string.IsNullOrWhiteSpace(y);
                if (parsedX && parsedY)
                {
                    int compared = Comparer<object>.Default.Compare(valueX, valueY);
                    if (compared != 0) { return compared; }
                }
                else if (parsedX != parsedY)
                {
                    return parsedX ? -1 : 1;
                }
            }
            return _culture.CompareInfo.Compare(x ?? string.Empty, y ?? string.Empty, _options);
        }
    }
}
