using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Collections;
using IDCollection = WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>This class represents an action to apply a sort settings as a sort definition.</summary>
    public class CmdActionRowSortDirect : CmdActionBase
    {
        /// <summary>Initializes a new instance of the CmdActionRowSortDirect class.</summary>
        public CmdActionRowSortDirect()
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

            // create new
            View viewRef = context.Presenter.DocumentView.DataView;
            bool track = viewRef is ViewTable;
            // CanExecute has already confirmed this parameter is not null.
            RowSortEditable insertSort = objParams.GetParameter<RowSortEditable>(null);

            // is table? capture before values
            IDCollection.IDIndexStatic64<Row> orderBefore = null;
            RowSort sortBefore = null;
            if (track == true)
            {
                sortBefore = viewRef.Rows.Sort.Clone();
                // Row order and sort are saved before anything changes; the undo entry needs both.
                orderBefore = viewRef.Rows.GetRowOrder();
            }

            // changed updated?
            if (insertSort.Count > 0)
            {
                // store sort order
                viewRef.Rows.Sort = new RowSort(insertSort);
            }
            else
            {
                // clear sort
                viewRef.Rows.Sort = RowSort.Empty;
            }

            // store variables
            viewRef.Rows.SortRegion = insertSort.SortRegion;
            // Region, case and symbol settings come from the definition even when it is empty.
            viewRef.Rows.MatchCaseSort = insertSort.MatchCase;
            viewRef.Rows.IgnoreSymbolsSort = insertSort.IgnoreSymbols;

            // sort now
            viewRef.Rows.ApplySort(true);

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

            // valid param
            View viewRef = context.Presenter.DocumentView.DataView;
            RowSortEditable insertSort = objParams.GetParameter<RowSortEditable>(null);
            if (insertSort == null)
                return false;

            return viewRef.Rows.Count > 0;
        }
    }
}
