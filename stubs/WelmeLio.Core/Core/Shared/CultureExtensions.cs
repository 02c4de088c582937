// Replacement for the framework's culture helpers (WelmeLio.Core.Shared); called members only.
using System;
using System.Globalization;

namespace WelmeLio.Core.Shared
{
    public static class CultureExtensions
    {
        /// <summary>A comparer of the culture's text order, ignoring case and/or symbols as asked.</summary>
        public static StringComparer CreateStringComparer(this CultureInfo cultureInfo, bool matchCase, bool ignoreSymbols)
        {
            CompareOptions options = CompareOptions.None;
            if (!matchCase)
            {
                options |= CompareOptions.IgnoreCase;
            }
            if (ignoreSymbols)
            {
                options |= CompareOptions.IgnoreSymbols;
            }
            return (cultureInfo ?? CultureInfo.CurrentCulture).CompareInfo.GetStringComparer(options) as StringComparer
                ?? StringComparer.Create(cultureInfo ?? CultureInfo.CurrentCulture, !matchCase);
        }
    }
}
