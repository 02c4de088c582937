// Replacement for the framework's parser limits (WelmeLio.Core.Text.Parsing.Constant); called members only.
using System;

namespace WelmeLio.Core.Text.Parsing.Constant
{
    /// <summary>
    /// The largest cell a parser reads is set in kilo-characters, from 1 to 1024 (128 by default).
    /// </summary>
    public static class ParserConstants
    {
        public const int MaxCellSizeMinimum = 1;
        public const int MaxCellSizeMaximum = 1024;

        public static int CleanMaxCellSize(int maxCellSize)
        {
            return Math.Min(MaxCellSizeMaximum, Math.Max(MaxCellSizeMinimum, maxCellSize));
        }

        /// <summary>
        /// The setting in characters, e.g. 128 gives 131072.
        /// </summary>
        public static int ToMaxCellSizeChars(int maxCellSize)
        {
            return CleanMaxCellSize(maxCellSize) * 1024;
        }
    }
}
