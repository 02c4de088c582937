using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;

using WelmeLio.Core.ActionUndoStructure.Interfaces;
namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Undo action
    /// </summary>
    public class CmdActionUndo
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        /// <param name="context">Context for action</param>
        public CmdActionUndo(ActionContext context)
        {
            // Flags are copied from the action about to be undone so the refresh covers what it
            // changed.
            ApplyActionSettings(context);
            CheckDocument = true;
            // Cleanup is on by default; ApplyActionSettings has already run and set it from the
            // top action, and this line overrides that to always be true.
            MemoryClean = true;
        }

        #region ICommandAction Members

        /// <summary>
        /// Carry out our function
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Cell No</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            // Undo returns null so it is not itself pushed onto the undo stack.
            context.Document.UndoBroker.UndoStack.Undo();

            return null;
        }
        #endregion

        #region Command
        /// <summary>
        /// Get if actions can execute
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Optional params</param>
        /// <returns>True if it can execute</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }

            return context.Document.UndoBroker.UndoStack.CanUndo();
        }
        #endregion

        #region Internal
        /// <summary>
        /// Apply settings on methods
        /// </summary>
        /// <param name="context">Action context</param>
        private void ApplyActionSettings(ActionContext context)
        {
            // A non-capture entry on the stack leaves RefreshFlags at the default.
            if (context.Document.UndoBroker.UndoStack.UndoAction() is ActionCapture op)
            {
                RefreshFlags = op.RefreshFlags;
                MemoryClean = op.WasLargeChange();
            }
        }
        #endregion
    }
}
