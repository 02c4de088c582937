/*
 * Whether a value filter matches when its comparison holds or when it fails.
 */
namespace DataEdit.Engine.FilterFrame.Constant
{
    public enum ElementMatchValue
    {
        Is,
        IsNot
    }
}
