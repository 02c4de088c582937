using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Detect;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using DataEdit.Engine.Actions.Constant.Execution;

namespace DataEdit.Engine.Actions.Direct.EditColumn;

/// <summary>
/// Guesses a data type for each column from a sample of rows and applies the guesses in Execute;
/// type changes are not recorded for undo.
/// </summary>
public class CmdActionColumnsDetectType : CmdActionAsyncBase
{
    private Dictionary<Column, TextType>? _columnTypes = null;
    /// <summary>
    /// Upper bound on the number of cells sampled, spread across all columns.
    /// </summary>
    private const int MAX_CELL_COUNT = 100_000;

    public CmdActionColumnsDetectType()
    {
    }

    public CultureInfo? Region { get; set; }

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
        // Region sets the culture used to read numbers and dates; null is passed straight to the
        // detector.
        TextTypeDetector detector = new(Region);
        int currentRow = 0;

        _columnTypes = new();

        monitor.Initialise("Auto Detect Column Types", view.Rows.Count);
        monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");

        // Calculate how many rows to step based on column count
        //
        int maxRows = MAX_CELL_COUNT / view.Columns.Count;
        // At least 100 rows are sampled even for very wide tables, so the cell limit can be
        // exceeded.
        maxRows = Math.Max(maxRows, 100);
        // Every stepSize-th row is read, e.g. 50,000 rows with a budget of 5,000 gives every 10th
        // row.
        int stepSize = view.Rows.Count / maxRows;

        // Ensure we sample at least 1 row
        //
        stepSize = Math.Max(stepSize, 1);

        while (currentRow < view.Rows.Count && monitor.Running)
        {
            detector.AddRow(view, currentRow);

            currentRow += stepSize;
            monitor.UpdateProgress(currentRow + 1);
        }

        // Only columns where the detector reached a result get an entry; others keep their current
        // type.
        foreach (var column in view.Columns)
        {
            if (detector.HasResult(column))
            {
                _columnTypes.Add(column, detector.FetchResult(column));
            }
        }

        // A cancelled scan is discarded so partial samples are never applied.
        if (!monitor.Running)
        {
            _columnTypes = null;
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
        TextType newType;
        int count = 0;

        if (_columnTypes == null || _columnTypes.Count == 0)
        {
            ResultMessage = "No columns updated";
            return null;
        }

        Table table = view.Source;

        try
        {
            table.Columns.BeginEdit();

            foreach (var column in view.Columns)
            {
                // Only columns whose type actually changes are updated and counted.
                if (_columnTypes.TryGetValue(column, out newType) &&
                    column.ColumnType != newType)
                {
                    column.ColumnType = _columnTypes[column];
                    count++;
                }
            }
        }
        finally
        {
            table.Columns.EndEdit();
        }

        ResultMessage = $"{count} columns updated";
        ResultLevel = MessageLevel.Success;

        return null;
    }

    /// <summary>
    /// Check to see if action can execute
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <returns>True if the action can execute</returns>
    public static bool CanExecute(ActionContext context, object? objParams)
    {
        // Data must be readable
        if (!ActionHelper.CanReadAll(context))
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
