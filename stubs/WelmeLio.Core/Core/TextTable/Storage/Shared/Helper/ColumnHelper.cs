// Replacement for the framework's column name helper (WelmeLio.Core.TextTable); called members only.
using System;
using System.Text;

namespace WelmeLio.Core.TextTable.Storage.Shared.Helper
{
    /// <summary>Column name helpers.</summary>
    public static class ColumnHelper
    {
        /// <summary>
        /// The name with its ends trimmed, every white-space character (tab, line break) taken as
        /// a space, and each run of spaces cut to at most maxSpaces; null gives an empty name.
        /// </summary>
        public static String CleanNameSpace(String name, Int32 maxSpaces)
        {
            StringBuilder result = new StringBuilder();
            Int32 spaces = 0;
            foreach (Char character in (name ?? String.Empty).Trim())
            {
                if (Char.IsWhiteSpace(character))
                {
                    if (spaces++ < maxSpaces)
                    {
                        result.Append(' ');
                    }
                }
                else
                {
                    spaces = 0;
                    result.Append(character);
                }
            }
            return result.ToString();
        }
    }
}
