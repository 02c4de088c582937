namespace DataEdit.WPFGUI.Messages.Constant
{
    /// <summary>
    /// Message notification state, to indicate if the change is about to occur or has already occurred.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        ///  A change is about to occur
        /// </summary>
        Changing,

        // A change has occurred
        Changed
    }
}
