// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant
{
    /// <summary>
    /// Horizontal alignment of a column's text.
    /// </summary>
    public enum HAlignment
    {
        Left,
        Centre,
        Right,
    }
}
