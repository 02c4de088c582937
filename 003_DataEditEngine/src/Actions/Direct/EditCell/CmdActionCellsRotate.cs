using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
	/// <summary>
	/// Class to move the content of selected cells, through the table
	/// </summary>
	public class CmdActionCellsRotate : CmdActionBase
	{
		#region Constructors
		/// <summary>
		/// Setting the activation area to None keeps the base class from moving focus to another
		/// area when this action runs.
		/// </summary>
		public CmdActionCellsRotate()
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
			if (CanExecute(context, objParams) == false)
				return null;

			WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewEdit = context.Presenter.DocumentView.DataView;
			WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellSelection cellSelect = context.Presenter.Selection;
			MovementCell movementCell = objParams.GetParameter(MovementCell.Down);

			// All cell changes made by the shift are recorded together as one undo step.
			viewEdit.Source.BeginCapture();
			switch (movementCell)
			{
				case MovementCell.Down:
					// Passing true for the second argument is the only difference from
					// CmdActionCellsShift, which passes false. The content moves by one cell
					// inside the selection bounds and the selection itself is left unchanged.
					viewEdit.RangeShiftDown(cellSelect.Bounds, true, 1);
					break;

				case MovementCell.Up:
					viewEdit.RangeShiftUp(cellSelect.Bounds, true, 1);
					break;

				case MovementCell.Right:
					viewEdit.RangeShiftRight(cellSelect.Bounds, true, 1);
					break;

				case MovementCell.Left:
					viewEdit.RangeShiftLeft(cellSelect.Bounds, true, 1);
					break;
			}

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

			// Rotating one cell has no effect, so a single-cell or empty selection is refused.
			if ((context.Presenter.Selection.IsEmpty() == true) || (context.Presenter.Selection.IsSingle() == true))
				return false;

			return true;
		}
		#endregion
	}
}
