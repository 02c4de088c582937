using System;
using System.Globalization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Formats each cell with a .NET format string: a number with a numeric format (e.g. "N2"),
    /// a date with a date format (e.g. "yyyy-MM-dd"); Format with "{0}" is a composite format
    /// applied to the text. A cell that does not fit is left as it is.
    /// </summary>
    public class RuleOperationCell_TextFormat : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextFormat;

        public String Format { get; set; } = "{0}";

        public override String Process(String value, CellContext context)
        {
            if (String.IsNullOrEmpty(Format))
            {
                return value;
            }
            if (Format.Contains("{0"))
            {
                if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out Decimal number))
                {
                    return String.Format(CultureInfo.InvariantCulture, Format, number);
                }
                return String.Format(CultureInfo.InvariantCulture, Format, value);
            }
            if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out Decimal numeric))
            {
                return numeric.ToString(Format, CultureInfo.InvariantCulture);
            }
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return date.ToString(Format, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }
}
