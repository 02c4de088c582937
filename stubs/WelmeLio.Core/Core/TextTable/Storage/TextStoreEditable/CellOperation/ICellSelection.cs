// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>
    /// A selection: its shape and the rectangle it covers.
    /// </summary>
    public interface ICellSelection
    {
        CellBlock.Shape Shape { get; }

        CellRect Bounds { get; }
    }
}
