/*
 * Date-time band sizes for grouping summaries, plus NotSet.
 */
namespace DataEdit.Engine.SummaryFrame.Constant
{
    public enum BandDateTime
    {
        Hour,
        Minute,
        Second,
        Day,
        Month,
        Quarter,
        Year,
        NotSet
    }
}
