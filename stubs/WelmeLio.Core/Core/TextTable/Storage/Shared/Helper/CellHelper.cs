// Replacement for the framework's cell text helpers (WelmeLio.Core.TextTable.Storage.Shared.Helper); called members only.
using System;

namespace WelmeLio.Core.TextTable.Storage.Shared.Helper
{
    public static class CellHelper
    {
        /// <summary>The cell's text, or an empty string for a cell with none.</summary>
        public static String EmptyIfNull(String value)
        {
            return value ?? String.Empty;
        }
    }
}
