// Replacement for the framework's text-table store (WelmeLio.Core); called members only.
using System;
using System.Globalization;

namespace WelmeLio.Core.TextTable.Storage.TextTable.Utilities
{
    /// <summary>
    /// Text comparison by a culture with the store's case and symbol options.
    /// </summary>
    public static class CultureExtensions
    {
        /// <summary>A comparer of the culture that ignores case unless matchCase, and symbols when ignoreSymbols.</summary>
        public static StringComparer CreateStringComparer(this CultureInfo culture, bool matchCase, bool ignoreSymbols)
        {
            CompareOptions options = CompareOptions.None;
            if (!matchCase) { options |= CompareOptions.IgnoreCase; }
            if (ignoreSymbols) { options |= CompareOptions.IgnoreSymbols; }
            return (culture ?? CultureInfo.CurrentCulture).CompareInfo.GetStringComparer(options);
        }
    }
}
