// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// Steps column by column through a rectangle: each column's header (when included) and then
    /// its cells top to bottom.
    /// </summary>
    public class CellColumnIterator : CellIteratorBase
    {
        public CellColumnIterator(CellRect bounds)
            : base(bounds)
        {
        }

        private int StepsPerColumn => (IncludeColumns ? 1 : 0) + (IncludeCells ? Bounds.Height : 0);

        protected override Cell StepToCell(int step)
        {
            int perColumn = StepsPerColumn;
            int column = Bounds.LeftColumn + step / perColumn;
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
            if (!Bounds.ContainsColumn(cell.Column)) { return -1; }
            int start = (cell.Column - Bounds.LeftColumn) * StepsPerColumn;
            if (cell.IsColumnHead) { return IncludeColumns ? start : -1; }
            if (!IncludeCells || !Bounds.ContainsRow(cell.Row)) { return -1; }
            return start + (IncludeColumns ? 1 : 0) + (cell.Row - Bounds.TopRow);
        }
    }
}
