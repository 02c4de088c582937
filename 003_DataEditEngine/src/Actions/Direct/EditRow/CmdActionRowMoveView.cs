/*
 * Moves the selected block of rows within the active view, either by one row or to either end,
 * then reselects the moved rows and scrolls to their leading edge. CanExecute guards Execute, so
 * Execute never tries to move a block that already sits at the boundary in the requested
 * direction. A capture is returned only when the active view is a table.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
  /// <summary>Direct action that moves the current rows to the top or bottom of the active table or table view.</summary>
  public class CmdActionRowMoveView : CmdActionBase
  {
    /// <summary>Initializes a new instance of the CmdActionRowMoveView type.</summary>
    public CmdActionRowMoveView()
    {
      StructureChange = true;
      ActivateArea = ActivationArea.None;
    }

    /// <summary>Gets the action capture.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>Action capture value.</returns>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (CanExecute(context, objParams) == false)
        return null;
      View viewActive = context.Presenter.DocumentView.DataView;
      CellSelection sel = context.Presenter.Selection;
      // A missing direction parameter defaults to Bottom, the same default CanExecute uses, so
      // both agree on which boundary test applies.
      MovementVertical moveDirection = objParams.GetParameter<MovementVertical>(MovementVertical.Bottom);
      int moveRows = 0;
      BlockRef blockFrom;
      BlockRef blockCurrent = new BlockRef(sel.Bounds.TopRow, sel.Bounds.Height);
      switch (moveDirection)
      {
        case MovementVertical.Top:
          // Negating the top row moves the block to index 0; for example, a selection starting at
          // row 4 gives an offset of -4.
          moveRows = sel.Bounds.TopRow * -1;
          break;
        case MovementVertical.Up:
          moveRows = -1;
          break;
        case MovementVertical.Down:
          moveRows = 1;
          break;
        case MovementVertical.Bottom:
          moveRows = viewActive.Rows.Count - sel.Bounds.BottomRow;
          break;
      }
      // The block that MoveBlock returns gives the rows' new position; when it is null, nothing is
      // reselected and no capture is returned.
      blockFrom = viewActive.Rows.MoveBlock(blockCurrent, moveRows);
      if (blockFrom != null)
      {
        context.Presenter.SelectRows(blockFrom.Index, blockFrom.Count);
        // Moving up focuses the first moved row and moving down focuses the last, so the edge that
        // led the move stays in view.
        if (moveRows < 0)
          context.Presenter.GotoRow(blockFrom.Index);
        else
          context.Presenter.GotoRow(blockFrom.Index + blockFrom.Count - 1);
        if (viewActive is ViewTable)
        {
          // The offset is recomputed from the returned index, so the capture records the
          // displacement actually applied rather than the requested one.
          moveRows = blockFrom.Index - blockCurrent.Index;
          return new ActionCaptureRowMove(this, context, moveRows, blockFrom);
        }
      }
      return null;
    }

    /// <summary>Determines whether the action can execute.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>True when the action can execute; otherwise, false.</returns>
    public static bool CanExecute(ActionContext context, object objParams)
    {
      if (ActionHelper.CanEditAll(context) == false)
        return false;
      MovementVertical moveDirection = objParams.GetParameter<MovementVertical>(MovementVertical.Bottom);
      if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns())
        return false;
      // Top and Up are refused when the selection already starts at row 0, and Down and Bottom
      // when it already ends on the last row; any other direction value returns false.
      switch (moveDirection)
      {
        case MovementVertical.Top:
        case MovementVertical.Up:
          return (context.Presenter.Selection.Bounds.TopRow <= 0) ? false : true;
        case MovementVertical.Down:
        case MovementVertical.Bottom:
          return (context.Presenter.Selection.Bounds.BottomRow >= context.Presenter.DocumentView.DataView.Rows.Count - 1) ? false : true;
      }
      return false;
    }
  }
}
