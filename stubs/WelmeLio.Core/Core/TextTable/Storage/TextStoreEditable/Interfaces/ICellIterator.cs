// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>
    /// Steps through the cells (and, when included, the column headers) of a rectangle.
    /// </summary>
    public interface ICellIterator
    {
        CellRect Bounds { get; }

        Cell Position { get; }

        bool IncludeColumns { get; }

        bool IncludeCells { get; }

        void MoveFirst();

        void MoveLast();

        void MoveNext();

        void MovePrevious();

        bool IsValid();
    }
}
