using System.Windows.Input;

namespace DataTools.WPFGUI.Commands
{
    /// <summary>
    /// Local commands
    /// </summary>
    class LocalCommands
    {
        /// <summary>
        /// Command to operation start
        /// </summary>
        public static RoutedUICommand OperationStart;

        /// <summary>
        /// Command to stop an operation
        /// </summary>
        public static RoutedUICommand OperationStop;

        /// <summary>
        /// Constructor
        /// </summary>
        static LocalCommands()
        {
            // Both commands start with no key gestures, so they are raised only by bound controls
            // or code.
            InputGestureCollection inputs = new InputGestureCollection();

            OperationStart = new RoutedUICommand("OperationStart", "Start Operation", typeof(LocalCommands), inputs);

            // A new collection is needed; reusing the first one would let gestures added to one
            // command also apply to the other.
            inputs = new InputGestureCollection();

            OperationStop = new RoutedUICommand("OperationStop", "Stop Operation", typeof(LocalCommands), inputs);
        }
    }
}
