/*
 * Rewrites each cell in upper, lower, title or sentence case by invariant-culture rules, as Case
 * chooses.
 */
using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Changes the letter case of each cell.</summary>
    public class RuleOperationCell_ChangeCase : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellChangeCase;

        public TextCase Case { get; set; }

        public override String Process(String value, CellContext context)
        {
            switch (Case)
            {
                case TextCase.Upper:
                    return value.ToUpperInvariant();
                case TextCase.Lower:
                    return value.ToLowerInvariant();
                case TextCase.Title:
                    // The text is lowered first because ToTitleCase leaves all-capital words as
                    // they are, so "HELLO WORLD" becomes "Hello World".
                    return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value.ToLowerInvariant());
                default:
                    // Any other Case value gives sentence case. For example, "  123 hELLO" is
                    // lowered, the first letter 'h' is found at index 6, and the result is "  123
                    // Hello". A cell with no letters is returned lowered.
                    String lower = value.ToLowerInvariant();
                    Int32 first = 0;
                    while (first < lower.Length && !Char.IsLetter(lower[first]))
                    {
                        first++;
                    }
                    return first < lower.Length ? lower.Substring(0, first) + Char.ToUpperInvariant(lower[first]) + lower.Substring(first + 1) : lower;
            }
        }
    }
}
