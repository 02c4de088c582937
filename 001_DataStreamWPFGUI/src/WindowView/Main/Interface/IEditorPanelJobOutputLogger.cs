namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model for an output logger rule.
    /// </summary>
    public interface IEditorPanelJobOutputLogger : IEditorPanelJob
    {
    }
}
