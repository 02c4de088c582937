// Replacement for the framework's column helpers (WelmeLio.Core.TextTable.Storage.Shared.Extensions); called members only.
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.Shared.Extensions
{
    public static class ColumnExtensions
    {
        /// <summary>The column's name, or "Column n" (n counted from 1) when it has none.</summary>
        public static string DisplayName(this IColumnEx column)
        {
            if (column == null)
                return string.Empty;
            return string.IsNullOrWhiteSpace(column.Name) ? $"Column {column.Ordinal + 1}" : column.Name;
        }
    }
}
