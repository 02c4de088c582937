// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// Rows and shown columns of a table as a grid shows them. Cell [row, column] is the view's
    /// row and shown column by index. Edits made through a view change the table (and are
    /// recorded in the table's open capture).
    /// </summary>
    public abstract partial class View : ICellSource, IReportSource, IDisposable
    {
        protected View(Table source)
        {
            Source = source ?? throw new ArgumentNullException(nameof(source));
            ViewColumns = new ColumnViewCollection(source);
            source.Attach(this);
        }

        #region Properties

        /// <summary>The table the view shows.</summary>
        public Table Source { get; }

        public abstract RowCollection Rows { get; }

        /// <summary>The view's own row list; null when it shows the table's rows.</summary>
        internal virtual RowCollection OwnRows => null;

        /// <summary>The shown columns in the view's order.</summary>
        public ColumnCollection Columns => ViewColumns.Shown;

        /// <summary>All the table's columns in the view's order, each shown or hidden.</summary>
        public ColumnViewCollection ViewColumns { get; }

        public string this[int row, int column]
        {
            get => Rows[row][Columns[column]];
            set => Rows[row][Columns[column]] = value;
        }

        /// <summary>The text of a row's cell in a column (matched by ID for another table's column).</summary>
        public string this[ITextRow row, IColumnEx column]
        {
            get => row[column];
            set
            {
                if (row is Row tableRow) { tableRow[column] = value; }
            }
        }

        #endregion

        #region Cells

        public bool ContainsCell(int row, int column)
        {
            return Rows.IsIndexInRange(row) && Columns.IsIndexInRange(column);
        }

        public bool ContainsColumn(int column)
        {
            return Columns.IsIndexInRange(column);
        }

        public string GetValue(int row, int column)
        {
            return this[row, column];
        }

        public string GetValue(int row, Column column)
        {
            return Rows[row][column];
        }

        public void SetValue(int row, int column, string value)
        {
            this[row, column] = value;
        }

        public void SetValue(int row, Column column, string value)
        {
            Rows[row][column] = value;
        }

        /// <summary>Sets every cell the iterator covers to the value.</summary>
        public void SetValue(ICellIterator cells, string value)
        {
            CellRect bounds = cells.Bounds.ClipTo(this);
            for (int row = bounds.TopRow; row <= bounds.BottomRow; row++)
            {
                for (int column = bounds.LeftColumn; column <= bounds.RightColumn; column++)
                {
                    this[row, column] = value;
                }
            }
        }

        /// <summary>The columns within the bounds (clipped), left to right.</summary>
        protected List<Column> ColumnsIn(CellRect bounds)
        {
            List<Column> columns = new List<Column>();
            CellRect clipped = bounds.ClipTo(this);
            for (int column = clipped.LeftColumn; column <= clipped.RightColumn; column++)
            {
                columns.Add(Columns[column]);
            }
            return columns;
        }

        /// <summary>The rows within the bounds (clipped), top to bottom.</summary>
        protected List<Row> RowsIn(CellRect bounds)
        {
            List<Row> rows = new List<Row>();
            CellRect clipped = bounds.ClipTo(this);
            for (int row = clipped.TopRow; row <= clipped.BottomRow; row++)
            {
                rows.Add(Rows[row]);
            }
            return rows;
        }

        #endregion

        public virtual void Dispose()
        {
            Source.Detach(this);
            ViewColumns.Detach();
        }
    }
}
