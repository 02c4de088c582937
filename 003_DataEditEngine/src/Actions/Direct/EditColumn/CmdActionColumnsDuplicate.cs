using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.Engine.Actions.Direct.EditColumn;

/// <summary>
/// Copies the selected columns, headers and cell values, into new columns placed before or after
/// the selection.
/// </summary>
public class CmdActionColumnsDuplicate : CmdActionBase
{
    public CmdActionColumnsDuplicate()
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
        var selection = context.Presenter.Selection;

        // With no parameter the copies go before the selection.
        CellPlacement placement = objParams.GetParameter(CellPlacement.BeforePosition);

        int insertPos = -1;
        int width = selection.Bounds.Width;
        Column[] originals = new Column[width];
        Column[] copies = new Column[width];
        int row = 0;
        var rows = view.Source.Rows; // Optimised access to avoid indirection

        // Originals are captured before inserting, because inserting shifts view indexes and would
        // pick up the wrong columns afterwards.
        for (int index = 0; index < width; index++)
        {
            originals[index] = view.Columns[selection.Bounds.LeftColumn + index];
        }

        switch (placement)
        {
            case CellPlacement.BeforePosition:
                insertPos = selection.Bounds.LeftColumn;
                break;

            case CellPlacement.AfterPosition:
                insertPos = selection.Bounds.RightColumn + 1;
                break;
        }

        // Insert at the end when the position is out of range
        if (!view.Columns.IsIndexInRange(insertPos))
        {
            insertPos = view.Columns.Count;
        }

        view.Source.BeginCapture();

        for (int index = 0; index < width; index++)
        {
            copies[index] = view.ColumnDuplicate(originals[index],insertPos + index);
        }

        // Cell values are copied through the source rows so every row in the table is copied, not
        // just rows in the view.
        for (; row < view.Source.Rows.Count; row++)
        {
            var tableRow = rows[row];

            for (int index = 0; index < width; index++)
            {
                tableRow[copies[index]] = tableRow[originals[index]];
            }
        }

        context.Presenter.SelectColumns(insertPos, width);

        context.Presenter.GotoColumn(insertPos);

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
