namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// A panel model shown beside the pages of a window.
    /// </summary>
    public interface ISidePanel
    {
    }
}
