// Replacement for the framework's undo broker (WelmeLio.Core.ActionUndoStructure); called members only.
namespace WelmeLio.Core.ActionUndoStructure
{
    /// <summary>
    /// Holds the undo stack of one document.
    /// </summary>
    public class UndoBroker
    {
        public UndoStack UndoStack { get; } = new UndoStack();

        /// <summary>True while an undo or redo is being applied.</summary>
        public bool UndoRedo => UndoStack.Applying;
    }
}
