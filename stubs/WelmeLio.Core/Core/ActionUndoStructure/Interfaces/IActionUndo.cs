// Replacement for the framework's undo contract (WelmeLio.Core.ActionUndoStructure); called members only.
namespace WelmeLio.Core.ActionUndoStructure.Interfaces
{
    /// <summary>
    /// One undoable step: Undo reverses it, Redo applies it again.
    /// </summary>
    public interface IActionUndo
    {
        void Undo();
        void Redo();
    }
}
