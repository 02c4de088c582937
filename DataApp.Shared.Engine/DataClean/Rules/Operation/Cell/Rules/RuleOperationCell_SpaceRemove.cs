/*
 * Trims, collapses or strips white space in each cell, as Mode chooses.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>Removes white space from each cell as Mode says.</summary>
    public class RuleOperationCell_SpaceRemove : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellSpaceRemove;

        private static readonly Regex WhiteSpaceRun = new Regex(@"\s+");

        public SpaceRemoveMode Mode { get; set; } = SpaceRemoveMode.Collapse;

        public override String Process(String value, CellContext context)
        {
            switch (Mode)
            {
                case SpaceRemoveMode.All:
                    // Every white space character is removed, tabs and line breaks included.
                    return new String(value.Where(c => !Char.IsWhiteSpace(c)).ToArray());
                case SpaceRemoveMode.Collapse:
                    // The value is trimmed first so no single space is left at either end: "  a \t
                    // b  " becomes "a b".
                    return WhiteSpaceRun.Replace(value.Trim(), " ");
                default:
                    // Any other mode only trims the ends and leaves inner white space as it is.
                    return value.Trim();
            }
        }
    }
}
