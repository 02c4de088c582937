namespace DataStream.WPFGUI.WindowView.Preview.Constants
{
    /// <summary>
    /// The side panels of the preview window.
    /// </summary>
    public enum SidePanelType
    {
        None,
        CellChanges,
    }
}
