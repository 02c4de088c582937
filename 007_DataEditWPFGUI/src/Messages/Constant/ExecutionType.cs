namespace DataEdit.WPFGUI.Messages.Constant
{
    /// <summary>
    /// Execution state type for Action Command Processor requests.
    /// </summary>
    public enum ExecutionType
    {
        /// <summary>
        /// The Async members mark the CPU asynchronous phase, which brackets Start and Complete.
        /// </summary>
        AsyncStart,     // CPU Async Start
        Start,          // Start
        Complete,       // Complete
        AsyncComplete   // CPU Async Complete
    }
}
