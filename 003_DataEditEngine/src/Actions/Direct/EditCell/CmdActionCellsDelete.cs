/*
 * Removes the selected block of cells by shifting the cells beyond it in one direction over the
 * selection, and records every change in one capture for undo. Execute checks CanExecute first. It
 * then widens the selection's bounds from the selection out to the grid edge. Finally it passes
 * the selection's height or width as the shift amount to the view's matching range-shift call. The
 * direction comes from the parameter and defaults to Up.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System.Diagnostics.Tracing;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsDelete : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            // With no usable parameter the direction is Up.
            var param = objParams.GetParameter(MovementCell.Up);
            var editBounds = new CellRect(selection.Bounds);
            int amount = 0;

            // The capture begins before any change, so EndCapture, passed into the returned
            // ActionCaptureGridChange, holds every cell moved by the shift.
            view.Source.BeginCapture();

            switch (param)
            {
                // Up keeps the top row and stretches the range to the last row. For example, rows
                // 3 to 5 in a ten-row view become rows 3 to 9 with amount 3, so the cells below
                // move up by the selection's height.
                case MovementCell.Up:
                    amount = editBounds.Height;
                    editBounds = editBounds.UpdateBottom(view.Rows.Count - 1);
                    break;
                // Down stretches the range up to row 0, Left stretches it to the last column, and
                // Right stretches it to column 0. Each uses the selection's height or width as the
                // amount.
                case MovementCell.Down:
                    amount = editBounds.Height;
                    editBounds = editBounds.UpdateTop(0);
                    break;
                case MovementCell.Left:
                    amount = editBounds.Width;
                    editBounds = editBounds.UpdateRight(view.Columns.Count- 1);
                    break;
                case MovementCell.Right:
                    amount = editBounds.Width;
                    editBounds = editBounds.UpdateLeft(0);
                    break;
            }
            // A direction that matches no case leaves amount at 0 and makes no shift, yet the
            // capture is still ended and returned.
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
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }
            return false;
        }
    }
}
