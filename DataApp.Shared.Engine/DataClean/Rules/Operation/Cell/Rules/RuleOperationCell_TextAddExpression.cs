using System;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Adds the result of an expression at the start or end of each cell. In the expression
    /// {Value} is the cell, {Row} the row number, {Column} the column name and [Name] the value
    /// of column Name in the same row.
    /// </summary>
    public class RuleOperationCell_TextAddExpression : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextAddExpression;

        private static readonly Regex ColumnReference = new Regex(@"\[([^\]]+)\]");

        public String Expression { get; set; } = String.Empty;

        public TextPosition Position { get; set; }

        /// <summary>The cell becomes the expression's result instead of getting it added.</summary>
        public Boolean ReplaceValue { get; set; }

        public override String Process(String value, CellContext context)
        {
            String result = (Expression ?? String.Empty)
                .Replace("{Value}", value, StringComparison.OrdinalIgnoreCase)
                .Replace("{Row}", context.RowNumber.ToString(), StringComparison.OrdinalIgnoreCase)
                .Replace("{Column}", context.ColumnName, StringComparison.OrdinalIgnoreCase);
            result = ColumnReference.Replace(result, m => context.CellOfColumn(m.Groups[1].Value) ?? String.Empty);
            if (ReplaceValue)
            {
                return result;
            }
            return Position == TextPosition.Start ? result + value : value + result;
        }
    }
}
