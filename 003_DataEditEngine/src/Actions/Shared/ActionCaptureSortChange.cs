/*
 * Undo record for a change of row order. It holds the row order and sort from before the change.
 * On each Undo or Redo it first saves the view's current order and sort, then applies the stored
 * ones, so the two directions hand state back and forth.
 */
using WelmeLio.Core.Collections.IDCollection;

using DataEdit.Engine.Actions.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Shared
{
    public class ActionCaptureSortChange : ActionCapture
    {
        private IDIndexStatic64<Row> _indexUndo;
        private RowSort _rsUndo;
        private IDIndexStatic64<Row> _indexRedo;
        private RowSort _rsRedo;

        public ActionCaptureSortChange(ICommandAction command, ActionContext context, IDIndexStatic64<Row> indexUndo, RowSort rsUndo)
            : base(command, context, null)
        {
            _indexUndo = indexUndo;
            _rsUndo = rsUndo;
        }

        public override bool HasChanges()
        {
            // Without a stored undo order there is nothing to undo.
            if (_indexUndo == null)
                return false;

            return (_indexUndo.Count > 0);
        }

        public override bool WasLargeChange()
        {
            if (_indexUndo == null)
                return false;

            // More than 1000 rows counts as large: 1000 rows is not, 1001 is.
            return (_indexUndo.Count > 1000);
        }

        public override void Undo()
        {
            if (_indexUndo != null)
            {

                View view = ResolveView();
                if (view != null)
                {

                    // The current order and sort are saved before being overwritten, so Redo can
                    // restore them.
                    _rsRedo = view.Rows.Sort.Clone();
                    _indexRedo = view.Rows.GetRowOrder();

                    view.Rows.ApplyRowOrder(_indexUndo, _rsUndo);
                    // Cleared once applied, so a second Undo without a Redo in between leaves the
                    // rows as they are.
                    _indexUndo = null;
                }
            }

            // The base Undo runs even when there is nothing stored or no view resolves.
            base.Undo();
        }

        public override void Redo()
        {
            if (_indexRedo != null)
            {

                View view = ResolveView();
                if (view != null)
                {

                    // Redo saves the current state into the undo fields, so the next Undo can
                    // reverse it.
                    _rsUndo = view.Rows.Sort.Clone();
                    _indexUndo = view.Rows.GetRowOrder();

                    view.Rows.ApplyRowOrder(_indexRedo, _rsRedo);
                    _indexRedo = null;
                }
            }

            base.Redo();
        }

        public override string MakeChangeMessage()
        {
            return string.Empty;
        }
    }
}
