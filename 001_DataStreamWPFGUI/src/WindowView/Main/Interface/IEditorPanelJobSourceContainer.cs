namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model for a source container rule.
    /// </summary>
    public interface IEditorPanelJobSourceContainer : IEditorPanelJob
    {
    }
}
