// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// Row and column edits made through the view.
    /// </summary>
    public abstract partial class View
    {
        #region Rows

        /// <summary>Deletes the view's row at the index from the table.</summary>
        public void RowDelete(int row)
        {
            if (Rows.IsIndexInRange(row))
            {
                Source.DeleteRows(new[] { Rows[row] });
            }
        }

        /// <summary>Deletes the rows the iterator covers from the table.</summary>
        public void RowsDelete(ICellIterator source)
        {
            Source.DeleteRows(RowsIn(source.Bounds));
        }

        /// <summary>Inserts the block's rows at the view row (columns are added when the block is wider).</summary>
        public void RowsInsert(int destination, CellBlock block)
        {
            EnsureColumns(block.Columns.Count);
            Row[] rows = new Row[block.Rows.Count];
            for (int index = 0; index < rows.Length; index++)
            {
                Row row = Source.CreateRow();
                for (int column = 0; column < block.Columns.Count; column++)
                {
                    row[Columns[column]] = block.GetValue(index, column);
                }
                rows[index] = row;
            }
            Rows.InsertRows(Math.Max(0, Math.Min(destination, Rows.Count)), rows);
        }

        /// <summary>Adds empty rows at the end until the view has count rows.</summary>
        protected void EnsureRows(int count)
        {
            if (Rows.Count < count)
            {
                Rows.InsertNew(Rows.Count, count - Rows.Count);
            }
        }

        #endregion

        #region Columns

        /// <summary>Deletes the columns the iterator covers from the table.</summary>
        public void ColumnsDelete(ICellIterator source)
        {
            Source.ColumnsDelete(ColumnsIn(source.Bounds));
        }

        /// <summary>Deletes the columns from the table.</summary>
        public void ColumnsDelete(IEnumerable<Column> columns)
        {
            Source.ColumnsDelete(columns);
        }

        /// <summary>Renames every column the iterator covers.</summary>
        public void ColumnsRename(ICellIterator cells, string name)
        {
            foreach (Column column in ColumnsIn(cells.Bounds))
            {
                column.Name = name;
            }
        }

        /// <summary>Adds an empty unnamed column at the shown-column index.</summary>
        public Column ColumnAdd(int index)
        {
            return InsertColumn(index, new Column(string.Empty, Constant.TextType.None));
        }

        /// <summary>Adds a column like the original (name made unique, same type) at the shown-column index; its cells are left empty.</summary>
        public Column ColumnDuplicate(Column original, int index)
        {
            Column copy = new Column(original.Name, original.ColumnType) { Length = original.Length };
            Column inserted = InsertColumn(index, copy);
            if (!string.IsNullOrEmpty(original.Name))
            {
                string name = original.Name;
                int number = 1;
                while (Source.Columns.Any(column => column != inserted && string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    name = original.Name + "_" + number.ToString();
                    number++;
                }
                inserted.Name = name;
            }
            return inserted;
        }

        /// <summary>Inserts the block's columns (names and cells) at the shown-column index; rows are added when the block is longer.</summary>
        public void ColumnsInsert(int destination, CellBlock block)
        {
            destination = Math.Max(0, Math.Min(destination, Columns.Count));
            EnsureRows(block.Rows.Count);
            for (int column = 0; column < block.Columns.Count; column++)
            {
                Column inserted = InsertColumn(destination + column, new Column(block.Columns[column].Name, block.Columns[column].ColumnType));
                for (int row = 0; row < block.Rows.Count; row++)
                {
                    Rows[row][inserted] = block.GetValue(row, column);
                }
            }
        }

        /// <summary>
        /// Puts a new column into the table so that it shows at the shown-column index.
        /// </summary>
        protected Column InsertColumn(int index, Column column)
        {
            ColumnCollection shown = Columns;
            index = Math.Max(0, Math.Min(index, shown.Count));
            Column before = index < shown.Count ? shown[index] : null;
            Column lastShown = shown.Count > 0 ? shown[shown.Count - 1] : null;
            int tableIndex;
            if (before != null)
            {
                tableIndex = before.Ordinal;
            }
            else
            {
                tableIndex = lastShown != null ? lastShown.Ordinal + 1 : Source.Columns.Count;
            }
            Column inserted = Source.Columns.Insert(tableIndex, column);
            int place = ViewColumns.IndexOf(inserted);
            int target = before == null ? (lastShown != null ? ViewColumns.IndexOf(lastShown) + 1 : 0) : ViewColumns.IndexOf(before);
            if (place >= 0 && place != target)
            {
                ViewColumns.Move(ViewColumns[place], target > place ? target - 1 : target);
            }
            return inserted;
        }

        /// <summary>Adds unnamed columns at the end until the view shows count columns.</summary>
        protected void EnsureColumns(int count)
        {
            while (Columns.Count < count)
            {
                InsertColumn(Columns.Count, new Column(string.Empty, Constant.TextType.None));
            }
        }

        #endregion

        #region Header

        /// <summary>Turns the column names into a first row and clears the names.</summary>
        public void MakeHeaderRow()
        {
            Row header = Source.CreateRow();
            foreach (Column column in Source.Columns)
            {
                header[column] = column.Name;
            }
            Rows.InsertRows(0, new[] { header });
            foreach (Column column in Source.Columns)
            {
                column.Name = string.Empty;
            }
        }

        /// <summary>Names the columns from the view row's cells; the row is deleted when remove is set.</summary>
        public void MakeRowHeader(int row, bool remove)
        {
            if (!Rows.IsIndexInRange(row)) { return; }
            Row header = Rows[row];
            foreach (Column column in Source.Columns)
            {
                column.Name = header[column];
            }
            if (remove)
            {
                Source.DeleteRows(new[] { header });
            }
        }

        #endregion
    }
}
