/*
 * Kinds of filter tree change reported to listeners.
 */
namespace DataEdit.Engine.FilterFrame.Events
{
    public enum FilterChangeAction
    {
        Added,
        Removing,
        Moved,
        Changing
    }
}
