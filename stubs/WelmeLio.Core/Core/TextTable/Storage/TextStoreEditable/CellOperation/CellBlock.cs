// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// A copied block of cells held in a small table of its own: column names, rows of cell texts,
    /// and the shape of the selection it came from (whole rows or columns paste as rows or columns).
    /// </summary>
    public class CellBlock : ICellSource
    {
        /// <summary>The shape of a selection or block.</summary>
        public enum Shape
        {
            None,
            Single,
            Rectangular,
            Array,
            RowsAll,
            ColumnsAll,
            All,
        }

        private Table _table = new Table();

        public CellBlock()
        {
            BlockShape = Shape.None;
        }

        #region Properties

        public ColumnCollection Columns => _table.Columns;

        public RowCollection Rows => _table.Rows;

        public Shape BlockShape { get; private set; }

        public int CellCount => Rows.Count * Columns.Count;

        public string this[int row, int column] => GetValue(row, column);

        public string this[Storage.Shared.Interface.ITextRow row, Storage.Shared.Interface.IColumnEx column] => row[column];

        #endregion

        #region Methods

        /// <summary>Copies the cells of the iterator's rectangle (and their columns) from the source.</summary>
        public void Capture(ICellSource source, ICellIterator cells)
        {
            CellRect bounds = cells.Bounds.ClipTo(source);
            List<Column> columns = new List<Column>();
            for (int column = bounds.LeftColumn; column <= bounds.RightColumn; column++)
            {
                columns.Add(source.Columns[column]);
            }
            _table = new Table(columns);
            for (int row = bounds.TopRow; row <= bounds.BottomRow; row++)
            {
                Row copy = _table.CreateRow();
                for (int column = 0; column < columns.Count; column++)
                {
                    copy[_table.Columns[column]] = source[row, bounds.LeftColumn + column];
                }
                _table.Rows.Add(copy);
            }
            BlockShape = CellCount == 1 ? Shape.Single : Shape.Rectangular;
        }

        public void UpdateShape(Shape shape)
        {
            BlockShape = shape;
        }

        public bool IsSingle()
        {
            return CellCount == 1;
        }

        /// <summary>More than one cell that isn't whole rows or whole columns.</summary>
        public bool IsBlock()
        {
            return CellCount > 1 && !IsRows() && !IsColumns();
        }

        public bool IsRows()
        {
            return BlockShape == Shape.RowsAll || BlockShape == Shape.All;
        }

        public bool IsColumns()
        {
            return BlockShape == Shape.ColumnsAll || BlockShape == Shape.All;
        }

        /// <summary>The texts of a row, one per column.</summary>
        public string[] GetRowData(int row)
        {
            string[] values = new string[Columns.Count];
            for (int column = 0; column < values.Length; column++)
            {
                values[column] = GetValue(row, column);
            }
            return values;
        }

        public string GetValue(int row, int column)
        {
            if (!Rows.IsIndexInRange(row) || !Columns.IsIndexInRange(column)) { return string.Empty; }
            return Rows[row][Columns[column]];
        }

        /// <summary>Adds a named column.</summary>
        public Column AddColumn(string name)
        {
            return _table.Columns.Add(name, null);
        }

        /// <summary>Adds a row; unnamed columns are added when the row is wider than the block.</summary>
        public void AddRow(IEnumerable<string> values)
        {
            string[] texts = values.ToArray();
            _table.ColumnsExpandCount(texts.Length);
            Row row = _table.CreateRow();
            for (int column = 0; column < texts.Length; column++)
            {
                row[_table.Columns[column]] = texts[column];
            }
            _table.Rows.Add(row);
        }

        #endregion
    }
}
