// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// A cell position: column and row index. Row -1 is the column's header, column -1 the row's
    /// header.
    /// </summary>
    public struct Cell : ICell, IEquatable<Cell>
    {
        public Cell(int column, int row)
        {
            Column = column;
            Row = row;
        }

        /// <summary>No cell.</summary>
        public static Cell Empty => new Cell(-1, -1);

        public int Column { get; }

        public int Row { get; }

        public bool IsColumnHead => Row == -1 && Column >= 0;

        public bool IsRowHead => Column == -1 && Row >= 0;

        public bool IsCell => Column >= 0 && Row >= 0;

        public bool IsEmpty => Column < 0 && Row < 0;

        /// <summary>The header cell of a column.</summary>
        public static Cell ColumnCell(int column)
        {
            return new Cell(column, -1);
        }

        /// <summary>The header cell of a row.</summary>
        public static Cell RowCell(int row)
        {
            return new Cell(-1, row);
        }

        /// <summary>Where the cell is, in words (1-based).</summary>
        public string MakeDescription()
        {
            if (IsColumnHead) { return "Column " + (Column + 1).ToString() + " header"; }
            if (IsRowHead) { return "Row " + (Row + 1).ToString(); }
            if (IsCell) { return "Row " + (Row + 1).ToString() + ", Column " + (Column + 1).ToString(); }
            return string.Empty;
        }

        /// <summary>The cell's address as a spreadsheet writes it, e.g. B3.</summary>
        public string MakeLocationText()
        {
            if (IsColumnHead) { return CellRect.ColumnLetters(Column); }
            if (IsRowHead) { return (Row + 1).ToString(); }
            if (IsCell) { return CellRect.ColumnLetters(Column) + (Row + 1).ToString(); }
            return string.Empty;
        }

        public bool Equals(Cell other)
        {
            return Column == other.Column && Row == other.Row;
        }

        public override bool Equals(object obj)
        {
            return obj is Cell other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Column, Row);
        }

        public static bool operator ==(Cell left, Cell right) => left.Equals(right);

        public static bool operator !=(Cell left, Cell right) => !left.Equals(right);

        public override string ToString()
        {
            return MakeLocationText();
        }
    }
}
