/*
 * Whether a filter group needs any member or all members to match.
 */
namespace DataEdit.Engine.FilterFrame.Constant
{
    public enum GroupMatch
    {
        Any,
        All
    }
}
