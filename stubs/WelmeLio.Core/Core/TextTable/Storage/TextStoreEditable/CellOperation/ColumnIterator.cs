// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>Steps through the columns of a block, one column head each, left to right.</summary>
    public class ColumnIterator : CellIteratorBase
    {
        public ColumnIterator(CellRect bounds)
            : base(bounds)
        {
        }

        protected override int StepCount => Bounds.Width;

        protected override Cell StepToCell(int step)
        {
            return Cell.ColumnCell(Bounds.LeftColumn + step);
        }

        /// <summary>A column head or any cell of a column stands for its column.</summary>
        protected override int CellToStep(Cell cell)
        {
            return Bounds.ContainsColumn(cell.Column) ? cell.Column - Bounds.LeftColumn : -1;
        }
    }
}
