using ICSharpCode.AvalonEdit;

namespace DataApp.Shared.WPFGUI.Controls.ExpressionEditor
{
    /// <summary>
    /// The editor of a fill expression: a text editor whose Document the tool's model holds; the
    /// insert commands (ExpressionCommands) put functions and column variables into it.
    /// </summary>
    public class ExpressionEditor : TextEditor
    {
    }
}
