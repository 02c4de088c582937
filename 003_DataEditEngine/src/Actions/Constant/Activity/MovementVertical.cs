/*
 * Vertical moves: jump to top or bottom, or step up or down.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum MovementVertical
    {
        Top,
        Up,
        Down,
        Bottom
    }
}
