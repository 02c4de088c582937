using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataEdit.Engine.Actions.Direct.EditColumn;
/// <summary>
/// Inserts as many new empty columns as the selection is wide, before, after or at the end of the
/// selection.
/// </summary>
public class CmdActionColumnsAdd : CmdActionBase
{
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

        // With no parameter columns are inserted before the selection.
        CellPlacement placement = objParams.GetParameter(CellPlacement.BeforePosition);

        int insertPos = -1;
        int count = 0;
        int selected = selection.Bounds.Width; // Since selections are normalised the width is always left to right

        switch (placement)
        {
            case CellPlacement.BeforePosition:
                insertPos = selection.Bounds.LeftColumn;
                break;

            case CellPlacement.AfterPosition:
                insertPos = selection.Bounds.RightColumn + 1;
                break;

            case CellPlacement.Append:
                insertPos = view.Columns.Count;
                break;
        }

        // Any position outside the current column range, including the count itself after the last
        // column, becomes an append.
        if (!view.Columns.IsIndexInRange(insertPos))
        {
            insertPos = view.Columns.Count;
        }

        view.Source.BeginCapture();

        // Each new column goes at the next index so the added block keeps the order it was
        // inserted in, e.g. 2 columns at 4 land at 4 and 5.
        for (; count < selected; count++)
        {
            view.ColumnAdd(insertPos + count);
        }

        // Selects the newly added columns so the user sees what was inserted.
        context.Presenter.SelectColumns(insertPos, selected);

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
