/*
 * Declares a four-member enum of vertical movement choices.
 */
namespace DataEdit.Engine.Actions.Constant
{
    public enum MovementVertical
    {
        /// <summary>
        /// Values run 0 to 3 in declaration order.
        /// </summary>
        Top,
        Up,
        Down,
        Bottom
    }
}
