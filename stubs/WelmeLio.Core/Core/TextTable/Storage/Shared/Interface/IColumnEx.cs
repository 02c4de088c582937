// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// A column as row readers see it: its lasting ID, name and place in its table.
    /// </summary>
    public interface IColumnEx
    {
        uint ID { get; }

        string Name { get; }

        int Ordinal { get; }
    }
}
