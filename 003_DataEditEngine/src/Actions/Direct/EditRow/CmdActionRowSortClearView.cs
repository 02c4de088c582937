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
    /// <summary>This class represents an action to clear the sort rows columns associated with the current view.</summary>
    public class CmdActionRowSortClearView : CmdActionBase
    {
        /// <summary>Initializes a new instance of the CmdActionRowSortClearView class.</summary>
        public CmdActionRowSortClearView()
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

            // remove sort lines
            View viewRef = context.Presenter.DocumentView.DataView;
            // Only table views have their row order and previous sort recorded for undo.
            bool track = viewRef is ViewTable;

            // is table? capture before values
            IDCollection.IDIndexStatic64<Row> orderBefore = null;
            RowSort sortBefore = null;
            if (track == true)
            {
                sortBefore = viewRef.Rows.Sort.Clone();
                // The previous order and sort are saved before clearing so undo can restore both.
                orderBefore = viewRef.Rows.GetRowOrder();
            }

            // clear sort order
            viewRef.Rows.Sort = RowSort.Empty;

            // is table?
            if (track == true)
                return new ActionCaptureSortChange(this, context, orderBefore, sortBefore);

            // Non-table views are changed without an undo entry.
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

            // any sort lines?
            return context.Presenter.DocumentView.DataView.Rows.Sort.IsEmpty() == false;
        }
    }
}
