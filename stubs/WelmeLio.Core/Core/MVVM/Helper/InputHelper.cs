// Replacement for the framework's input checks (WelmeLio.Core.MVVM.Helper); called members only.
using System.Collections.Generic;

namespace WelmeLio.Core.MVVM.Helper
{
    public static class InputHelper
    {
        /// <summary>True when the list is there and holds at least one item.</summary>
        public static bool HasContent<T>(IReadOnlyCollection<T> items)
        {
            return items != null && items.Count > 0;
        }
    }
}
