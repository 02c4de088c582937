// Replacement for the framework's undo list (WelmeLio.Core.ActionUndoStructure); called members only.
using System.Collections.Generic;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace WelmeLio.Core.ActionUndoStructure.Specialised
{
    /// <summary>
    /// A list of steps undone as one: Undo reverses them last to first, Redo applies them first to last.
    /// </summary>
    public class SimpleUndoList : IActionUndo
    {
        private readonly List<IActionUndo> _items = new List<IActionUndo>();

        public void Push(IActionUndo item)
        {
            if (item != null)
            {
                _items.Add(item);
            }
        }

        public void Undo()
        {
            for (int index = _items.Count - 1; index >= 0; index--)
            {
                _items[index].Undo();
            }
        }

        public void Redo()
        {
            for (int index = 0; index < _items.Count; index++)
            {
                _items[index].Redo();
            }
        }
    }
}
