// Plain stand-in for the AvalonEdit undo history (ICSharpCode.AvalonEdit.Document); called members only.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The undo history of a document; the stand-in editor keeps no history, only its size limit.</summary>
    public class UndoStack
    {
        public int SizeLimit { get; set; } = int.MaxValue;
    }
}
