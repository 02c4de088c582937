/*
 * Chart styles a summary can be drawn as.
 */
namespace DataEdit.Engine.SummaryFrame.Constant
{
    public enum GraphType
    {
        Plot,
        Line,
        Bar,
        Pie
    }
}
