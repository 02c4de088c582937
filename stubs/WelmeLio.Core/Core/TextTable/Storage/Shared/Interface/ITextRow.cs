// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// A row of cell texts, read by column (matched by ID) or by column index.
    /// </summary>
    public interface ITextRow
    {
        ulong ID { get; }

        int Count { get; }

        string this[int index] { get; }

        string this[IColumnEx column] { get; }
    }
}
