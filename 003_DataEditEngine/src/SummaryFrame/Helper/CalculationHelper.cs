using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.SummaryFrame.Constant;

namespace DataEdit.Engine.SummaryFrame.Helper
{
    /// <summary>
    /// These are extension helpers that decide which summary calculations are valid for each column
    /// text type.
    /// </summary>
    public static class CalculationHelper
    {
        /// <summary>
        /// Determine if the type is date related
        /// </summary>
        public static bool IsDate(this TextType textType)
        {
            switch (textType)
            {
                case TextType.Date:
                case TextType.DateTime:
                case TextType.Time:
                    return true;

                case TextType.NotSet:
                case TextType.Double:
                case TextType.Integer:
                case TextType.Text:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determine if the type is numeric
        /// </summary>
        public static bool IsNumeric(this TextType textType)
        {
            switch (textType)
            {
                case TextType.Double:
                case TextType.Integer:
                    return true;

                case TextType.NotSet:
                case TextType.Date:
                case TextType.DateTime:
                case TextType.Text:
                case TextType.Time:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks if the calculation can be processed
        /// </summary>
        public static bool CanSumarize(this SummaryCalculation summaryCalculation, TextType textType)
        {
            // Numeric columns accept every calculation. Date and time columns accept only Count,
            // Minimum and Maximum, because summing or averaging points in time has no meaning.
            // Text and unset types accept only Count.
            switch (textType)
            {
                case TextType.Double:
                case TextType.Integer:
                    // All numerics - always numeric
                    return true;

                case TextType.Date:
                case TextType.DateTime:
                case TextType.Time:
                    switch (summaryCalculation)
                    {
                        case SummaryCalculation.Count:
                        case SummaryCalculation.Minimum:
                        case SummaryCalculation.Maximum:
                            // With dates only counts, minimums and maximums work
                            return true;

                        case SummaryCalculation.Sum:
                        case SummaryCalculation.Average:
                        default:
                            return false;
                    }

                case TextType.Text:
                case TextType.NotSet:
                default:
                    // With all other types numeric only works for counts
                    return (summaryCalculation == SummaryCalculation.Count);
            }
        }

        /// <summary>
        /// Doesn't a numeric summary work?
        /// </summary>
        /// <returns>If there is an issue returns the defualt summary</returns>
        public static SummaryCalculation CheckSummary(this SummaryCalculation summaryCalculation, TextType textType)
        {
            // When a calculation is not allowed for the type, it falls back to Sum for numeric
            // columns and to Count for everything else. For example, asking for Average on a Date
            // column gives Count.
            if (summaryCalculation.CanSumarize(textType) == false)
            {
                // With all other types numeric only works for counts
                switch (textType)
                {
                    case TextType.Double:
                    case TextType.Integer:
                        return SummaryCalculation.Sum;

                    default:
                        return SummaryCalculation.Count;
                }
            }
            return summaryCalculation;
        }
    }
}
