/*
 * Puts fixed Text before or after each cell.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Adds Text at the start or end of each cell.</summary>
    public class RuleOperationCell_TextAdd : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextAdd;

        public String Text { get; set; } = String.Empty;

        public TextPosition Position { get; set; }

        public override String Process(String value, CellContext context)
        {
            // Any Position other than Start appends the text at the end, and an empty Text leaves
            // the cell unchanged.
            return Position == TextPosition.Start ? Text + value : value + Text;
        }
    }
}
