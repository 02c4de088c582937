/*
 * Strips digit characters from each cell and keeps the rest.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Removes every digit from each cell.</summary>
    public class RuleOperationCell_NumbersRemove : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellNumberRemove;

        public override String Process(String value, CellContext context)
        {
            // Char.IsDigit matches any Unicode decimal digit, not only 0-9. Signs and points stay,
            // so "-1.5 kg" becomes "-. kg".
            return new String(value.Where(c => !Char.IsDigit(c)).ToArray());
        }
    }
}
