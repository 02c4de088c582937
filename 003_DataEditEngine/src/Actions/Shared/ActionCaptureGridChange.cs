/*
 * Undo record for a grid edit whose cell changes are held in an edit capture. Undo reverses the
 * capture and keeps the capture that the reversal returns as the redo capture. Redo does the
 * opposite, so the two fields swap on each step and at most one of them is set. The change checks
 * and the message read only the undo capture.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using DataEdit.Engine.Actions.Interface;

namespace DataEdit.Engine.Actions.Shared
{
    public class ActionCaptureGridChange : ActionCapture
    {
        private IEditCapture _undoCapture;
        private IEditCapture _redoCapture;


        public ActionCaptureGridChange(ICommandAction command, ActionContext context, IEditCapture structureCapture)
            : base(command, context, null)
        {
            _undoCapture = structureCapture;
        }

        public ActionCaptureGridChange(ICommandAction command, ActionContext context, CellSelection cellSelection, IEditCapture structureCapture)
            : base(command, context, cellSelection)
        {
            _undoCapture = structureCapture;
        }


        public override bool HasChanges()
        {
            if (_undoCapture == null)
            {
                return false;
            }
            // Any recorded change counts. A null capture, as after Undo, reports no changes.
            return (_undoCapture.ChangeCount > 0);
        }

        public override bool WasLargeChange()
        {
            if (_undoCapture == null)
            {
                return false;
            }
            // More than 1000 changes counts as large: 1000 gives false and 1001 gives true.
            return (_undoCapture.ChangeCount > 1000);
        }


        public override void Undo()
        {
            if (_undoCapture != null)
            {
                // The capture returned by the reversal is kept for Redo. The spent undo capture is
                // dropped, so a second Undo does nothing.
                _redoCapture = _undoCapture.ReverseChanges();
                _undoCapture = null;
            }
            // Property changes are undone after the grid changes.
            base.Undo();
        }

        public override void Redo()
        {
            if (_redoCapture != null)
            {
                _undoCapture = _redoCapture.ReverseChanges();
                _redoCapture = null;
            }
            base.Redo();
        }


        public override string MakeChangeMessage()
        {
            // Summary
            if (_undoCapture.CellChangeCount > 0)
            {
                // For example, 3 changed cells gives "3 cell(s) changed.".
                return string.Format("{0} cell(s) changed.", _undoCapture.CellChangeCount);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
