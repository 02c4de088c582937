namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model for an output format rule.
    /// </summary>
    public interface IEditorPanelJobOutputFormat : IEditorPanelJob
    {
    }
}
