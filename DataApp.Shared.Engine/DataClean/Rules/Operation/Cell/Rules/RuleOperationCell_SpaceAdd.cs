using System;
using System.Text;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Adds spaces to each cell: Count spaces at the start or end, or (BetweenWords) a space
    /// before each capital letter that follows a lower case letter or digit ("FirstName" to
    /// "First Name").
    /// </summary>
    public class RuleOperationCell_SpaceAdd : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellSpaceAdd;

        public Int32 Count { get; set; } = 1;

        public TextPosition Position { get; set; }

        public Boolean BetweenWords { get; set; }

        public override String Process(String value, CellContext context)
        {
            if (BetweenWords)
            {
                StringBuilder text = new StringBuilder(value.Length + 8);
                for (Int32 i = 0; i < value.Length; i++)
                {
                    if (i > 0 && Char.IsUpper(value[i]) && (Char.IsLower(value[i - 1]) || Char.IsDigit(value[i - 1])))
                    {
                        text.Append(' ');
                    }
                    text.Append(value[i]);
                }
                return text.ToString();
            }
            String spaces = new String(' ', Math.Max(0, Count));
            return Position == TextPosition.Start ? spaces + value : value + spaces;
        }
    }
}
