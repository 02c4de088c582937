using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Replaces by a lookup list: a cell equal to an item's Find becomes its Replace (with
    /// WholeCell off, every occurrence of each Find in the cell is replaced, in list order).
    /// </summary>
    public class RuleOperationCell_LookupReplace : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellLookupTextReplace;

        public List<LookupItem> LookupItems { get; set; } = new List<LookupItem>();

        public Boolean MatchCase { get; set; }

        public Boolean WholeCell { get; set; } = true;

        public override String Process(String value, CellContext context)
        {
            StringComparison comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (LookupItem item in LookupItems)
            {
                if (String.IsNullOrEmpty(item.Find))
                {
                    continue;
                }
                if (WholeCell)
                {
                    if (String.Equals(value, item.Find, comparison))
                    {
                        return item.Replace ?? String.Empty;
                    }
                }
                else
                {
                    value = value.Replace(item.Find, item.Replace ?? String.Empty, comparison);
                }
            }
            return value;
        }
    }
}
