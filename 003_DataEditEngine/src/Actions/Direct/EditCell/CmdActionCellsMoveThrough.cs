/*
 * Moves the contents of the selected block one cell up, down, left or right, then moves the
 * selection and the presenter's current row or column to follow it. CanExecute rejects a move that
 * would push the block past a table edge. Execute calls CanExecute first, then makes the move
 * between BeginCapture and EndCapture, so the grid change is returned as one capture.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
	/// <summary>
	/// Class to move the content of selected cells, through the table, and the selection
	/// </summary>
	public class CmdActionCellsMoveThrough : CmdActionBase
	{
		#region Constructors
		public CmdActionCellsMoveThrough()
		{
			ActivateArea = ActivationArea.None;
		}
		#endregion

		#region Interface override
		/// <summary>
		/// Execute an action to move selected cells
		/// </summary>
		/// <param name="context">Action context</param>
		/// <param name="objParams">Parameter for the operation</param>
		/// <returns>Capture, null if execution not possible</returns>
		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			// Execute repeats the same checks, so a call that skips CanExecute is still refused at
			// a table edge.
			if (CanExecute(context, objParams) == false)
				return null;

			WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewEdit = context.Presenter.DocumentView.DataView;
			CellSelection cellSelect = context.Presenter.Selection;
			// When no direction is supplied, MovementCell.Down is passed as the default, both here
			// and in CanExecute.
			MovementCell movementCell = objParams.GetParameter(MovementCell.Down);
			// Holds the current bounds. If the range move reports failure, the same bounds are
			// selected again and the selection stays put.
			CellRect rectBefore = cellSelect.Bounds;

			viewEdit.Source.BeginCapture();
			switch (movementCell)
			{
				case MovementCell.Up:
					if (viewEdit.RangeMoveUp(cellSelect.Bounds, true, 1) == true)
					{
						// Shift the bounds by the same single step the content moved, and bring
						// the presenter to the block's leading edge. Moving up goes to the new top
						// row, moving down to the new bottom row.
						rectBefore = cellSelect.Bounds.MoveVirtical(-1);
						context.Presenter.GotoRow(rectBefore.TopRow);
					}

					break;

				case MovementCell.Down:
					if (viewEdit.RangeMoveDown(cellSelect.Bounds, true, 1) == true)
					{
						rectBefore = cellSelect.Bounds.MoveVirtical(1);
						context.Presenter.GotoRow(rectBefore.BottomRow);
					}

					break;

				case MovementCell.Right:
					if (viewEdit.RangeMoveRight(cellSelect.Bounds, true, 1) == true)
					{
						rectBefore = cellSelect.Bounds.MoveHorizontal(1);
						context.Presenter.GotoColumn(rectBefore.RightColumn);
					}

					break;

				case MovementCell.Left:
					if (viewEdit.RangeMoveLeft(cellSelect.Bounds, true, 1))
					{
						rectBefore = cellSelect.Bounds.MoveHorizontal(-1);
						context.Presenter.GotoColumn(rectBefore.LeftColumn);
					}

					break;
			}

			// Change the selection
			context.Presenter.SelectCells(rectBefore);

			return new ActionCaptureGridChange(this, context, cellSelect, viewEdit.Source.EndCapture());
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Determine if the action can be executed
		/// </summary>
		/// <param name="context">Action context</param>
		/// <returns>True if the method can be executed</returns>
		public static bool CanExecute(ActionContext context, object objParams)
		{
			if (ActionHelper.CanEditAll(context) == false)
				return false;

			WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewEdit = context.Presenter.DocumentView.DataView;
			CellSelection cellSelect = context.Presenter.Selection;
			MovementCell movementCell = objParams.GetParameter(MovementCell.Down);

			if (context.Presenter.Selection.IsEmpty() == true)
				return false;

			// Each direction is allowed only while the block is not touching that edge. For
			// example, TopRow 0 cannot move up, and BottomRow equal to Rows.Count - 1 cannot move
			// down.
			switch (movementCell)
			{
				case MovementCell.Up:
					return cellSelect.Bounds.TopRow > 0;

				case MovementCell.Down:
					return cellSelect.Bounds.BottomRow < viewEdit.Rows.Count - 1;

				case MovementCell.Right:
					return cellSelect.Bounds.RightColumn < viewEdit.Columns.Count - 1;

				case MovementCell.Left:
					return cellSelect.Bounds.LeftColumn > 0;
			}
			// Any direction outside the four handled ones is refused.
			return false;
		}
		#endregion
	}
}
