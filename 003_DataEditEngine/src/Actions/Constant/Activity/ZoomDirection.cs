/*
 * Zoom step in or out, or back to the reset level.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum ZoomDirection
    {
        In,
        Out,
        Reset
    }
}
