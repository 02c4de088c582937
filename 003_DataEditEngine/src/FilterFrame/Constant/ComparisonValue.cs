/*
 * Ordered comparisons a filter can apply to values.
 */
namespace DataEdit.Engine.FilterFrame.Constant
{
    public enum ComparisonValue
    {
        Equal,
        Less_than,
        Less_than_or_Equal,
        Greater_than,
        Greater_than_or_Equal
    }
}
