// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// Steps row by row through a rectangle of a table or view (clipped to it): first the column
    /// headers when included, then the cells.
    /// </summary>
    public class CellIteratorSource : CellIterator
    {
        public CellIteratorSource(ICellSource source)
            : this(source, new CellRect(source))
        {
        }

        public CellIteratorSource(ICellSource source, CellRect bounds)
            : base(bounds.ClipTo(source))
        {
            Source = source;
        }

        /// <summary>The rows from first to last (inclusive) of a table, all columns.</summary>
        public static CellIteratorSource FromRows(ICellSource source, int firstRow, int lastRow)
        {
            return new CellIteratorSource(source, new CellRect(firstRow, lastRow, 0, source.Columns.Count - 1));
        }

        public ICellSource Source { get; }

        /// <summary>The columns of the rectangle, left to right.</summary>
        public IEnumerable<Column> Columns()
        {
            for (int column = Bounds.LeftColumn; column <= Bounds.RightColumn; column++)
            {
                yield return Source.Columns[column];
            }
        }

        /// <summary>The rows of the rectangle, top to bottom.</summary>
        public IEnumerable<Row> Rows()
        {
            for (int row = Bounds.TopRow; row <= Bounds.BottomRow; row++)
            {
                yield return Source.Rows[row];
            }
        }

        /// <summary>The cells of the rectangle, row by row.</summary>
        public IEnumerable<Cell> Cells()
        {
            for (int row = Bounds.TopRow; row <= Bounds.BottomRow; row++)
            {
                for (int column = Bounds.LeftColumn; column <= Bounds.RightColumn; column++)
                {
                    yield return new Cell(column, row);
                }
            }
        }
    }
}
