using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>
    /// Convert selected row in view to header
    /// </summary>
    public class CmdActionMakeRowHeader
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        public CmdActionMakeRowHeader()
        {
            StructureChange = true;
            RefreshConfiguration = true;
        }

        #region ICommandAction Members

        /// <summary>
        /// Carry out our function
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">No params</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            View view = context.Presenter.DocumentView.DataView; // Grab the view
            CellSelection cellSelection = context.Presenter.Selection; // We just work with our selection

            // Only the top row is used; CanExecute limits the selection to a single row or a row
            // selection.
            int selectionRow = cellSelection.Bounds.TopRow;
            // Capture changes to this view for undo
            view.Source.BeginCapture();

            // The true argument is passed as it stands; its meaning lies inside MakeRowHeader.
            view.MakeRowHeader(selectionRow, true);

            ActionCaptureGridChange ret = new ActionCaptureGridChange(this, context, cellSelection, view.Source.EndCapture());
            // HasHeader is set true and the previous value kept, so undo removes the header and
            // restores the flag together.
            ret.ProperyUndoList.Push(PropertySetHelper.SetAndKeep(context.Document.Configuration, nameof(IConfiguration.HasHeader), true));
            return ret;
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
            if (!ActionHelper.CanEditMain(context))
            {
                return false;
            }

            //Only can execute against a single row
            if (context.Presenter.Selection.IsRows())
            {
                // A row selection is accepted at once, before the height check, even if it covers
                // more than one row.
                return true;
            }

            if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns())
            {
                return false;
            }
            
            // A cell range counts only when it lies within a single row.
            return context.Presenter.Selection.Bounds.Height == 1;
        }
        #endregion
    }
}
