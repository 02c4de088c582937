using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
  /// <summary>Direct action that deletes rows by index or from the active selection.</summary>
  public class CmdActionRowsDelete : CmdActionBase
  {
    /// <summary>Initializes a new instance of the CmdActionRowsDelete type.</summary>
    public CmdActionRowsDelete()
    {
      // Null means rows are deleted from the current selection rather than at a single index.
      Position = null;
    }

    /// <summary>Gets or sets the position.</summary>
    public int? Position { get; set; }

    /// <summary>Gets the action capture.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>Action capture value.</returns>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (CanExecute(context, objParams, Position) == false)
        return null;
      var viewActive = context.Presenter.DocumentView.DataView;
      int iDelete;
      var selectionCurrent = context.Presenter.Selection;
      // The delete and its later EndCapture form one undo step.
      viewActive.Source.BeginCapture();
      if (Position.HasValue)
      {
        iDelete = Position.Value;
        viewActive.RowDelete(iDelete);
      }
      else
      {
        var iDeleteSelection = new CellIteratorSource(viewActive, selectionCurrent.Bounds);
        // The selection top is recorded before deleting because the bounds refer to rows that are
        // about to be removed.
        iDelete = selectionCurrent.Bounds.TopRow;
        viewActive.RowsDelete(iDeleteSelection);
      }
      // Selects the row that moved into the deleted position.
      context.Presenter.SelectRows(iDelete, 1);
      return new ActionCaptureGridChange(this, context, selectionCurrent, viewActive.Source.EndCapture());
    }
    /// <summary>Determines whether the action can execute.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <param name="position">Position.</param>
    /// <returns>True when the action can execute; otherwise, false.</returns>
    private static bool CanExecute(ActionContext context, object objParams, int? position)
    {
      if (ActionHelper.CanEditAll(context) == false)
        return false;
      // An explicit position only has to be in range; the selection is ignored then.
      if (position.HasValue)
        return context.Presenter.DocumentView.DataView.Rows.IsIndexInRange(position.Value);
      // Whole-row selections are accepted before the empty and column checks.
      if (context.Presenter.Selection.IsRows())
        return true;
      if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns())
        return false;
      return true;
    }

    /// <summary>Determines whether the action can execute.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>True when the action can execute; otherwise, false.</returns>
    public static bool CanExecute(ActionContext context, object objParams)
    {
      // The public check always tests the selection path, never a position.
      return CanExecute(context, objParams, null);
    }
  }
}
