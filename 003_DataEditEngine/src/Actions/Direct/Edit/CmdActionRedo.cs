using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Redo action
    /// </summary>
    public class CmdActionRedo
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        /// <param name="context">Context for action</param>
        public CmdActionRedo(ActionContext context)
        {
            // Flags are copied from the action about to be redone while the object is built, so
            // refresh and memory cleanup match that change.
            ApplyActionSettings(context);
            // Undo and redo act on the document's own stack, so a document must be present.
            CheckDocument = true;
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

            // Redo replays a stored capture, so this returns null to avoid adding a new undo
            // entry.
            context.Document.UndoBroker.UndoStack.Redo();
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

            return context.Document.UndoBroker.UndoStack.CanRedo();
        }
        #endregion

        #region Internal
        /// <summary>
        /// Apply settings on methods
        /// </summary>
        /// <param name="context">Action context</param>
        private void ApplyActionSettings(ActionContext context)
        {
            // Anything on the stack that is not an ActionCapture leaves the default flags in
            // place.
            if (context.Document.UndoBroker.UndoStack.RedoAction() is ActionCapture op)
            {
                RefreshFlags = op.RefreshFlags;
                // Memory cleanup only follows a redo that was a large change.
                MemoryClean = op.WasLargeChange();
            }
        }
        #endregion
    }
}
