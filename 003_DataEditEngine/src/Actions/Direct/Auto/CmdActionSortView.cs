/*
 * Changes the data view's row sort by a clicked column, taking ColumnIndex from the parameter with
 * the stored value as default. For a table view it returns a capture holding the sort and row
 * order from before the change; other views are sorted without one.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.Auto
{
    public class CmdActionSortView : CmdActionBase
    {
        #region - - - - - - Constructors - - - - - -

        public CmdActionSortView()
        {
        }

        #endregion

        #region - - - - - - Properties - - - - - -

        public int ColumnIndex { get; set; }

        public bool AddColumn { get; set; }

        #endregion

        #region - - - - - - Command Actions - - - - - -

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View viewSource = context.Presenter.DocumentView.DataView;
            // Only a ViewTable records the previous order; other views are re-sorted and the
            // method returns null.
            bool toCapture = (viewSource is ViewTable);

            ColumnIndex = objParams.GetParameter(ColumnIndex);
            // An out-of-range column index changes nothing and returns null.
            if (viewSource.Columns.IsIndexInRange(ColumnIndex) == true)
            {
                Column colClicked;
                IDIndexStatic64<Row> storeOld = null;
                WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation.RowSort sortFrom = null;

                if (toCapture)
                {
                    // The old sort and row order are copied before the sort changes, so the
                    // capture holds them as they were.
                    sortFrom = viewSource.Rows.Sort.Clone();
                    storeOld = viewSource.Rows.GetRowOrder();
                }

                colClicked = viewSource.Columns[ColumnIndex];

                // AddColumn chooses between the += and %= operators of RowSort for the clicked
                // column.
                if (AddColumn)
                {
                    viewSource.Rows.Sort += colClicked;
                }
                else
                {
                    viewSource.Rows.Sort %= colClicked;
                }

                // Each sort uses the document region, with MatchCaseSort and IgnoreSymbolsSort
                // reset to false, before ApplySort(false) reorders the rows.
                viewSource.Rows.SortRegion = context.Document.DocumentRegion;
                viewSource.Rows.MatchCaseSort = false;
                viewSource.Rows.IgnoreSymbolsSort = false;
                viewSource.Rows.ApplySort(false);

                if (toCapture)
                {
                    return new ActionCaptureSortChange(this, context, storeOld, sortFrom);
                }
            }

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (context?.Document == null)
            {
                return false;
            }

            if (context?.Presenter?.DocumentView == null)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
