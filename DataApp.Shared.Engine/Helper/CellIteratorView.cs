/*
 * Maps a flat step number onto the cells of the chosen view columns and back. Each chosen column,
 * in view order, takes a block of steps: its head cell first when IncludeColumns is set, then its
 * cells from the top row to the bottom row when IncludeCells is set. CellToStep is the inverse of
 * StepToCell.
 */
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.Engine.Helper
{
    /// <summary>
    /// Walks the cells of chosen view columns over a range of rows, column by column.
    /// </summary>
    public class CellIteratorView : CellIteratorBase
    {
        private readonly int[] _columns;

        public CellIteratorView(View view, IEnumerable<Column> columns, int startRow, int endRow)
            : base(new CellRect(0, -1, 0, -1))
        {
            // Columns the view does not hold are dropped and the rest sorted by position, so the
            // steps follow the view's left-to-right order whatever order the caller gave.
            _columns = columns.Select(column => view.Columns.IndexOf(column)).Where(index => index >= 0).OrderBy(index => index).ToArray();
            // Bounds spans from the first to the last chosen column, so columns between them that
            // were not chosen fall inside it; with no chosen column, the column range is empty (0
            // to -1).
            Bounds = _columns.Length == 0
                ? new CellRect(startRow, endRow, 0, -1)
                : new CellRect(startRow, endRow, _columns[0], _columns[_columns.Length - 1]);
        }

        private int Height => Bounds.BottomRow - Bounds.TopRow + 1;

        protected override int StepCount => _columns.Length * ((IncludeColumns ? 1 : 0) + (IncludeCells ? Height : 0));

        protected override Cell StepToCell(int step)
        {
            // Example: two chosen columns, rows 5 to 7, both flags on: perColumn is 4 and
            // StepCount is 8. Step 5 is column _columns[1] with inColumn 1, which past the head
            // slot gives row 5.
            int perColumn = (IncludeColumns ? 1 : 0) + (IncludeCells ? Height : 0);
            int column = _columns[step / perColumn];
            int inColumn = step % perColumn;
            if (IncludeColumns)
            {
                if (inColumn == 0) { return Cell.ColumnCell(column); }
                inColumn--;
            }
            return new Cell(column, Bounds.TopRow + inColumn);
        }

        protected override int CellToStep(Cell cell)
        {
            int columnStep = System.Array.IndexOf(_columns, cell.Column);
            if (columnStep < 0) { return -1; }
            int perColumn = (IncludeColumns ? 1 : 0) + (IncludeCells ? Height : 0);
            int start = columnStep * perColumn;
            if (cell.IsColumnHead) { return IncludeColumns ? start : -1; }
            if (!IncludeCells || cell.Row < Bounds.TopRow || cell.Row > Bounds.BottomRow) { return -1; }
            // In the same example, row 6 of _columns[1] gives 4 + 1 + 1 = 6. A result of -1 means
            // the cell is not part of the walk.
            return start + (IncludeColumns ? 1 : 0) + (cell.Row - Bounds.TopRow);
        }
    }
}
