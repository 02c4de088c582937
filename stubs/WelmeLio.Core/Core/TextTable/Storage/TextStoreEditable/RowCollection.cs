// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>
    /// The ordered rows of a table, or of a view that holds its own choice of the table's rows.
    /// Rows inserted here are put into the table too; rows removed here are deleted from the
    /// table and so from every view. Moving and sorting change only this list's order (for a
    /// table's own list that is the document order). Every change is recorded in the table's
    /// open capture.
    /// </summary>
    public class RowCollection : IRowCollection
    {
        private readonly List<Row> _rows = new List<Row>();
        private RowSort _sort = RowSort.Empty;

        internal RowCollection(Table table, View view)
        {
            Table = table;
            View = view;
            SortRegion = CultureInfo.CurrentCulture;
        }

        public event RowChangeEventHandler RowChange;

        public event RowBlockChangeEventHandler RowBlockChange;

        #region Properties

        public Table Table { get; }

        /// <summary>The view whose own list this is; null for the table's rows.</summary>
        internal View View { get; }

        internal bool IsTableRows => View == null;

        public int Count => _rows.Count;

        public Row this[int index] => _rows[index];

        /// <summary>The sort last set; applied by <see cref="ApplySort"/>.</summary>
        public RowSort Sort
        {
            get => _sort;
            set => _sort = value ?? RowSort.Empty;
        }

        public CultureInfo SortRegion { get; set; }

        public bool MatchCaseSort { get; set; }

        public bool IgnoreSymbolsSort { get; set; }

        #endregion

        #region Look up

        public bool IsIndexInRange(int index)
        {
            return index >= 0 && index < _rows.Count;
        }

        public int GetIndex(Row row)
        {
            return _rows.IndexOf(row);
        }

        public int IndexOf(Row row)
        {
            return _rows.IndexOf(row);
        }

        public Row FindID(ulong id)
        {
            if (IsTableRows) { return Table.FindRow(id); }
            return _rows.FirstOrDefault(row => row.ID == id);
        }

        public int FindIDIndex(ulong id)
        {
            Row row = FindID(id);
            return row == null ? -1 : _rows.IndexOf(row);
        }

        public IEnumerator<Row> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Edit

        /// <summary>Adds the row at the end and returns its index.</summary>
        public int Add(Row row)
        {
            InsertRows(_rows.Count, new[] { row });
            return _rows.Count - 1;
        }

        public void Insert(int index, Row row)
        {
            InsertRows(index, new[] { row });
        }

        /// <summary>
        /// Inserts rows at the index. Rows not yet in the table are put into it (for a view's own
        /// list: after the table place of the row before them).
        /// </summary>
        public void InsertRows(int index, IList<Row> rows)
        {
            if (rows == null || rows.Count == 0) { return; }
            index = Math.Max(0, Math.Min(index, _rows.Count));
            if (!IsTableRows)
            {
                Row[] outside = rows.Where(row => !row.InTable).ToArray();
                if (outside.Length > 0)
                {
                    int tableIndex = Table.Rows.Count;
                    if (index > 0)
                    {
                        int before = Table.Rows.IndexOf(_rows[index - 1]);
                        if (before >= 0) { tableIndex = before + 1; }
                    }
                    Table.Rows.InsertRange(tableIndex, outside);
                }
            }
            InsertRange(index, rows.ToArray());
        }

        /// <summary>Inserts count new empty rows at the index; returns the index, -1 when none.</summary>
        public int InsertNew(int index, int count)
        {
            if (count <= 0) { return -1; }
            Row[] rows = new Row[count];
            for (int loop = 0; loop < count; loop++)
            {
                rows[loop] = Table.CreateRow();
            }
            index = Math.Max(0, Math.Min(index, _rows.Count));
            InsertRows(index, rows);
            return index;
        }

        /// <summary>
        /// Inserts copies of count rows, starting with the row at <paramref name="sourceIndex"/>,
        /// at <paramref name="index"/>; returns the index, -1 when none.
        /// </summary>
        public int InsertCopy(int sourceIndex, int index, int count)
        {
            if (count <= 0 || !IsIndexInRange(sourceIndex)) { return -1; }
            Row[] rows = new Row[count];
            for (int loop = 0; loop < count; loop++)
            {
                int from = sourceIndex + loop;
                rows[loop] = Table.CreateRow(_rows[IsIndexInRange(from) ? from : sourceIndex]);
            }
            index = Math.Max(0, Math.Min(index, _rows.Count));
            InsertRows(index, rows);
            return index;
        }

        /// <summary>Deletes the row at the index from the table.</summary>
        public void RemoveAt(int index)
        {
            Row row = _rows[index];
            if (IsTableRows)
            {
                Table.DropFromViews(new HashSet<Row> { row });
                RemoveRange(index, 1);
            }
            else
            {
                Table.DeleteRows(new[] { row });
            }
        }

        /// <summary>Deletes the rows from the table.</summary>
        public void RemoveBlock(IEnumerable<Row> rows)
        {
            Table.DeleteRows(rows);
        }

        /// <summary>Deletes count rows from the index on from the table.</summary>
        public void RemoveBlock(int index, int count)
        {
            Table.DeleteRows(_rows.Skip(index).Take(count).ToArray());
        }

        /// <summary>Deletes every row of the list from the table.</summary>
        public void Clear()
        {
            Table.DeleteRows(_rows.ToArray());
        }

        /// <summary>
        /// Moves a run of rows by the offset (kept within the list). Returns where the run is now,
        /// or null when it doesn't move.
        /// </summary>
        public BlockRef MoveBlock(BlockRef block, int offset)
        {
            if (block == null || block.Count <= 0 || block.Index < 0 || block.Index + block.Count > _rows.Count) { return null; }
            int to = Math.Max(0, Math.Min(block.Index + offset, _rows.Count - block.Count));
            if (to == block.Index) { return null; }
            MoveRange(block.Index, block.Count, to);
            return new BlockRef(to, block.Count);
        }

        #endregion

        #region Order

        /// <summary>A snapshot of the row order.</summary>
        public IDIndexStatic64<Row> GetRowOrder()
        {
            return new IDIndexStatic64<Row>(_rows);
        }

        /// <summary>
        /// Puts the rows back in a snapshot's order (rows the snapshot lacks follow, in their
        /// current order) and sets the sort.
        /// </summary>
        public void ApplyRowOrder(IDIndexStatic64<Row> order, RowSort sort)
        {
            HashSet<Row> present = new HashSet<Row>(_rows);
            List<Row> ordered = new List<Row>(_rows.Count);
            foreach (Row row in order)
            {
                if (present.Remove(row)) { ordered.Add(row); }
            }
            ordered.AddRange(_rows.Where(present.Contains));
            SetOrder(ordered.ToArray());
            Sort = sort;
        }

        /// <summary>
        /// Orders the rows by the sort (a stable sort; no keys leaves the order as it is).
        /// </summary>
        public void ApplySort(bool force)
        {
            if (_sort.Count == 0) { return; }
            RowSortComparer comparer = new RowSortComparer(_sort, SortRegion, MatchCaseSort, IgnoreSymbolsSort);
            Row[] sorted = _rows.OrderBy(row => row, comparer).ToArray();
            if (!force && sorted.SequenceEqual(_rows)) { return; }
            SetOrder(sorted);
        }

        #endregion

        #region Recorded changes

        internal void InsertRange(int index, Row[] rows)
        {
            _rows.InsertRange(index, rows);
            if (IsTableRows)
            {
                Table.OnRowsEntered(rows);
            }
            Table.Record(new ChangeRowsInserted(this, index, rows.Length));
            RowChange?.Invoke(this, new RowChangeEventArgs(index + rows.Length == _rows.Count ? RowChangeType.Append : RowChangeType.Insert, index, rows.Length));
        }

        internal void RemoveRange(int index, int count)
        {
            Row[] removed = _rows.GetRange(index, count).ToArray();
            _rows.RemoveRange(index, count);
            if (IsTableRows)
            {
                Table.OnRowsLeft(removed);
            }
            Table.Record(new ChangeRowsRemoved(this, index, removed));
            RowChange?.Invoke(this, new RowChangeEventArgs(_rows.Count == 0 ? RowChangeType.Clear : RowChangeType.Items, index, count));
        }

        internal void MoveRange(int from, int count, int to)
        {
            List<Row> run = _rows.GetRange(from, count);
            _rows.RemoveRange(from, count);
            _rows.InsertRange(to, run);
            Table.Record(new ChangeRowsMoved(this, from, count, to));
            RowChange?.Invoke(this, new RowChangeEventArgs(RowChangeType.Items, Math.Min(from, to), count));
        }

        internal void SetOrder(Row[] order)
        {
            Row[] oldOrder = _rows.ToArray();
            _rows.Clear();
            _rows.AddRange(order);
            Table.Record(new ChangeRowOrder(this, oldOrder));
            RowChange?.Invoke(this, new RowChangeEventArgs(RowChangeType.Items, -1, _rows.Count));
        }

        /// <summary>
        /// Takes the rows out of this list, run by run from the bottom up, so each recorded
        /// index holds for the undo.
        /// </summary>
        /// <summary>Appends a loaded block of rows (putting them into the table when needed).</summary>
        internal void AppendBlock(IList<Row> rows)
        {
            int index = _rows.Count;
            InsertRows(index, rows);
            RowBlockChange?.Invoke(this, new RowBlockChangeEventArgs(RowBlockChangeType.Append, index, rows.Count));
        }

        internal void DropRows(HashSet<Row> rows)
        {
            int index = _rows.Count - 1;
            while (index >= 0)
            {
                if (!rows.Contains(_rows[index]))
                {
                    index--;
                    continue;
                }
                int end = index;
                while (index >= 0 && rows.Contains(_rows[index]))
                {
                    index--;
                }
                RemoveRange(index + 1, end - index);
            }
        }

        #endregion
    }
}
