using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Delete cells from view
    /// </summary>
    public class CmdActionDeleteView
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        public CmdActionDeleteView()
        {
            // Deleting rows or columns alters the table shape, so this is marked as a structural
            // change rather than a value edit.
            StructureChange = true;
        }

        #region ICommandAction Members

        /// <inheritdoc />
        /// <param name="context">Thread context</param>
        /// <param name="objParams">No params</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // A second guard here, because the command may be run without the UI having checked
            // CanExecute first.
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            View view = context.Presenter.DocumentView.DataView; // Grab the view
            CellSelection cellSelection = context.Presenter.Selection; // We just work with our selection

            // Build our iterator
            CellIteratorSource source = new CellIteratorSource(view, cellSelection.Bounds);

            // Capture changes to this view for undo
            view.Source.BeginCapture();

            // Whole rows or the entire table are deleted as rows; a plain cell range only gets
            // blanked and keeps its place.
            if (cellSelection.IsRows() || cellSelection.IsAll())
            {
                // The top row is read before the delete, so afterwards it points at the row that
                // moved up into the gap.
                int rowInsert = cellSelection.Bounds.TopRow;
                view.RowsDelete(source);
                // Selects one row at the old top index so the cursor stays near the deleted block.
                context.Presenter.SelectRows(rowInsert, 1); // First row of inserted block
            }
            else if (cellSelection.IsColumns())
            {
                view.ColumnsDelete(source);
                // After deleting columns the old column indexes can be out of range, so the
                // selection is cleared.
                context.Presenter.SelectAll(false);
            }
            else
            {
                view.RangeBlank(source);
            }

            // EndCapture closes the capture begun above; every path that begins a capture has to
            // reach it, or later edits fall into this undo step.
            return new ActionCaptureGridChange(this, context, cellSelection, view.Source.EndCapture());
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

            // Column deletion is only allowed on a ViewTable; every other selection shape passes
            // on to the empty check.
            if (context.Presenter.DocumentView.DataView is ViewTable || !context.Presenter.Selection.IsColumns())
            {
                if (!context.Presenter.Selection.IsEmpty())
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
