// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// Steps through a rectangle by a step number: the column headers (when included) and the
    /// cells (when included), in the order a subclass maps steps to cells. Stepping past either
    /// end makes the iterator invalid, or with <see cref="Wrap"/> goes round to the other end.
    /// </summary>
    public abstract class CellIteratorBase : ICellIterator
    {
        private int _step;

        protected CellIteratorBase(CellRect bounds)
        {
            Bounds = bounds;
            IncludeCells = true;
            _step = 0;
        }

        public CellRect Bounds { get; protected set; }

        public bool IncludeColumns { get; set; }

        public bool IncludeCells { get; set; }

        /// <summary>Stepping past an end goes round to the other end.</summary>
        public bool Wrap { get; set; }

        /// <summary>Number of steps through the rectangle.</summary>
        protected virtual int StepCount => (IncludeColumns ? Bounds.Width : 0) + (IncludeCells ? Bounds.Size : 0);

        public Cell Position
        {
            get => IsValid() ? StepToCell(_step) : Cell.Empty;
            set => _step = CellToStep(value);
        }

        public void MoveFirst()
        {
            _step = 0;
        }

        public void MoveLast()
        {
            _step = StepCount - 1;
        }

        public void MoveNext()
        {
            _step++;
            if (Wrap && _step >= StepCount) { _step = 0; }
        }

        public void MovePrevious()
        {
            _step--;
            if (Wrap && _step < 0) { _step = StepCount - 1; }
        }

        public bool IsValid()
        {
            return _step >= 0 && _step < StepCount;
        }

        /// <summary>The cell at a step.</summary>
        protected abstract Cell StepToCell(int step);

        /// <summary>The step of a cell; -1 when the cell isn't stepped through.</summary>
        protected abstract int CellToStep(Cell cell);
    }
}
