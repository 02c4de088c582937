/*
 * Text comparisons a filter can apply, from exact match to regular expression.
 */
namespace DataEdit.Engine.FilterFrame.Constant
{
    public enum ComparisonText
    {
        Equal,
        Start_With,
        End_With,
        Contain,
        Match_WildCard,
        Match_Regular_Expression
    }
}
