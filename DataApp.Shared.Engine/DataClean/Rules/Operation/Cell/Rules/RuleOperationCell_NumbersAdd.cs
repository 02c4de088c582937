/*
 * Treats each cell as an invariant-culture decimal and writes back the cell plus Value.
 */
using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Adds Value to each cell that holds a number; other cells are left as they are.</summary>
    public class RuleOperationCell_NumbersAdd : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellNumberAdd;

        public Decimal Value { get; set; }

        public override String Process(String value, CellContext context)
        {
            // NumberStyles.Number accepts a sign, white space, group separators and a decimal
            // point, but no currency symbol or exponent. With Value 10, "1,200.5" becomes "1210.5"
            // (the separator is dropped), and "1.50" plus 1 keeps its scale as "2.50".
            if (Decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out Decimal number))
            {
                return (number + Value).ToString(CultureInfo.InvariantCulture);
            }
            return value;
        }
    }
}
