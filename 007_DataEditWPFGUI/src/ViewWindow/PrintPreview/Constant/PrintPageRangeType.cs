namespace DataEdit.WPFGUI.ViewWindow.PrintPreview.Constant
{
    /// <summary>
    /// The type of page rage selection.
    /// </summary>
    public enum PrintPageRangeType
    {
        /// <summary>
        /// All, the current page, or a page range.
        /// </summary>
        All,
        Current,
        Range,
    }
}
