/*
 * Reverses the characters of each cell.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Reverses the characters of each cell.</summary>
    public class RuleOperationCell_TextReverse : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextReverse;

        public override String Process(String value, CellContext context)
        {
            // Works on the string's UTF-16 chars: "abc" becomes "cba", and an empty cell stays
            // empty.
            Char[] characters = value.ToCharArray();
            Array.Reverse(characters);
            return new String(characters);
        }
    }
}
