/*
 * Opens a block of cells the size of the selection by pushing existing cells away from it in one
 * direction, which defaults to Down. A vertical insert first adds that many new rows at the grid
 * edge; a horizontal insert adds no columns. A second switch applies the range shift with the
 * computed bounds and amount. Everything runs inside one capture, returned as an
 * ActionCaptureGridChange.
 */
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Diagnostics.Tracing;
using System.Linq;
using DataEdit.Engine.Actions.Constant.Activity;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsInsert : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);
            var editBounds = new CellRect(selection.Bounds);
            int amount = 0;

            view.Source.BeginCapture();

            switch (param)
            {
                // Down appends amount rows after the last row, then stretches the range to the new
                // last row. For example, with rows 2 to 4 selected in a ten-row view, 3 rows are
                // added to make 13, and the range becomes rows 2 to 12, shifted down by 3.
                case MovementCell.Down:
                    amount = editBounds.Height;
                    view.Rows.InsertNew(view.Rows.Count, amount);
                    editBounds = editBounds.UpdateBottom(view.Rows.Count - 1);
                    break;
                // Up adds rows at index 0, which pushes every existing row down by amount. The
                // bounds are therefore moved down by the same amount to stay on the selected
                // cells, before their top is set to row 0. With rows 2 to 4 selected this gives
                // rows 5 to 7, then rows 0 to 7, shifted up by 3.
                case MovementCell.Up:
                    amount = editBounds.Height;
                    view.Rows.InsertNew(0, amount);
                    editBounds = editBounds.MoveVirtical(amount);
                    editBounds = editBounds.UpdateTop(0);
                    break;
                // Right and Left only stretch the range to the last or the first column; no column
                // is added before the shift.
                case MovementCell.Right:
                    amount = editBounds.Width;
                    editBounds = editBounds.UpdateRight(view.Columns.Count - 1);
                    break;
                case MovementCell.Left:
                    amount = editBounds.Width;
                    editBounds = editBounds.UpdateLeft(0);
                    break;
            }
            // A direction that matches no case adds no rows and makes no shift.
            switch (param)
            {
                case MovementCell.Down:
                    view.RangeShiftDown(editBounds, false, amount);
                    break;
                case MovementCell.Up:
                    view.RangeShiftUp(editBounds, false, amount);
                    break;
                case MovementCell.Right:
                    view.RangeShiftRight(editBounds, false, amount);
                    break;
                case MovementCell.Left:
                    view.RangeShiftLeft(editBounds, false, amount);
                    break;
            }

            return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
        }

        /// <summary>
        /// Requires full edit permission and a non-empty selection.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            if (!context.Presenter.Selection.IsEmpty()) { return true; }
            return false;
        }
    }
}
