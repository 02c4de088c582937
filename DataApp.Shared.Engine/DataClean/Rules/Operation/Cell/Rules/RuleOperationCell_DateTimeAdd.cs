using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Adds years, months, days, hours and minutes to each cell holding a date; the result is
    /// written with Format. Other cells are left as they are.
    /// </summary>
    public class RuleOperationCell_DateTimeAdd : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellDateTimeAdd;

        public Int32 Years { get; set; }

        public Int32 Months { get; set; }

        public Double Days { get; set; }

        public Double Hours { get; set; }

        public Double Minutes { get; set; }

        public String Format { get; set; } = "yyyy-MM-dd";

        public override String Process(String value, CellContext context)
        {
            if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return value;
            }
            date = date.AddYears(Years).AddMonths(Months).AddDays(Days).AddHours(Hours).AddMinutes(Minutes);
            return date.ToString(String.IsNullOrEmpty(Format) ? "yyyy-MM-dd HH:mm:ss" : Format, CultureInfo.InvariantCulture);
        }
    }
}
