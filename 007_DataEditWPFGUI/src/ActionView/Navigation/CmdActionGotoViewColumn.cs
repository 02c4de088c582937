/*
 * Moves to the same column in another view of the document page, which is given as the action
 * parameter. The left column of the current selection is mapped by its ID to an index in the
 * target view. That single column is selected and brought into view there, and then the page's
 * active view switches to the target. Execute runs only when CanExecute passes, and it returns
 * null either way.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.WPFGUI.ActionView.Navigation
{
    public class CmdActionGotoViewColumn : CmdActionBase
    {
        public CmdActionGotoViewColumn()
        {
        }

        public bool Inclusive { get; set; }

        public override ActionCapture Execute(ActionContext context, Object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            var viewMainView = objParams.GetParameter<IDocumentView>(null);
            View viewView = context.Presenter.DocumentView.DataView;
            CellSelection viewSelection = context.Presenter.Selection;
            var pageViewMulti = context.Presenter as IDocumentView;

            if (viewMainView != null)
            {
                var pageIndex = pageViewMulti.DocumentPage.Views.IndexOf(viewMainView);

                var colValue = viewView.Columns[viewSelection.Bounds.LeftColumn].ID;
                // The column is matched by ID because the target view can place it at a different
                // index.
                var colIndex = viewMainView.DocumentView.DataView.Columns.FindIDIndex(colValue);

                viewMainView.SelectColumns(colIndex, 1);
                viewMainView.GotoColumn(colIndex);

                pageViewMulti.DocumentPage.ViewIndex = pageIndex;
            }

            return null;
        }

        #region Action Execution - Helper

        public static new bool CanExecute(ActionContext context, Object objParams)
        {
            if (!ActionHelper.CanReadAll(context))
                return false;

            var viewMainView = objParams.GetParameter<IDocumentView>(null);
            View viewView = context.Presenter.DocumentView.DataView;
            CellSelection viewSelection = context.Presenter.Selection;

            // Whole-column selections are allowed here, unlike in the cell action; only empty and
            // whole-row selections are refused.
            if (viewSelection.IsEmpty() || viewSelection.IsRows())
                return false;

            if (viewMainView != null)
            {
                var colValue = viewView.Columns[viewSelection.Bounds.LeftColumn].ID;
                var colIndex = viewMainView.DocumentView.DataView.Columns.FindIDIndex(colValue);

                // -1 means the target view does not hold this column.
                if (colIndex == -1)
                    return false;

                return true;
            }

            return false;
        }

        #endregion
    }
}
