namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    /// <summary>
    /// A view model shown in the centre panel of an editor, chosen by the rule that is selected.
    /// </summary>
    public interface IEditorPanel
    {
    }
}
