/*
 * Moves the selected block one cell in a given direction, defaulting to Down, and keeps the
 * selection and scroll position on the moved cells. CanExecute rejects moves that would cross the
 * grid edge. Execute then calls the view's one-step range move. Only when that call reports
 * success does it offset the bounds and scroll to the leading row or column. The whole move sits
 * in one capture, returned as an ActionCaptureGridChange for undo.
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
    public class CmdActionCellsMoveOver : CmdActionBase
    {
        public CmdActionCellsMoveOver() :
            base()
        {
            // Overrides the base class's activation area with None.
            ActivateArea = Constant.Execution.ActivationArea.None;
        }

        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (!CanExecute(context, objParams)) { return null; }

            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);
            // Keeps the original bounds when the move fails or the direction matches no case, so
            // SelectCells below re-selects the same cells.
            var end = selection.Bounds;

            view.Source.BeginCapture();

            switch (param)
            {
                case MovementCell.Up:
                    // The boolean result decides whether the selection follows the move; for Up,
                    // the new top row is scrolled into view.
                    if(view.RangeMoveUp(selection.Bounds, false, 1))
                    {
                        end = selection.Bounds.MoveVirtical(-1);
                        context.Presenter.GotoRow(end.TopRow);
                    }
                    break;
                // Down scrolls to the new bottom row. For example, rows 3 to 5 become rows 4 to 6,
                // and row 6 is brought into view.
                case MovementCell.Down:
                    if (view.RangeMoveDown(selection.Bounds, false, 1))
                    {
                        end = selection.Bounds.MoveVirtical(1);
                        context.Presenter.GotoRow(end.BottomRow);
                    }
                    break;
                case MovementCell.Right:
                    if (view.RangeMoveRight(selection.Bounds, false, 1))
                    {
                        end = selection.Bounds.MoveHorizontal(1);
                        context.Presenter.GotoColumn(end.RightColumn);
                    }
                    break;
                case MovementCell.Left:
                    if (view.RangeMoveLeft(selection.Bounds, false, 1))
                    {
                        end = selection.Bounds.MoveHorizontal(-1);
                        context.Presenter.GotoColumn(end.LeftColumn);
                    }
                    break;
            }
            // Runs in every case, so the selection ends on the moved block or stays where it was.
            context.Presenter.SelectCells(end);

            return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
        }

        /// <summary>
        /// Checks the grid edge for each direction. In a ten-row view, a block whose bottom row is
        /// 9 cannot move down, and a block touching column 0 cannot move left. A direction that
        /// matches no case returns false, so Execute does nothing.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            var view = context.Presenter.DocumentView.DataView;
            var selection = context.Presenter.Selection;
            var param = objParams.GetParameter(MovementCell.Down);
            if(context.Presenter.Selection.IsEmpty()) { return false; }

            switch (param)
            {
                case MovementCell.Up:
                    return selection.Bounds.TopRow > 0;
                case MovementCell.Down:
                    return selection.Bounds.BottomRow < view.Rows.Count - 1;
                case MovementCell.Right:
                    return selection.Bounds.RightColumn < view.Columns.Count - 1;
                case MovementCell.Left:
                    return selection.Bounds.LeftColumn > 0;
            }
            return false;
        }
    }
}
