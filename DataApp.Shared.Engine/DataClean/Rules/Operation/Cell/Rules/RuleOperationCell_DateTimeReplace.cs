using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Rewrites each cell holding a date (in InputFormat when given, else any form) in Format.
    /// Other cells are left as they are.
    /// </summary>
    public class RuleOperationCell_DateTimeReplace : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellDateTimeReplace;

        public String InputFormat { get; set; }

        public String Format { get; set; } = "yyyy-MM-dd";

        public override String Process(String value, CellContext context)
        {
            DateTime date;
            Boolean parsed = String.IsNullOrEmpty(InputFormat)
                ? DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                : DateTime.TryParseExact(value, InputFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
            return parsed ? date.ToString(Format, CultureInfo.InvariantCulture) : value;
        }
    }
}
