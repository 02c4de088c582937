using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.Engine.Actions.Direct.EditColumn;
/// <summary>
/// Opens the column editor for renaming; the rename itself is not recorded here, so Execute returns
/// no capture.
/// </summary>
public class CmdActionColumnRename : CmdActionBase
{
    public CmdActionColumnRename()
    {
        ActivateArea = ActivationArea.None;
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
        // Returns null because no table change has happened yet.
        context.Presenter.ShowColumnEditor();

        return null;
    }


    /// <summary>
    /// Check to see if action can execute
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <param name="objParams">Additional parameters that can control the execution. Null uses defaults</param>
    /// <returns>True if the action can execute</returns>
    public static bool CanExecute(ActionContext context, object? objParams)
    {
        // Data must be writable and file not locked.
        // If any of them are changed, they affect the result as these are part of CanExecute()
        if (!ActionHelper.CanEditAll(context))
        {
            return false;
        }

        // Exactly one column must be selected, since the editor works on a single column.
        if (context.Presenter.Selection.Bounds.Width != 1)
        {
            return false;
        }

        return true;
    }
}
#endregion
