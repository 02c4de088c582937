/*
 * Reorders the data view's columns in the direction given by the parameter, ascending when none is
 * supplied, by calling Sort on ViewColumns. What the columns are compared on is decided inside
 * Sort. CanExecute requires read access and at least two columns, since one or none leaves nothing
 * to reorder.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnSortView : CmdActionBase
    {
        public CmdActionColumnSortView()
        {
            StructureChange = true;
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            SortDirection sortDir = objParams.GetParameter(SortDirection.Ascending);

            // Sort works on ViewColumns, so only the view's column order changes here.
            viewUpdate.ViewColumns.Sort(sortDir);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll(context))
            {
                return false;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            if (viewUpdate.Columns.Count > 1)
            {
                return true;
            }
            return false;
        }
    }
}
