// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// Steps through a block row by row, left to right (after the column heads when IncludeColumns).
    /// </summary>
    public class CellIterator : CellIteratorBase
    {
        public CellIterator(CellRect bounds)
            : base(bounds)
        {
        }

        protected override Cell StepToCell(int step)
        {
            if (IncludeColumns)
            {
                if (step < Bounds.Width) { return Cell.ColumnCell(Bounds.LeftColumn + step); }
                step -= Bounds.Width;
            }
            return new Cell(Bounds.LeftColumn + step % Bounds.Width, Bounds.TopRow + step / Bounds.Width);
        }

        protected override int CellToStep(Cell cell)
        {
            int headers = IncludeColumns ? Bounds.Width : 0;
            if (cell.IsColumnHead)
            {
                return IncludeColumns && Bounds.ContainsColumn(cell.Column) ? cell.Column - Bounds.LeftColumn : -1;
            }
            if (!IncludeCells || !Bounds.Contains(cell)) { return -1; }
            return headers + (cell.Row - Bounds.TopRow) * Bounds.Width + (cell.Column - Bounds.LeftColumn);
        }
    }
}
