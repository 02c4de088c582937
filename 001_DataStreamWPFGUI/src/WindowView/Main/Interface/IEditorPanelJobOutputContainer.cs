namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model for an output container rule.
    /// </summary>
    public interface IEditorPanelJobOutputContainer : IEditorPanelJob
    {
    }
}
