using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.EditColumn;
/// <summary>
/// Removes every column whose cells are all empty or whitespace; scanning runs in the background
/// and deletion runs afterwards in Execute.
/// </summary>
public class CmdActionColumnsDeleteEmpty : CmdActionAsyncBase
{
    /// <summary>
    /// Columns found to hold at least one non-blank cell; null means no scan result, either not run
    /// or cancelled.
    /// </summary>
    private HashSet<Column>? _setColumnsWithData;

    public CmdActionColumnsDeleteEmpty()
    {
        StructureChange = true;
    }

    /// <summary>
    /// Executes any asynchronous background parts of the action
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <param name="monitor">Action progress monitor</param>
    public override void ExecuteAsync(ActionContext context, object? objParams, IMonitor monitor)
    {
        if (!ActionHelper.CheckContextViewAsync(context))
        {
            return;
        }

        View view = context.Presenter.DocumentView.DataView;
        int currentRow = 0;

        _setColumnsWithData = new();

        monitor.Initialise("Delete Empty Columns", view.Source.Rows.Count);
        monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");

        // Stops early if the user cancels, leaving the set incomplete.
        while (currentRow < view.Source.Rows.Count && monitor.Running)
        {
            var row = view.Source.Rows[currentRow];

            foreach (var column in view.Columns)
            {
                string text = row[column];

                if (!string.IsNullOrWhiteSpace(text))
                {
                    _setColumnsWithData.Add(column);
                }
            }
            currentRow++;
            monitor.UpdateProgress(currentRow + 1);
        }

        // A cancelled scan is discarded so Execute never deletes columns that were simply not
        // reached.
        if (!monitor.Running)
        {
            _setColumnsWithData = null;
        }
    }

    /// <summary>
    /// Action that executes as part of an active command
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <param name="objParams">Additional parameters that can control the execution. Null uses defaults</param>
    /// <returns>The action capture that provides undo/redo</returns>
    public override ActionCapture? Execute(ActionContext context, object? objParams)
    {
        View view = context.Presenter.DocumentView.DataView;
        var selection = context.Presenter.Selection;

        // Nothing to do when the scan was cancelled or every column holds data.
        if (_setColumnsWithData == null || _setColumnsWithData.Count == view.Columns.Count)
        {
            ResultMessage = "No columns removed";
            return null;
        }

        view.Source.BeginCapture();

        // Works on the view columns only, so columns hidden from the view, which were never
        // scanned, are kept.
        var deleteColumns = view.Columns.Where(col => !_setColumnsWithData.Contains(col)).ToList();

        view.Source.ColumnsDelete(deleteColumns);

        ResultMessage = $"{deleteColumns?.Count} columns removed";
        ResultLevel = MessageLevel.Success;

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

        View view = context.Presenter.DocumentView.DataView;

        if (view.Columns.Count <= 0 || view.Rows.Count <= 0)
        {
            return false;
        }
        return true;
    }
}
