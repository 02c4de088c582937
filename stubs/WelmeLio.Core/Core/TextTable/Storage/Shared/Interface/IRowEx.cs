// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>
    /// A row of a table that rules read and change.
    /// </summary>
    public interface IRowEx : ITextRow
    {
    }
}
