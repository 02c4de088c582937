/*
 * Moves to the same row in another view of the document page, which is given as the action
 * parameter. The top row of the current selection is mapped by its ID to an index in the target
 * view. That one row is selected and brought into view there, and then the page makes the target
 * its active view. Execute does nothing and returns null unless CanExecute passes.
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
    public class CmdActionGotoViewRow : CmdActionBase
    {
        public CmdActionGotoViewRow()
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
                var rowValue = viewView.Rows[viewSelection.Bounds.TopRow].ID;
                // Matching by ID finds the same row even when the target view lists it at a
                // different position, so this index can differ from the one in the current view.
                var rowIndex = viewMainView.DocumentView.DataView.Rows.FindIDIndex(rowValue);

                viewMainView.SelectRows(rowIndex, 1);
                viewMainView.GotoRow(rowIndex);

                // The page's active view changes only after the target holds the new row
                // selection.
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

            // Whole-row selections pass; only empty and whole-column selections are refused.
            if (viewSelection.IsEmpty() || viewSelection.IsColumns())
                return false;

            if (viewMainView != null)
            {
                var rowValue = viewView.Rows[viewSelection.Bounds.TopRow].ID;
                var rowIndex = viewMainView.DocumentView.DataView.Rows.FindIDIndex(rowValue);

                // -1 means the row is absent from the target view.
                if (rowIndex == -1)
                    return false;

                return true;
            }

            return false;
        }

        #endregion
    }
}
