// Replacement for the framework's text-grid command kinds (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant); called members only.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant
{
    /// <summary>What the user did on a grid cell or header that the model is asked to handle.</summary>
    public enum CommandAction
    {
        Press,
        AreaClicked,
        DoubleClick,
        MouseDoubleClick,
        Toggle,
        MultiSelect,
        Add,
        SortDownUp,
        ExecContent
    }
}
