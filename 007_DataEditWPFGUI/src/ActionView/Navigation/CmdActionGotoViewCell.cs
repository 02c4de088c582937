/*
 * Moves the cell cursor into another view of the same document page, which is passed as the action
 * parameter. The top-left cell of the current selection becomes a row ID and a column ID, which
 * are looked up in the target view's rows and columns. The found cell is selected and scrolled to
 * there, and then the page makes the target its active view. CanExecute holds the preconditions,
 * and Execute checks it first, so a call that fails them does nothing and returns null.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.WPFGUI.ActionView.Navigation
{
    public class CmdActionGotoViewCell : CmdActionBase
    {
        public CmdActionGotoViewCell()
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
                // IDs, not positions, carry the cell across views, because the target view can
                // hold the same row at another index; a row at position 3 here might be index 7
                // there.
                var rowValue = viewView.Rows[viewSelection.Bounds.TopRow].ID;
                var rowIndex = viewMainView.DocumentView.DataView.Rows.FindIDIndex(rowValue);

                var colValue = viewView.Columns[viewSelection.Bounds.LeftColumn].ID;
                var colIndex = viewMainView.DocumentView.DataView.Columns.FindIDIndex(colValue);

                var cell = new Cell(colIndex, rowIndex);
                viewMainView.SelectCells(new CellRect(cell));
                viewMainView.GotoCell(cell);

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

            // Only a cell-range selection qualifies; empty selections and whole-row or
            // whole-column selections are rejected.
            if (viewSelection.IsEmpty() || viewSelection.IsColumns() || viewSelection.IsRows())
                return false;

            if (viewMainView != null)
            {
                var rowValue = viewView.Rows[viewSelection.Bounds.TopRow].ID;
                var rowIndex = viewMainView.DocumentView.DataView.Rows.FindIDIndex(rowValue);

                var colValue = viewView.Columns[viewSelection.Bounds.LeftColumn].ID;
                var colIndex = viewMainView.DocumentView.DataView.Columns.FindIDIndex(colValue);

                // A -1 index means the row or column is not present in the target view, so there
                // is no cell to go to.
                if (rowIndex == -1 || colIndex == -1)
                    return false;

                return true;
            }

            // Without a target view there is nothing to navigate to.
            return false;
        }

        #endregion
    }
}
