// Replacement for the framework's text-grid command kinds (WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant); called members only.
namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant
{
    /// <summary>
    /// What the user did on a grid cell or header that the model is asked to handle; flags, so that
    /// a press can carry its modifier (e.g. Press | MultiSelect when Ctrl is held).
    /// </summary>
    [System.Flags]
    public enum CommandAction
    {
        Press = 1,
        AreaClicked = 2,
        DoubleClick = 4,
        MouseDoubleClick = 8,
        Toggle = 16,
        MultiSelect = 32,
        ExecContent = 256
    }
}
