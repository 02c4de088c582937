/*
 * Horizontal moves: jump to either end, or step left or right.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum MovementHorizontal
    {
        First,
        Left,
        Right,
        Last,
    }
}
