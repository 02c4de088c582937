using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Collections;
using IDCollection = WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>This class represents an action to apply a sort order to the current view.</summary>
    public class CmdActionRowSortView : CmdActionBase
    {
        /// <summary>Initializes a new instance of the CmdActionRowSortView class.</summary>
        public CmdActionRowSortView()
        {
        }

        /// <summary>Executes the command using the specified context.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>An ActionCapture object containing the change made to the grid.</returns>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // can execute - check
            if (CanExecute(context, objParams) == false)
                return null;

            // views typed
            View viewTable = context.Presenter.DocumentView.DataView;
            // Only table views get an undo entry for the sort change.
            bool track = viewTable is ViewTable;
            CellSelection selection = context.Presenter.Selection;
            // Sort keys are the columns spanned by the selection, in their iteration order.
            CellIteratorSource cellSource = new CellIteratorSource(viewTable, selection.Bounds);
            RowSortEditable applySort = new RowSortEditable(RowSort.Empty);
            // Direction defaults to ascending when no parameter is given and applies to every
            // column.
            SortDirection direction = objParams.GetParameter<SortDirection>(SortDirection.Ascending);

            // is table? capture before values
            IDCollection.IDIndexStatic64<Row> orderBefore = null;
            RowSort sortBefore = null;
            if (track == true)
            {
                sortBefore = viewTable.Rows.Sort.Clone();
                orderBefore = viewTable.Rows.GetRowOrder();
            }

            // create sort definition
            foreach (Column column in cellSource.Columns())
                applySort.AddBottom(column, direction);

            // store sort order
            viewTable.Rows.Sort = new RowSort(applySort);

            // store variables
            viewTable.Rows.SortRegion = context.Document.DocumentRegion;
            // Case and symbols are always considered here, unlike the sort taking a supplied
            // definition.
            viewTable.Rows.MatchCaseSort = false;
            viewTable.Rows.IgnoreSymbolsSort = false;

            // sort now
            viewTable.Rows.ApplySort(false);

            // is table?
            if (track == true)
                return new ActionCaptureSortChange(this, context, orderBefore, sortBefore);

            return null;
        }

        /// <summary>Gets whether can execute with the specified parameters.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>true if the action can be executed; false otherwise.</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (ActionHelper.CanEditAll(context) == false)
                return false;

            // Needs a cell selection to supply columns; empty or whole-row selections give no
            // columns to sort by.
            if ((context.Presenter.Selection.IsEmpty() == true) || (context.Presenter.Selection.IsRows() == true))
                return false;

            return true;
        }
    }
}
