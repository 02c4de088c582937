/*
 * Where new cells go relative to a position, or over existing ones.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum CellPlacement
    {
        BeforePosition,
        AfterPosition,
        Append,
        Overwrite,
        OverwriteTransparent
    }
}
