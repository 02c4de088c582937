namespace DataStream.WPFGUI.WindowView.Main.Constants
{
    /// <summary>
    /// The side panels of the main window.
    /// </summary>
    public enum SidePanelType
    {
        None,
        Preview,
    }
}
