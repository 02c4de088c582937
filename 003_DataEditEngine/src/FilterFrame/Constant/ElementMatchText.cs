/*
 * Whether a text filter matches when its comparison holds or when it fails.
 */
namespace DataEdit.Engine.FilterFrame.Constant
{
    public enum ElementMatchText
    {
        Does,
        DoesNot
    }
}
