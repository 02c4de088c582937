// Replacement for the framework's bindable code editor (WelmeLio.Core.WPFGUI.TextEditor); called members only.
using ICSharpCode.AvalonEdit;

namespace WelmeLio.Core.WPFGUI.TextEditor.CodeEditor
{
    /// <summary>The text editor the views place in XAML; its Document binds to a model's TextDocument.</summary>
    public class MVVMTextEditor : ICSharpCode.AvalonEdit.TextEditor
    {
    }
}
