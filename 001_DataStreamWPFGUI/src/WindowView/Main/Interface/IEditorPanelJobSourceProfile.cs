namespace DataStream.WPFGUI.WindowView.Main.Interface
{
    /// <summary>
    /// An editor panel model for a source profile rule.
    /// </summary>
    public interface IEditorPanelJobSourceProfile : IEditorPanelJob
    {
    }
}
