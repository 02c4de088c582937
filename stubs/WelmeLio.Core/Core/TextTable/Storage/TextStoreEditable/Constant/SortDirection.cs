// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant
{
    public enum SortDirection
    {
        Ascending,
        Descending,
    }
}
