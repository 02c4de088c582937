using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
	/// <summary>
	/// Class to remove duplicate content in selected cells, in a given direction
	/// </summary>
	public class CmdActionCellsRemoveDuplicate : CmdActionBase
	{
		#region Interface override
		/// <summary>
		/// Execute an action to remove duplicates in selected cells
		/// </summary>
		/// <param name="context">Action context</param>
		/// <param name="objParams">Parameter for the operation</param>
		/// <returns>Capture, null if execution not possible</returns>
		public override ActionCapture Execute(ActionContext context, object objParams)
		{
			// Execute repeats the check, so a direct call with an empty or single-cell selection
			// does nothing and returns null.
			if (CanExecute(context, objParams) == false)
				return null;

			WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewEdit = context.Presenter.DocumentView.DataView;
			WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellSelection cellSelect = context.Presenter.Selection;
			// A missing direction parameter is treated as Down.
			DataEdit.Engine.Actions.Constant.Activity.MovementCell movementCell = objParams.GetParameter(DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down);

			// Opens one undo capture for the whole range operation; EndCapture below closes it and
			// hands the changes to the returned capture.
			viewEdit.Source.BeginCapture();
			switch (movementCell)
			{
				case DataEdit.Engine.Actions.Constant.Activity.MovementCell.Down:
					// The direction decides which way the range is scanned when duplicates are
					// removed inside the selection bounds.
					viewEdit.RangeRemoveDuplicateDown(cellSelect.Bounds);
					break;

				case DataEdit.Engine.Actions.Constant.Activity.MovementCell.Up:
					viewEdit.RangeRemoveDuplicateUp(cellSelect.Bounds);
					break;

				case DataEdit.Engine.Actions.Constant.Activity.MovementCell.Right:
					viewEdit.RangeRemoveDuplicateRight(cellSelect.Bounds);
					break;

				case DataEdit.Engine.Actions.Constant.Activity.MovementCell.Left:
					viewEdit.RangeRemoveDuplicateLeft(cellSelect.Bounds);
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

			// A single cell cannot have duplicates within the selection, so at least two cells
			// must be selected.
			if ((context.Presenter.Selection.IsEmpty() == true) || (context.Presenter.Selection.IsSingle() == true))
				return false;

			return true;
		}
		#endregion
	}
}
