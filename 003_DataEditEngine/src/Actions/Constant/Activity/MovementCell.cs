/*
 * One-step cell moves in the four directions.
 */
namespace DataEdit.Engine.Actions.Constant.Activity
{
    public enum MovementCell
    {
        Up,
        Down,
        Left,
        Right
    }
}
