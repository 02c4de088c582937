/*
 * Aggregates a summary can compute over grouped values.
 */
namespace DataEdit.Engine.SummaryFrame.Constant
{
    public enum SummaryCalculation
    {
        Count,
        Minimum,
        Maximum,
        Sum,
        Average
    }
}
