using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Linq;
using System.Text;
using DataEdit.Engine.Actions.Interface;

namespace DataEdit.Engine.Actions.Direct.EditColumn;

/// <summary>
/// Joins the values of several columns into one target column per row, optionally clearing and
/// deleting the source columns afterwards.
/// </summary>
public class CmdActionColumnsMerge : CmdActionAsyncInlineBase
{
    private IEditCapture? _editCapture;
    private int _columnsMerged;

    public CmdActionColumnsMerge()
    {
        StructureChange = true;
        DeleteSource = false;
    }

    public bool DeleteSource { get; set; }
    public string? Separator { get; set; }
    /// <summary>
    /// When null a new column is created; otherwise the merged text overwrites this column.
    /// </summary>
    public Column? TargetColumn {  get; set; }
    public string? TargetColumnName { get; set; }

    /// <summary>
    /// Executes any asynchronous parts of the action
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
        // The columns to merge, in the order their values are joined.
        Column[]? columns = objParams.GetParameter((Column[]?)null);
        string? currentValue;
        StringBuilder sb = new StringBuilder();

        if (columns == null || columns.Length == 0)
        {
            return;
        }

        // The capture starts before any change so the new column, cell edits and deletions undo as
        // one step.
        view.Source.BeginCapture();

        // Non-zero only once a merge has started; Execute uses it together with the capture to
        // report success.
        _columnsMerged = columns.Length;

        if (TargetColumn == null)
        {
            try
            {
                // The new column is placed just right of the rightmost source column by table
                // ordinal.
                var newIndex = columns.Max(c => c.Ordinal) + 1;
                var headerName = string.IsNullOrEmpty(TargetColumnName) ? "New Merge Column" : TargetColumnName;

                view.Source.Columns.BeginEdit();
                TargetColumn = view.Source.Columns.InsertNextName(newIndex, headerName);
            }
            finally
            {
                view.Source.Columns.EndEdit();
            }
        }

        monitor.Initialise("Column Merge", view.Source.Rows.Count);
        monitor.SetMessageTemplate("Merging columns: row <%TaskPosition%> of <%TaskSize%>");

        for (int rowIndex = 0; rowIndex < view.Source.Rows.Count && monitor.Running; rowIndex++)
        {
            var row = view.Source.Rows[rowIndex];

            sb.Length = 0;

            for (int columnIndex = 0; columnIndex < columns.Length; columnIndex++)
            {
                var column = columns[columnIndex];

                currentValue = row[column];

                // Empty values are skipped, so separators never double up or lead, e.g. "a", "",
                // "b" with "," gives "a,b".
                if (!string.IsNullOrEmpty(currentValue))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(Separator);
                    }
                    sb.Append(currentValue);
                }
                // The target's own value is kept when it is also a source, since it is overwritten
                // with the merged text below.
                if (DeleteSource && !Equals(column, TargetColumn))
                {
                    row[column] = null;
                }
            }
            row[TargetColumn!] = sb.ToString();

            monitor.UpdateProgress(rowIndex + 1);
        }

        // Source columns are deleted only if the whole table was processed; after a cancel the
        // cleared cells stay in the capture.
        if (DeleteSource && monitor.Running)
        {
            // Delete all the source columns except the target column in case the target column is one of the source columns
            view.Source.ColumnsDelete(columns.Where(col => !Equals(col, TargetColumn)));
        }

        // The capture is kept for Execute, which runs afterwards and wraps it for undo.
        _editCapture = view.Source.EndCapture();
    }

    /// <summary>
    /// Action that executes as part of an active command
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <param name="objParams">Additional parameters that can control the execution. Null uses defaults</param>
    /// <returns>The action capture that provides undo/redo</returns>
    public override ActionCapture? Execute(ActionContext context, object? objParams)
    {
        if (_editCapture != null && _columnsMerged > 0)
        {
            var selection = context.Presenter.Selection;

            ResultMessage = $"{_columnsMerged} column(s) merged";
            ResultLevel = MessageLevel.Success;

            return new ActionCaptureGridChange(this, context, selection, _editCapture);
        }

        ResultMessage = "No columns merged";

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
        // All of these conditions are part of CanExecute() as they could change
        if (!ActionHelper.CanEditAll(context))
        {
            return false;
        }

        View view = context.Presenter.DocumentView.DataView;
        Column[]? columns = objParams.GetParameter((Column[]?)null);

        // Without explicit columns the command only needs a table that has both columns and rows.
        if (columns == null || columns.Length==0)
        {
            return view.Columns.Count > 0 && view.Rows.Count > 0;
        }

        return view.Rows.Count > 0;
    }
}
