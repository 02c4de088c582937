// Replacement for the framework's list search helpers (WelmeLio.Core.Common); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Common
{
    public static class Collection
    {
        /// <summary>
        /// Searches a sorted list for the key. compare(key, item) is below zero when the item sorts
        /// before the key. Returns the item's index, or the bitwise complement of the place where
        /// the key would be inserted.
        /// </summary>
        public static int BinarySearch<TItem, TKey>(IList<TItem> list, TKey key, Func<TKey, TItem, int> compare)
        {
            int low = 0;
            int high = list.Count - 1;
            while (low <= high)
            {
                int middle = low + ((high - low) >> 1);
                int order = compare(key, list[middle]);
                if (order == 0)
                {
                    return middle;
                }
                if (order < 0)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle - 1;
                }
            }
            return ~low;
        }
    }
}
