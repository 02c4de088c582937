/*
 * Swaps out whole cells whose number falls in an optional range and leaves all other cells as they
 * are.
 */
using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Replaces each cell holding a number from Minimum to Maximum (either may be left empty)
    /// with Replace.
    /// </summary>
    public class RuleOperationCell_NumbersReplace : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellNumberReplace;

        public Decimal? Minimum { get; set; }

        public Decimal? Maximum { get; set; }

        public String Replace { get; set; } = String.Empty;

        public override String Process(String value, CellContext context)
        {
            // Both bounds are inclusive, and a missing bound does not limit the range. With
            // Minimum 0 and Maximum 10, "10" is replaced, while "10.01" and "abc" stay unchanged.
            if (Decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out Decimal number)
                && (!Minimum.HasValue || number >= Minimum.Value)
                && (!Maximum.HasValue || number <= Maximum.Value))
            {
                // A null Replace empties the cell.
                return Replace ?? String.Empty;
            }
            return value;
        }
    }
}
