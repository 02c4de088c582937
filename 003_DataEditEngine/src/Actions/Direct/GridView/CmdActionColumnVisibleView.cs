/*
 * Shows or hides view columns according to a boolean parameter, where true makes them visible and
 * false hides them. The columns are ColumnIndexOverride when set, otherwise every column in the
 * selection mapped to its ViewColumns position. CanExecute offers showing only when the view's
 * Columns and ViewColumns counts differ, and hiding only when the selection has width.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using System;
using System.Linq;
using DataEdit.Engine.Actions.Constant.Execution;

namespace DataEdit.Engine.Actions.Direct.GridView
{
    public class CmdActionColumnVisibleView : CmdActionBase
    {
        /// <summary>
        /// These are ViewColumns indexes to change instead of the selection; Execute skips entries
        /// outside the ViewColumns range rather than failing.
        /// </summary>
        public int[] ColumnIndexOverride { get; set; }

        public CmdActionColumnVisibleView()
        {
            StructureChange = true;
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams, ColumnIndexOverride))
            {
                return null;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            bool visibleValue = objParams.GetParameter(false);

            int[] arrColumns = ColumnIndexOverride;

            if (arrColumns == null)
            {
                // Selected columns not found in ViewColumns give -1 and are dropped before use.
                arrColumns = (from col in context.Presenter.Selection.CreateIteratorSource(viewUpdate).Columns()
                              let ind = viewUpdate.ViewColumns.IndexOf(col)
                              where ind != -1
                              select ind).ToArray();
            }

            foreach (int viewIndex in arrColumns)
            {
                if (viewUpdate.ViewColumns.IsIndexInRange(viewIndex))
                {
                    viewUpdate.ViewColumns[viewIndex].Visible = visibleValue;
                }
            }

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams, int[] columnIndexes)
        {
            if (!ActionHelper.CanReadAll(context))
            {
                return false;
            }

            // Any non-empty override is accepted for both show and hide, with no range check here.
            if (columnIndexes != null && columnIndexes.Length > 0)
            {
                return true;
            }

            if (objParams.GetParameter(false))
            {
                View viewUpdate = context.Presenter.DocumentView.DataView;
                // With 5 ViewColumns against 3 Columns, showing is enabled; equal counts leave
                // nothing to show.
                return (viewUpdate.ViewColumns.Count != viewUpdate.Columns.Count);
            }
            else
            {
                // Hiding needs a selection at least one column wide.
                return context.Presenter.Selection.Bounds.Width > 0;
            }
        }
    }
}
