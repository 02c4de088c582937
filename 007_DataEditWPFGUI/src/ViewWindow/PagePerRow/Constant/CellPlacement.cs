namespace DataEdit.WPFGUI.ViewWindow.PagePerRow.Constant
{
    public enum CellPlacement
    {
        // For Cell Insert
        Insert,
        /// <summary>
        /// BeforePosition is an alias of Insert and has the same value.
        /// </summary>
        BeforePosition = Insert,
        AfterPosition,
        Append,

        // For Cell Overwrite
        Overwrite,
        OverwriteTransparent
    }
}
