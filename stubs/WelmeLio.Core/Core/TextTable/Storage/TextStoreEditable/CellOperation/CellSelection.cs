// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// The selected cells of a grid: a shape (one cell, a block, whole rows, whole columns, all)
    /// and the rectangle it covers. Whole rows and columns reach to <see cref="CellRect.Unbounded"/>
    /// and are clipped to the view where they are used.
    /// </summary>
    public class CellSelection : ICellSelection
    {
        /// <summary>Nothing selected.</summary>
        public CellSelection()
            : this(CellBlock.Shape.None, CellRect.Empty)
        {
        }

        public CellSelection(CellBlock.Shape shape, CellRect bounds)
        {
            Shape = bounds.IsEmpty() ? CellBlock.Shape.None : shape;
            Bounds = bounds;
        }

        public CellSelection(ICellSelection other)
            : this(other?.Shape ?? CellBlock.Shape.None, other?.Bounds ?? CellRect.Empty)
        {
        }

        /// <summary>The one cell.</summary>
        public CellSelection(Cell cell)
            : this(cell.IsCell ? CellBlock.Shape.Single : CellBlock.Shape.None, cell.IsCell ? new CellRect(cell) : CellRect.Empty)
        {
        }

        #region Properties

        public CellBlock.Shape Shape { get; }

        public CellBlock.Shape BlockShape => Shape;

        public CellRect Bounds { get; }

        public int CellCount => Bounds.Size;

        #endregion

        #region Make

        /// <summary>A block of cells (a single cell when the rectangle has one).</summary>
        public static CellSelection CellRange(CellRect bounds)
        {
            return new CellSelection(bounds.Size == 1 ? CellBlock.Shape.Single : CellBlock.Shape.Rectangular, bounds);
        }

        /// <summary>Whole rows from row on.</summary>
        public static CellSelection RowRange(int row, int count)
        {
            return new CellSelection(CellBlock.Shape.RowsAll, new CellRect(row, row + count - 1, 0, CellRect.Unbounded));
        }

        /// <summary>Whole columns from column on.</summary>
        public static CellSelection ColumnRange(int column, int count)
        {
            return new CellSelection(CellBlock.Shape.ColumnsAll, new CellRect(0, CellRect.Unbounded, column, column + count - 1));
        }

        /// <summary>Every cell.</summary>
        public static CellSelection AllRange()
        {
            return new CellSelection(CellBlock.Shape.All, new CellRect(0, CellRect.Unbounded, 0, CellRect.Unbounded));
        }

        /// <summary>Every cell, or nothing when select is false.</summary>
        public static CellSelection AllRange(bool select)
        {
            return select ? AllRange() : new CellSelection();
        }

        /// <summary>The one cell.</summary>
        public static CellSelection FromCell(int column, int row)
        {
            return new CellSelection(new Cell(column, row));
        }

        /// <summary>
        /// The selection a cell stands for: a column header selects the column, a row header the
        /// row, a cell itself; clipped to the view's bounds.
        /// </summary>
        public static CellSelection FromCell(Cell cell, CellRect viewBounds)
        {
            if (cell.IsColumnHead)
            {
                return new CellSelection(CellBlock.Shape.ColumnsAll, new CellRect(viewBounds.TopRow, viewBounds.BottomRow, cell.Column, cell.Column));
            }
            if (cell.IsRowHead)
            {
                return new CellSelection(CellBlock.Shape.RowsAll, new CellRect(cell.Row, cell.Row, viewBounds.LeftColumn, viewBounds.RightColumn));
            }
            return new CellSelection(cell);
        }

        #endregion

        #region Tests

        public bool IsEmpty()
        {
            return Shape == CellBlock.Shape.None || Bounds.IsEmpty();
        }

        public bool IsSingle()
        {
            return !IsEmpty() && Bounds.Size == 1 && Shape != CellBlock.Shape.RowsAll && Shape != CellBlock.Shape.ColumnsAll && Shape != CellBlock.Shape.All;
        }

        /// <summary>More than one cell is selected.</summary>
        public bool IsBlock()
        {
            return !IsEmpty() && !IsSingle();
        }

        /// <summary>Whole rows are selected (also when all is).</summary>
        public bool IsRows()
        {
            return Shape == CellBlock.Shape.RowsAll || Shape == CellBlock.Shape.All;
        }

        /// <summary>Whole columns are selected (also when all is).</summary>
        public bool IsColumns()
        {
            return Shape == CellBlock.Shape.ColumnsAll || Shape == CellBlock.Shape.All;
        }

        public bool IsAll()
        {
            return Shape == CellBlock.Shape.All;
        }

        public bool ContainsCell(int column, int row)
        {
            return !IsEmpty() && Bounds.Contains(column, row);
        }

        public bool ContainsRow(int row)
        {
            return !IsEmpty() && Bounds.ContainsRow(row);
        }

        /// <summary>Two selections are equal when they have the same shape and cells.</summary>
        public override bool Equals(object obj)
        {
            return obj is CellSelection other && Shape == other.Shape && Bounds == other.Bounds;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(Shape, Bounds);
        }

        #endregion

        #region Use

        /// <summary>The selection clipped to the view (empty when nothing of it is left).</summary>
        public CellSelection CheckSelection(ICellSource view)
        {
            if (view == null || IsEmpty()) { return new CellSelection(); }
            CellRect clipped = Bounds.ClipTo(view);
            if (clipped.IsEmpty()) { return new CellSelection(); }
            return new CellSelection(Shape, clipped);
        }

        /// <summary>Steps through the selected cells of the source.</summary>
        public CellIteratorSource CreateIteratorSource(ICellSource source)
        {
            return new CellIteratorSource(source, Bounds);
        }

        /// <summary>
        /// A separate table holding copies of the selected columns and rows of the view, and a view of it.
        /// </summary>
        public View CreateSelectionView(View view)
        {
            CellRect clipped = Bounds.ClipTo(view);
            Column[] columns = Enumerable.Range(clipped.LeftColumn, clipped.Width).Select(index => view.Columns[index]).ToArray();
            Table table = new Table(columns);
            for (int row = clipped.TopRow; row <= clipped.BottomRow; row++)
            {
                table.Rows.Add(table.CreateRow(view.Rows[row]));
            }
            return new ViewTable(table);
        }

        /// <summary>Where the selection is, in words (1-based).</summary>
        public string MakeDescription()
        {
            if (IsEmpty()) { return "Nothing selected"; }
            switch (Shape)
            {
                case CellBlock.Shape.All:
                    return "All cells";
                case CellBlock.Shape.RowsAll:
                    return Bounds.Height == 1 ? "Row " + (Bounds.TopRow + 1).ToString() : "Rows " + (Bounds.TopRow + 1).ToString() + " to " + (Bounds.BottomRow + 1).ToString();
                case CellBlock.Shape.ColumnsAll:
                    return Bounds.Width == 1 ? "Column " + (Bounds.LeftColumn + 1).ToString() : "Columns " + (Bounds.LeftColumn + 1).ToString() + " to " + (Bounds.RightColumn + 1).ToString();
            }
            if (IsSingle()) { return Bounds.TopLeft.MakeDescription(); }
            return "Rows " + (Bounds.TopRow + 1).ToString() + " to " + (Bounds.BottomRow + 1).ToString() +
                   ", Columns " + (Bounds.LeftColumn + 1).ToString() + " to " + (Bounds.RightColumn + 1).ToString();
        }

        /// <summary>The selection as a spreadsheet writes it, e.g. B3:D7, 2:4 or B:C.</summary>
        public string MakeDescriptionExcel()
        {
            if (IsEmpty()) { return string.Empty; }
            switch (Shape)
            {
                case CellBlock.Shape.All:
                    return CellRect.ColumnLetters(Bounds.LeftColumn) + (Bounds.TopRow + 1).ToString() + ":" +
                           CellRect.ColumnLetters(System.Math.Min(Bounds.RightColumn, 16383)) + (System.Math.Min(Bounds.BottomRow, 1048575) + 1).ToString();
                case CellBlock.Shape.RowsAll:
                    return (Bounds.TopRow + 1).ToString() + ":" + (Bounds.BottomRow + 1).ToString();
                case CellBlock.Shape.ColumnsAll:
                    return CellRect.ColumnLetters(Bounds.LeftColumn) + ":" + CellRect.ColumnLetters(Bounds.RightColumn);
            }
            string topLeft = new Cell(Bounds.LeftColumn, Bounds.TopRow).MakeLocationText();
            if (IsSingle()) { return topLeft; }
            return topLeft + ":" + new Cell(Bounds.RightColumn, Bounds.BottomRow).MakeLocationText();
        }

        #endregion
    }
}
