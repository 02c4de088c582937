// Replacement for the framework's recent-file limits (WelmeLio.Core.WPFGUI); called members only.
using System;

namespace WelmeLio.Core.WPFGUI.Common
{
    /// <summary>The bounds of the "recent files" list length.</summary>
    public static class MRUConstants
    {
        public const int MinRecentEntries = 1;

        public const int MaxRecentEntries = 50;

        /// <summary>The value kept within MinRecentEntries..MaxRecentEntries.</summary>
        public static int CleanMaxRecentEntries(int value)
        {
            return Math.Min(MaxRecentEntries, Math.Max(MinRecentEntries, value));
        }
    }
}
