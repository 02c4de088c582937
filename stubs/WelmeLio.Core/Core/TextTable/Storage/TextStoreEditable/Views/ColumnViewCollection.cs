// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// The columns of a view in the view's order, each shown or hidden. It follows the table's
    /// columns: while the view keeps the table's order it takes over every change of it; once
    /// rearranged it keeps its own order, drops deleted columns and puts new ones after the column
    /// before them in the table.
    /// </summary>
    public class ColumnViewCollection : IEnumerable<ColumnView>
    {
        private readonly Table _table;
        private readonly List<ColumnView> _items = new List<ColumnView>();
        private int _tableChangeCount = -1;
        private bool _followsTable = true;
        private ColumnCollection _shown;
        private int _shownChangeCount = -1;

        internal ColumnViewCollection(Table table)
        {
            _table = table;
            _table.Columns.ColumnChange += TableColumns_ColumnChange;
        }

        #region Properties

        public int Count
        {
            get
            {
                Sync();
                return _items.Count;
            }
        }

        public ColumnView this[int index]
        {
            get
            {
                Sync();
                return _items[index];
            }
        }

        /// <summary>The view of a column (null when the column is not in the view).</summary>
        public ColumnView this[Column column]
        {
            get
            {
                int index = IndexOf(column);
                return index < 0 ? null : this[index];
            }
        }

        /// <summary>Grows by one on every change of the view's columns.</summary>
        public int ChangeCount { get; private set; }

        /// <summary>True when the view's columns differ from the table's (order or hidden ones).</summary>
        public bool SourceDifferent
        {
            get
            {
                Sync();
                return _items.Any(item => !item.Visible) || !_items.Select(item => item.Column).SequenceEqual(_table.Columns);
            }
        }

        #endregion

        #region Look up

        public bool IsIndexInRange(int index)
        {
            return index >= 0 && index < Count;
        }

        public int IndexOf(ColumnView columnView)
        {
            Sync();
            return _items.IndexOf(columnView);
        }

        public int IndexOf(Column column)
        {
            Sync();
            return _items.FindIndex(item => item.Column == column);
        }

        public IEnumerator<ColumnView> GetEnumerator()
        {
            Sync();
            return _items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Change

        /// <summary>Back to the table's columns: all shown, in the table's order (keepWidths keeps widths).</summary>
        public void SyncAll(bool resetWidths)
        {
            Sync();
            _items.Clear();
            _followsTable = true;
            _tableChangeCount = -1;
            Sync();
            OnChanged(false);
        }

        /// <summary>Orders the view's columns by name.</summary>
        public void Sort(SortDirection direction)
        {
            Sync();
            List<ColumnView> sorted = _items.OrderBy(item => item.Column.DisplayName(), StringComparer.CurrentCultureIgnoreCase).ToList();
            if (direction == SortDirection.Descending) { sorted.Reverse(); }
            _items.Clear();
            _items.AddRange(sorted);
            OnChanged(true);
        }

        /// <summary>Takes the order (and so the set) of the given column views.</summary>
        public void AlignWith(IEnumerable<ColumnView> order)
        {
            Sync();
            List<ColumnView> aligned = order.Where(item => item.Owner == this && _items.Contains(item)).Distinct().ToList();
            aligned.AddRange(_items.Where(item => !aligned.Contains(item)));
            _items.Clear();
            _items.AddRange(aligned);
            OnChanged(true);
        }

        /// <summary>Gives the columns one width.</summary>
        public void SetWidths(IEnumerable<ColumnView> viewColumns, int width)
        {
            foreach (ColumnView item in viewColumns)
            {
                item.Width = width;
            }
            ChangeCount++;
        }

        /// <summary>Marks the columns changed so that watchers refresh.</summary>
        public void NudgeChangeCount()
        {
            ChangeCount++;
        }

        internal void Move(ColumnView item, int index)
        {
            Sync();
            int from = _items.IndexOf(item);
            if (from < 0) { return; }
            index = Math.Max(0, Math.Min(index, _items.Count - 1));
            if (index == from) { return; }
            _items.RemoveAt(from);
            _items.Insert(index, item);
            _table.Record(new Capture.ChangeViewColumnMoved(this, item, from));
            OnChanged(true);
        }

        internal void OnChanged(bool reordered)
        {
            if (reordered) { _followsTable = false; }
            ChangeCount++;
            if (_shown != null) { _ = Shown; }
        }

        /// <summary>Stops following the table's columns.</summary>
        internal void Detach()
        {
            _table.Columns.ColumnChange -= TableColumns_ColumnChange;
        }

        private void TableColumns_ColumnChange(Interfaces.IColumnCollection sender, ColumnChangeEventArgs args)
        {
            if (_shown != null)
            {
                _ = Shown;
                int index = args.Change == ColumnChangeType.Change && args.Index >= 0 ? _shown.IndexOf(sender[args.Index]) : -1;
                if (index >= 0) { _shown.RaiseChange(ColumnChangeType.Change, index); }
            }
        }

        #endregion

        #region Shown columns

        /// <summary>
        /// The shown columns in the view's order. Brought up to date, it takes out the columns no
        /// longer shown (Remove), puts newly shown ones in at their place (Insert) and is reset (All)
        /// only when the order still differs; a shown column's own change is raised as Change.
        /// </summary>
        internal ColumnCollection Shown
        {
            get
            {
                Sync();
                if (_shown == null)
                {
                    _shown = new ColumnCollection(Enumerable.Empty<Column>());
                }
                if (_shownChangeCount != ChangeCount)
                {
                    _shownChangeCount = ChangeCount;
                    // A column's own change (its type, its name) keeps the list as it is, so a caller
                    // walking the view's columns while it sets them is not cut off.
                    List<Column> shown = _items.Where(item => item.Visible).Select(item => item.Column).ToList();
                    HashSet<Column> keep = new HashSet<Column>(shown);
                    foreach (Column gone in _shown.Where(column => !keep.Contains(column)).ToList())
                    {
                        _shown.Remove(gone);
                    }
                    HashSet<Column> held = new HashSet<Column>(_shown);
                    for (int index = 0; index < shown.Count; index++)
                    {
                        if (!held.Contains(shown[index])) { _shown.Insert(index, shown[index]); }
                    }
                    if (!shown.SequenceEqual(_shown))
                    {
                        _shown.Reset(shown);
                    }
                }
                return _shown;
            }
        }

        /// <summary>Brings the list up to date with the table's columns.</summary>
        private void Sync()
        {
            ColumnCollection columns = _table.Columns;
            if (_tableChangeCount == columns.ChangeCount) { return; }
            Dictionary<Column, ColumnView> known = _items.ToDictionary(item => item.Column);
            if (_followsTable)
            {
                _items.Clear();
                foreach (Column column in columns)
                {
                    _items.Add(known.TryGetValue(column, out ColumnView item) ? item : new ColumnView(this, column));
                }
            }
            else
            {
                HashSet<Column> present = new HashSet<Column>(columns);
                _items.RemoveAll(item => !present.Contains(item.Column));
                for (int index = 0; index < columns.Count; index++)
                {
                    if (known.ContainsKey(columns[index])) { continue; }
                    int after = index == 0 ? -1 : _items.FindIndex(item => item.Column == columns[index - 1]);
                    _items.Insert(after + 1, new ColumnView(this, columns[index]));
                }
            }
            _followsTable = _items.Select(item => item.Column).SequenceEqual(columns);
            _tableChangeCount = columns.ChangeCount;
            ChangeCount++;
        }

        #endregion
    }
}
