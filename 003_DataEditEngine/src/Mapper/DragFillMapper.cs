using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataEdit.Engine.Mapper
{
    /// <summary>
    /// Maps the cells of a drag fill between its source and target areas
    /// </summary>
    public static class DragFillMapper
    {
        /// <summary>
        /// Determines if a cell falls inside the target area but outside the source area
        /// </summary>
        /// <param name="source">The source area of the fill</param>
        /// <param name="target">The target area of the fill</param>
        /// <param name="row">The row cell to test</param>
        /// <param name="column">The column of the cell to test</param>
        /// <returns>True if the cell is a fill cell</returns>
        public static bool IsFillCell(CellRect source, CellRect target, int row, int column)
        {
            // An empty or zero-width source has no cells to repeat, so nothing counts as a fill
            // cell.
            if (source.IsEmpty() || source.Width <= 0)
                return false;

            if (!target.Contains(column, row))
                return false;

            // Cells that lie inside the source keep their own values and are not filled.
            if (source.Contains(column, row))
                return false;

            return true;
        }

        /// <summary>
        /// Maps a source column from a target column index based on the size of the source range
        /// </summary>
        /// <param name="source">The source area of the fill</param>
        /// <param name="column">The column of the cell</param>
        /// <returns>Returns the mapped source column</returns> 
        public static int SourceColumn(CellRect source, int column)
        {
            var sourceWidth = source.Width;

            if (sourceWidth <= 0)
                return column;

            // The offset is taken modulo the source width, so the source columns repeat across the
            // whole target. For example, with a left column of 2 and a width of 3, column 7 maps
            // to 2 + 5 % 3 = 4.
            var sourceIndex = (column - source.LeftColumn) % sourceWidth;

            // C# % keeps the sign of the dividend, so targets to the left of the source give a
            // negative remainder, and adding the width wraps it back into range. For example,
            // column 0 gives -2 % 3 = -2, then 1, which maps to column 3.
            if (sourceIndex < 0)
                sourceIndex += sourceWidth;

            return source.LeftColumn + sourceIndex;
        }

        /// <summary>
        /// Maps a source row from a target row index based on the size of the source range
        /// </summary>
        /// <param name="source">The source area of the fill</param>
        /// <param name="row">The row of the cell</param>
        /// <returns>Returns the mapped source row</returns>
        public static int SourceRow(CellRect source, int row)
        {
            var sourceHeight = source.Height;

            if (sourceHeight <= 0)
                return row;

            // Rows follow the same wrap as columns. For example, with a top row of 10 and a height
            // of 4, row 8 gives -2, then 2, which maps to row 12.
            var sourceIndex = (row - source.TopRow) % sourceHeight;

            if (sourceIndex < 0)
                sourceIndex += sourceHeight;

            return source.TopRow + sourceIndex;
        }
    }
}
