namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    /// <summary>
    /// An editor panel of a rule that both finds and replaces: ShowReplace shows its replace part.
    /// </summary>
    public interface IEditorPanelReplace : IEditorPanel
    {
        bool ShowReplace { get; set; }
    }
}
