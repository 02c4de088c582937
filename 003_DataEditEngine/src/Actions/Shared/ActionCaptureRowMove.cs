/*
 * Undo record for moving a block of rows by a signed offset within a data view. Undo moves the
 * block back by the negated offset and keeps the block reference that the move returns, for Redo.
 * Redo then moves the block forward again by the original offset. Each step clears the reference
 * it used. Both steps resolve the view by id first and leave both references untouched if the view
 * can no longer be found.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Interface;

namespace DataEdit.Engine.Actions.Shared
{
    public class ActionCaptureRowMove : ActionCapture
    {
        /// <summary>
        /// Signed distance of the original move; zero means no row moved.
        /// </summary>
        private readonly int _intOffset;

        private BlockRef _blockRefUndo;
        private BlockRef _blockRefRedo;


        public ActionCaptureRowMove(ICommandAction command, ActionContext context, int intOffset, BlockRef blockRefUndo)
            : base(command, context, null)
        {
            _intOffset = intOffset;
            _blockRefUndo = blockRefUndo;
        }


        public override bool HasChanges()
        {
            if (_blockRefUndo == null)
            {
                return false;
            }
            // A move counts only if the offset is non-zero and the block holds rows.
            return ((_intOffset != 0) && (_blockRefUndo.Count > 0));
        }

        public override bool WasLargeChange()
        {
            if (_blockRefUndo==null)
            {
                return false;
            }
            // More than 1000 rows in the block counts as a large change.
            return (_blockRefUndo.Count > 1000);
        }


        public override void Undo()
        {
            if (_blockRefUndo != null)
            {
                View dataView = ResolveView();
                if (dataView != null)
                {
                    // For example, an original offset of 3 is reversed by moving the block by -3.
                    // The returned reference is the one Redo moves by +3.
                    _blockRefRedo = dataView.Rows.MoveBlock(_blockRefUndo, _intOffset * -1);
                    _blockRefUndo = null;
                }
            }
            base.Undo();
        }

        public override void Redo()
        {
            if (_blockRefRedo != null)
            {
                View dataView = ResolveView();
                if (dataView != null)
                {
                    _blockRefUndo = dataView.Rows.MoveBlock(_blockRefRedo, _intOffset);
                    _blockRefRedo = null;
                }
            }
            base.Redo();
        }


        public override string MakeChangeMessage()
        {
            // Row moves produce no summary text.
            return string.Empty;
        }
    }
}
