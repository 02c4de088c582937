/*
 * Copies the selected block into the block of the same size next to it, then moves the selection
 * onto the copy and scrolls to its far edge. The direction parameter defaults to Down. All writes
 * sit between BeginCapture and EndCapture, so the returned ActionCaptureGridChange can undo them
 * as one step.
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
    public class CmdActionCellsDuplicateTo : CmdActionBase
    {
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);
            // Starts as the current bounds, so a direction that matches no case re-selects the
            // same cells.
            var end = selection.Bounds;

            view.Source.BeginCapture();
            switch (param)
            {
                case MovementCell.Up:
                    view.RangeDuplicateToAbove(selection.Bounds);
                    end = selection.Bounds.MoveVirtical(selection.Bounds.Height * -1);
                    context.Presenter.GotoRow(end.TopRow);
                    break;
                // The new block is offset by the selection's own height or width. For example,
                // rows 2 to 4 (height 3) duplicated down give rows 5 to 7, and the view scrolls to
                // row 7, the copy's far edge.
                case MovementCell.Down:
                    view.RangeDuplicateToBelow(selection.Bounds);
                    end = selection.Bounds.MoveVirtical(selection.Bounds.Height);
                    context.Presenter.GotoRow(end.BottomRow);
                    break;
                case MovementCell.Right:
                    view.RangeDuplicateToRight(selection.Bounds);
                    end = selection.Bounds.MoveHorizontal(selection.Bounds.Width);
                    context.Presenter.GotoColumn(end.RightColumn);
                    break;
                case MovementCell.Left:
                    view.RangeDuplicateToLeft(selection.Bounds);
                    end = selection.Bounds.MoveHorizontal(selection.Bounds.Width * -1);
                    context.Presenter.GotoColumn(end.LeftColumn);
                    break;
            }

            // Runs after the duplicate and the scroll in every direction, so the selection follows
            // the copy.
            context.Presenter.SelectCells(end);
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
