// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>
    /// A fixed list of sort keys, first key first.
    /// </summary>
    public class RowSort : IEnumerable<RowSortProperty>
    {
        private readonly List<RowSortProperty> _items;

        public RowSort()
        {
            _items = new List<RowSortProperty>();
        }

        public RowSort(IEnumerable<RowSortProperty> items)
        {
            _items = new List<RowSortProperty>(items);
        }

        /// <summary>A sort with no keys.</summary>
        public static RowSort Empty => new RowSort();

        public int Count => _items.Count;

        public RowSortProperty this[int index] => _items[index];

        /// <summary>The key on the column; null when the column isn't sorted on.</summary>
        public RowSortProperty this[Column column] => _items.FirstOrDefault(item => item.Column == column);

        public bool IsEmpty()
        {
            return _items.Count == 0;
        }

        public RowSort Clone()
        {
            return new RowSort(_items);
        }

        /// <summary>
        /// Adds the column as the last key (ascending, by its column type); when it is a key
        /// already its direction is turned round.
        /// </summary>
        public static RowSort operator +(RowSort sort, Column column)
        {
            List<RowSortProperty> items = new List<RowSortProperty>(sort ?? Empty);
            int index = items.FindIndex(item => item.Column == column);
            if (index >= 0)
            {
                items[index] = Flip(items[index]);
            }
            else
            {
                items.Add(new RowSortProperty(column, column.ColumnType, SortDirection.Ascending));
            }
            return new RowSort(items);
        }

        /// <summary>
        /// Sorts on the column alone: ascending, or turned round when it is already the only key.
        /// </summary>
        public static RowSort operator %(RowSort sort, Column column)
        {
            if (sort != null && sort.Count == 1 && sort[0].Column == column)
            {
                return new RowSort(new[] { Flip(sort[0]) });
            }
            return new RowSort(new[] { new RowSortProperty(column, column.ColumnType, SortDirection.Ascending) });
        }

        public IEnumerator<RowSortProperty> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static RowSortProperty Flip(RowSortProperty item)
        {
            return new RowSortProperty(item.Column, item.SortType,
                item.Direction == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending);
        }
    }
}
