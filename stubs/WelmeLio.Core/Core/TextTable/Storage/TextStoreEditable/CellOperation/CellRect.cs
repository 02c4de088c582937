// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// A rectangle of cells given by its first and last row and column (inclusive). A rectangle
    /// with no rows or no columns is empty. Whole-row and whole-column selections reach to
    /// <see cref="Unbounded"/> and are clipped to a source where they are used.
    /// </summary>
    public struct CellRect : IEquatable<CellRect>
    {
        /// <summary>The last index of a rectangle that runs to the end of a table.</summary>
        public const int Unbounded = int.MaxValue / 2;

        public CellRect(int topRow, int bottomRow, int leftColumn, int rightColumn)
        {
            TopRow = topRow;
            BottomRow = bottomRow;
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>All the cells of a source.</summary>
        public CellRect(ICellSource source)
            : this(0, source.Rows.Count - 1, 0, source.Columns.Count - 1)
        {
        }

        public CellRect(CellRect other)
            : this(other.TopRow, other.BottomRow, other.LeftColumn, other.RightColumn)
        {
        }

        /// <summary>The one cell.</summary>
        public CellRect(Cell cell)
            : this(cell.Row, cell.Row, cell.Column, cell.Column)
        {
        }

        /// <summary>The rectangle a block fills with its top left cell at the cell.</summary>
        public CellRect(Cell topLeft, CellBlock block)
            : this(topLeft.Row, topLeft.Row + block.Rows.Count - 1, topLeft.Column, topLeft.Column + block.Columns.Count - 1)
        {
        }

        #region Properties

        public static CellRect Empty => new CellRect(0, -1, 0, -1);

        public int TopRow { get; }

        public int BottomRow { get; }

        public int LeftColumn { get; }

        public int RightColumn { get; }

        public int Width => Math.Max(0, RightColumn - LeftColumn + 1);

        public int Height => Math.Max(0, BottomRow - TopRow + 1);

        /// <summary>Number of cells (at most int.MaxValue).</summary>
        public int Size => (int)Math.Min(int.MaxValue, (long)Width * Height);

        public Cell TopLeft => new Cell(LeftColumn, TopRow);

        public Cell TopLeftCell()
        {
            return TopLeft;
        }

        #endregion

        #region Methods

        public bool IsEmpty()
        {
            return Width <= 0 || Height <= 0;
        }

        public bool Contains(int column, int row)
        {
            return column >= LeftColumn && column <= RightColumn && row >= TopRow && row <= BottomRow;
        }

        public bool Contains(Cell cell)
        {
            return Contains(cell.Column, cell.Row);
        }

        public bool ContainsRow(int row)
        {
            return row >= TopRow && row <= BottomRow;
        }

        public bool ContainsColumn(int column)
        {
            return column >= LeftColumn && column <= RightColumn;
        }

        /// <summary>The part of the rectangle that lies within the source's cells.</summary>
        public CellRect ClipTo(ICellSource source)
        {
            return ClipTo(source.Rows.Count, source.Columns.Count);
        }

        public CellRect ClipTo(int rowCount, int columnCount)
        {
            return new CellRect(Math.Max(0, TopRow), Math.Min(BottomRow, rowCount - 1),
                                Math.Max(0, LeftColumn), Math.Min(RightColumn, columnCount - 1));
        }

        /// <summary>The same rectangle moved down (up when negative) by rows.</summary>
        public CellRect MoveVirtical(int rows)
        {
            return new CellRect(TopRow + rows, BottomRow + rows, LeftColumn, RightColumn);
        }

        /// <summary>The same rectangle moved right (left when negative) by columns.</summary>
        public CellRect MoveHorizontal(int columns)
        {
            return new CellRect(TopRow, BottomRow, LeftColumn + columns, RightColumn + columns);
        }

        public CellRect UpdateTop(int topRow)
        {
            return new CellRect(topRow, BottomRow, LeftColumn, RightColumn);
        }

        public CellRect UpdateBottom(int bottomRow)
        {
            return new CellRect(TopRow, bottomRow, LeftColumn, RightColumn);
        }

        public CellRect UpdateLeft(int leftColumn)
        {
            return new CellRect(TopRow, BottomRow, leftColumn, RightColumn);
        }

        public CellRect UpdateRight(int rightColumn)
        {
            return new CellRect(TopRow, BottomRow, LeftColumn, rightColumn);
        }

        /// <summary>The spreadsheet letters of a column index: 0 is A, 26 is AA.</summary>
        public static string ColumnLetters(int column)
        {
            string letters = string.Empty;
            int value = column + 1;
            while (value > 0)
            {
                int remainder = (value - 1) % 26;
                letters = (char)('A' + remainder) + letters;
                value = (value - 1) / 26;
            }
            return letters;
        }

        public bool Equals(CellRect other)
        {
            return TopRow == other.TopRow && BottomRow == other.BottomRow && LeftColumn == other.LeftColumn && RightColumn == other.RightColumn;
        }

        public override bool Equals(object obj)
        {
            return obj is CellRect other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(TopRow, BottomRow, LeftColumn, RightColumn);
        }

        public static bool operator ==(CellRect left, CellRect right) => left.Equals(right);

        public static bool operator !=(CellRect left, CellRect right) => !left.Equals(right);

        public override string ToString()
        {
            return "R" + TopRow.ToString() + ":" + BottomRow.ToString() + " C" + LeftColumn.ToString() + ":" + RightColumn.ToString();
        }

        #endregion
    }
}
