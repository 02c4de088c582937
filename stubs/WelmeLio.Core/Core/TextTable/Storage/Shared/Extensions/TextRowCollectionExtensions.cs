// Replacement for the framework's row and column list helpers (WelmeLio.Core.TextTable.Storage.Shared.Extensions); called members only.
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.Shared.Extensions
{
    public static class TextRowCollectionExtensions
    {
        /// <summary>True when index names one of the columns.</summary>
        public static bool IsIndexInRange(this IDataColumnCollection columns, int index)
        {
            return columns != null && index >= 0 && index < columns.Count;
        }
    }
}
