// Replacement for the framework's cell-value formatter (WelmeLio.Core.TextTable.Storage.Shared.Helper); called members only.
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.Shared.Helper
{
    /// <summary>
    /// The text a cell is written as. Cells are stored as text, so this is the text itself; a
    /// cell with no value is written empty.
    /// </summary>
    public static class DatumFormat
    {
        public static string ValueAsString(IDataColumn column, string value)
        {
            return value ?? string.Empty;
        }
    }
}
