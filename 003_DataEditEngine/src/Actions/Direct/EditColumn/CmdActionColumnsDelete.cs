using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.Engine.Actions.Direct.EditColumn;
/// <summary>
/// Deletes every column covered by the selection as one undoable change.
/// </summary>
public class CmdActionColumnsDelete : CmdActionBase
{
    public CmdActionColumnsDelete()
    {
        StructureChange = true;
    }

    #region ICommandAction Interface

    /// <summary>
    /// Action that executes as part of an active command
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <param name="objParams">Additional parameters that can control the execution. Null uses defaults</param>
    /// <returns>The action capture that provides undo/redo</returns>
    public override ActionCapture? Execute(ActionContext context, object? objParams)
    {
        if (!CanExecute(context, objParams))
        {
            return null;
        }

        View view = context.Presenter.DocumentView.DataView;
        CellSelection selection = context.Presenter.Selection;
        CellIteratorSource source = new(view, selection.Bounds);

        // Bounds are read before deletion because the selection no longer matches once the columns
        // are gone.
        int startColumn = selection.Bounds.LeftColumn;
        int width = selection.Bounds.Width;

        view.Source.BeginCapture();

        view.ColumnsDelete(source);

        // Reselects the same index range, which now holds the columns that followed the deleted
        // block.
        context.Presenter.SelectColumns(startColumn, width);

        return new ActionCaptureGridChange(this, context, selection, view.Source.EndCapture());
    }

    /// <summary>
    /// Check to see if action can execute
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <returns>True if the action can execute</returns>
    public static bool CanExecute(ActionContext context, object? objParams)
    {
        // Data must be writable and file not locked.
        // If any of them are changed, they affect the result as these are part of CanExecute()
        if (!ActionHelper.CanEditAll(context))
        {
            return false;
        }

        // Exit if selection empty or only rows selected
        if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsRows())
        {
            return false;
        }

        return true;
    }
}
#endregion
