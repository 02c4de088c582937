using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;
using System;


namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>
    /// Convert header in view to a row
    /// </summary>
    public class CmdActionMakeHeaderRow
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        public CmdActionMakeHeaderRow()
        {
            // Moving the header into the data adds a row, and the configuration flag changes, so
            // both the grid and the configuration refresh.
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

            // Capture changes to this view for undo
            view.Source.BeginCapture();

            // The data change is captured before the property change is pushed, so one undo step
            // reverses both.
            view.MakeHeaderRow();

            // The grid capture is ended first; the configuration change is then added to the same
            // entry.
            ActionCaptureGridChange ret = new ActionCaptureGridChange(this, context, cellSelection, view.Source.EndCapture());
            // HasHeader is set false and its previous value is kept, so undo brings back the
            // header flag along with the data.
            ret.ProperyUndoList.Push(PropertySetHelper.SetAndKeep(context.Document.Configuration, nameof(IConfiguration.HasHeader), false));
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
            // Only checks edit rights on the main view; running with no header present is left to
            // MakeHeaderRow.
            if (!ActionHelper.CanEditMain(context))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
