/*
 * Extension methods for a MenuItem whose dynamic entries come after its last Separator.
 * TrimToLastSeparator uses FindLastSeparator to locate the boundary and TrimItems to clear the
 * entries below it, so the caller can add fresh ones. When the source is empty, the separator is
 * only hidden.
 */
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Helper
{
    internal static class SharedMainMenu
    {
        /// <summary>
        /// Returns true only when a separator exists and sourceCount is above zero. In that case
        /// the separator is shown and everything after it is removed. For example, with [A, B, Sep,
        /// X, Y] and a count of 3, X and Y are removed and true is returned. A null or zero count
        /// hides the separator, returns false and leaves the entries after it in place. A menu
        /// without a separator is left untouched.
        /// </summary>
        public static bool TrimToLastSeparator(this MenuItem menuItem, int? sourceCount)
        {
            if (menuItem is null)
            {
                return false;
            }

            int lastSeparatorIndex = menuItem.FindLastSeparator();
            if (lastSeparatorIndex != -1)
            {
                Separator separator = menuItem.Items[lastSeparatorIndex] as Separator;

                // A null count is treated as zero.
                if (sourceCount.GetValueOrDefault(0) == 0)
                {
                    separator.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    separator.Visibility = System.Windows.Visibility.Visible;

                    TrimItems(menuItem, lastSeparatorIndex + 1);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans from the end and stops at the first Separator it meets, which is the last one in
        /// the menu. The result is -1 for a null menu or a menu without one.
        /// </summary>
        public static int FindLastSeparator(this MenuItem menuItem)
        {
            if (menuItem is null)
            {
                return -1;
            }

            int lastSeparatorIndex = -1;
            for (int i = menuItem.Items.Count - 1; i >= 0; --i)
            {
                if (menuItem.Items[i] is Separator)
                {
                    lastSeparatorIndex = i;
                    break;
                }
            }

            return lastSeparatorIndex;
        }

        /// <summary>
        /// Removes entries from the end until only startIndex entries remain, and returns how many
        /// were removed. For example, with 5 entries and a startIndex of 3, two are removed. When
        /// startIndex is at or beyond the count, nothing is removed and 0 is returned.
        /// </summary>
        public static int TrimItems(this MenuItem menuItem, int startIndex)
        {
            if (menuItem is null)
            {
                return 0;
            }

            int result = 0;

            while (startIndex < menuItem.Items.Count)
            {
                menuItem.Items.RemoveAt(menuItem.Items.Count - 1);
                result++;
            }

            return result;
        }
    }
}
