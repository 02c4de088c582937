// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>
    /// A table of text: columns, rows in document order, and the views made on it. Changes made
    /// between BeginCapture and EndCapture are recorded so that they can be undone.
    /// </summary>
    public partial class Table : ICellSource, IReportSource, IDisposable
    {
        private readonly Dictionary<ulong, Row> _rowsByID = new Dictionary<ulong, Row>();
        private readonly List<View> _views = new List<View>();
        private readonly Stack<EditCapture> _captures = new Stack<EditCapture>();
        private ulong _nextRowID = 1;
        private int _nextSlot;

        public Table()
        {
            Columns = new ColumnCollection(this);
            Rows = new RowCollection(this, null);
        }

        /// <summary>A table with copies (ID, name, type) of the columns and no rows.</summary>
        public Table(IEnumerable<Column> columns)
            : this()
        {
            foreach (Column column in columns)
            {
                Column copy = new Column(column.Name, column.ColumnType) { Length = column.Length, ID = column.ID };
                Columns.Insert(Columns.Count, copy);
            }
        }

        #region Properties

        public ColumnCollection Columns { get; }

        public RowCollection Rows { get; }

        /// <summary>The text of a cell by row index and column index.</summary>
        public string this[int row, int column]
        {
            get => Rows[row][Columns[column]];
            set => Rows[row][Columns[column]] = value;
        }

        /// <summary>The text of a row's cell in a column (matched by ID for another table's column).</summary>
        public string this[Storage.Shared.Interface.ITextRow row, Storage.Shared.Interface.IColumnEx column] => row[column];

        #endregion

        #region Rows

        /// <summary>A new empty row of this table (not yet in it).</summary>
        public Row CreateRow()
        {
            return new Row(this, _nextRowID++);
        }

        /// <summary>A new row (not yet in the table) holding the texts of another row, matched by column.</summary>
        public Row CreateRow(Row source)
        {
            Row row = CreateRow();
            if (source != null)
            {
                foreach (Column column in Columns)
                {
                    row[column] = source[column];
                }
            }
            return row;
        }

        internal Row FindRow(ulong id)
        {
            return _rowsByID.TryGetValue(id, out Row row) ? row : null;
        }

        /// <summary>
        /// Deletes rows from the table and from every view that shows them.
        /// </summary>
        public void DeleteRows(IEnumerable<Row> rows)
        {
            HashSet<Row> delete = new HashSet<Row>(rows.Where(row => row != null && row.Table == this && row.InTable));
            if (delete.Count == 0) { return; }
            DropFromViews(delete);
            Rows.DropRows(delete);
        }

        /// <summary>Takes the rows out of the views that hold their own row lists.</summary>
        internal void DropFromViews(HashSet<Row> rows)
        {
            foreach (View view in _views.ToArray())
            {
                if (view.OwnRows != null)
                {
                    view.OwnRows.DropRows(rows);
                }
            }
        }

        /// <summary>Deletes the rows the iterator covers.</summary>
        public void RowsDelete(ICellIterator cells)
        {
            CellOperation.CellRect bounds = cells.Bounds.ClipTo(this);
            List<Row> rows = new List<Row>();
            for (int row = bounds.TopRow; row <= bounds.BottomRow; row++)
            {
                rows.Add(Rows[row]);
            }
            DeleteRows(rows);
        }

        internal void OnRowsEntered(Row[] rows)
        {
            foreach (Row row in rows)
            {
                row.InTable = true;
                _rowsByID[row.ID] = row;
            }
        }

        internal void OnRowsLeft(Row[] rows)
        {
            foreach (Row row in rows)
            {
                row.InTable = false;
                _rowsByID.Remove(row.ID);
            }
        }

        #endregion

        #region Columns

        /// <summary>Deletes the columns from the table.</summary>
        public void ColumnsDelete(IEnumerable<Column> columns)
        {
            foreach (Column column in columns.ToArray())
            {
                Columns.Remove(column);
            }
        }

        /// <summary>Adds unnamed columns until there are at least count.</summary>
        public void ColumnsExpandCount(int count)
        {
            while (Columns.Count < count)
            {
                Columns.Add(string.Empty, null);
            }
        }

        /// <summary>
        /// Makes the columns match the given ones by place: names taken over, columns added or
        /// deleted so that the counts agree.
        /// </summary>
        public void ColumnsSetFrom(IEnumerable<Storage.Shared.Storage.DataColumn> columns)
        {
            Storage.Shared.Storage.DataColumn[] source = columns.ToArray();
            for (int index = 0; index < source.Length; index++)
            {
                if (index < Columns.Count)
                {
                    Columns[index].Name = source[index].Name;
                }
                else
                {
                    Columns.Add(source[index].Name, null);
                }
            }
            while (Columns.Count > source.Length)
            {
                Columns.RemoveAt(Columns.Count - 1);
            }
        }

        internal int AllocateSlot()
        {
            return _nextSlot++;
        }

        #endregion

        #region Capture

        /// <summary>Starts recording changes (a nested capture is folded into the outer one when it ends).</summary>
        public void BeginCapture()
        {
            _captures.Push(new EditCapture(this));
        }

        /// <summary>Stops recording and returns the changes since the matching BeginCapture.</summary>
        public EditCapture EndCapture()
        {
            if (_captures.Count == 0) { return new EditCapture(this); }
            EditCapture capture = _captures.Pop();
            if (_captures.Count > 0)
            {
                _captures.Peek().AddRange(capture);
            }
            return capture;
        }

        internal void Record(EditChange change)
        {
            if (_captures.Count > 0)
            {
                _captures.Peek().Add(change);
            }
        }

        internal void OnCellChanged(Row row, int slot, string oldValue)
        {
            Record(new ChangeCell(row, slot, oldValue));
        }

        internal void OnColumnInserted(int index, Column column)
        {
            Record(new ChangeColumnInserted(Columns, column));
        }

        internal void OnColumnRemoved(int index, Column column)
        {
            Record(new ChangeColumnRemoved(Columns, index, column));
        }

        internal void OnColumnMoved(int from, int to, Column column)
        {
            Record(new ChangeColumnMoved(Columns, column, from));
        }

        internal void OnColumnPropertyChanged(Column column, string property, object oldValue)
        {
            Record(new ChangeColumnProperty(column, property, oldValue));
        }

        #endregion

        #region Views

        internal void Attach(View view)
        {
            if (!_views.Contains(view)) { _views.Add(view); }
        }

        internal void Detach(View view)
        {
            _views.Remove(view);
        }

        /// <summary>A view of all the table's rows.</summary>
        public ViewTable CreateSimpleView()
        {
            return new ViewTable(this);
        }

        #endregion

        public void Dispose()
        {
            foreach (View view in _views.ToArray())
            {
                view.Dispose();
            }
            _views.Clear();
        }
    }
}
