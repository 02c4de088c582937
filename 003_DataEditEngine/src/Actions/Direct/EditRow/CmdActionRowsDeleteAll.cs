using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
  /// <summary>Direct action that deletes the entire active table.</summary>
  public class CmdActionRowsDeleteAll : CmdActionBase
  {
    /// <summary>Initializes a new instance of the CmdActionRowsDeleteAll type.</summary>
    public CmdActionRowsDeleteAll()
    {
      // Removing every row changes the table structure.
      StructureChange = true;
    }

    /// <summary>Executes the action.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>Action capture value.</returns>
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (CanExecute(context, objParams) == false)
        return null;
      var viewActive = context.Presenter.DocumentView.DataView;
      var selectionCurrent = context.Presenter.Selection;
      // This iterator covers the whole view, so every row is removed.
      var iDeleteAll = new CellIteratorSource(viewActive);
      viewActive.Source.BeginCapture();
      viewActive.RowsDelete(iDeleteAll);
      return new ActionCaptureGridChange(this, context, selectionCurrent, viewActive.Source.EndCapture());
    }

    /// <summary>Determines whether the action can execute.</summary>
    /// <param name="context">Action context.</param>
    /// <param name="objParams">Action parameters.</param>
    /// <returns>True when the action can execute; otherwise, false.</returns>
    public static bool CanExecute(ActionContext context, object objParams)
    {
      if (ActionHelper.CanEditAll(context) == false)
        return false;

      // An empty view has nothing to delete.
      return context.Presenter.DocumentView.DataView.Rows.Count <= 0 ? false : true;
    }

  }
}
