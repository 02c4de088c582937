// Replacement for the framework's undo stack (WelmeLio.Core.ActionUndoStructure); called members only.
using System.Collections.Generic;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace WelmeLio.Core.ActionUndoStructure
{
    /// <summary>
    /// Undo and redo stacks of steps. Pushing a new step clears the redo side.
    /// </summary>
    public class UndoStack
    {
        private readonly List<IActionUndo> _undo = new List<IActionUndo>();
        private readonly List<IActionUndo> _redo = new List<IActionUndo>();

        public void Push(IActionUndo action)
        {
            if (action == null)
            {
                return;
            }
            _undo.Add(action);
            _redo.Clear();
        }

        public bool CanUndo() => _undo.Count > 0;

        /// <summary>The action the next Undo undoes (after a Redo: the one just redone).</summary>
        public IActionUndo Marker => UndoAction();

        /// <summary>True while an undo or redo is being applied.</summary>
        public bool Applying { get; private set; }

        public bool CanRedo() => _redo.Count > 0;

        /// <summary>The step the next Undo reverses; null when there is none.</summary>
        public IActionUndo UndoAction() => _undo.Count > 0 ? _undo[_undo.Count - 1] : null;

        /// <summary>The step the next Redo applies; null when there is none.</summary>
        public IActionUndo RedoAction() => _redo.Count > 0 ? _redo[_redo.Count - 1] : null;

        public void Undo()
        {
            IActionUndo action = UndoAction();
            if (action != null)
            {
                _undo.RemoveAt(_undo.Count - 1);
                Applying = true;
                try
                {
                    action.Undo();
                }
                finally
                {
                    Applying = false;
                }
                _redo.Add(action);
            }
        }

        public void Redo()
        {
            IActionUndo action = RedoAction();
            if (action != null)
            {
                _redo.RemoveAt(_redo.Count - 1);
                Applying = true;
                try
                {
                    action.Redo();
                }
                finally
                {
                    Applying = false;
                }
                _undo.Add(action);
            }
        }

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
        }
    }
}
