// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// A sort definition being built: its keys plus the culture and compare options to sort with.
    /// </summary>
    public class RowSortEditable : IEnumerable<RowSortProperty>
    {
        private readonly List<RowSortProperty> _items;

        public RowSortEditable(RowSort sort)
        {
            _items = new List<RowSortProperty>(sort ?? RowSort.Empty);
            SortRegion = CultureInfo.CurrentCulture;
        }

        public int Count => _items.Count;

        public CultureInfo SortRegion { get; set; }

        /// <summary>The name of <see cref="SortRegion"/>; an unknown name leaves the culture as it is.</summary>
        public string SortRegionName
        {
            get => SortRegion?.Name;
            set
            {
                try
                {
                    SortRegion = string.IsNullOrEmpty(value) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(value);
                }
                catch (CultureNotFoundException)
                {
                }
            }
        }

        public bool MatchCase { get; set; }

        public bool IgnoreSymbols { get; set; }

        /// <summary>Adds a last key comparing the column by its own type.</summary>
        public void AddBottom(Column column, SortDirection direction)
        {
            AddBottom(column, column.ColumnType, direction);
        }

        /// <summary>Adds a last key; a key on the same column is replaced.</summary>
        public void AddBottom(Column column, TextType sortType, SortDirection direction)
        {
            _items.RemoveAll(item => item.Column == column);
            _items.Add(new RowSortProperty(column, sortType, direction));
        }

        public IEnumerator<RowSortProperty> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
