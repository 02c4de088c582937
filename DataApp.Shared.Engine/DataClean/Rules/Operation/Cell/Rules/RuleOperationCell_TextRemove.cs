/*
 * Removes a fixed number of characters from one end of each cell, or, when Count is not set, every
 * occurrence of Text.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Removes text from each cell: every occurrence of Text, or (when Count is above 0) Count
    /// characters from the start or end.
    /// </summary>
    public class RuleOperationCell_TextRemove : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextRemove;

        public String Text { get; set; } = String.Empty;

        public Boolean MatchCase { get; set; }

        public Int32 Count { get; set; }

        public TextPosition Position { get; set; }

        public override String Process(String value, CellContext context)
        {
            if (Count > 0)
            {
                // Count is capped at the cell length, so Count 5 on "abc" gives an empty string
                // instead of throwing.
                Int32 count = Math.Min(Count, value.Length);
                // "abcdef" with Count 2 gives "cdef" at Start and "abcd" at End.
                return Position == TextPosition.Start ? value.Substring(count) : value.Substring(0, value.Length - count);
            }
            if (String.IsNullOrEmpty(Text))
            {
                return value;
            }
            // Reached only when Count is zero or less; the match is ordinal and ignores case
            // unless MatchCase is set.
            return value.Replace(Text, String.Empty, MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
    }
}
