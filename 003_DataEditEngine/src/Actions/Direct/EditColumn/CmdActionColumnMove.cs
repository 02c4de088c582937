/*
 * Moves the block of selected grid columns one step left or right, or to the first or last
 * position. Execute reads the direction, collects the selected view positions and the ordinals of
 * the table columns behind them, and shifts both column lists by the same amount so view and table
 * order stay in step. The edits are recorded between BeginCapture and EndCapture and returned for
 * undo. Afterwards the moved block is reselected and scrolled into view. CanExecute refuses a move
 * that would push the block past either edge.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.EditColumn;
public class CmdActionColumnMove : CmdActionBase
{
    public CmdActionColumnMove()
    {
        StructureChange = true;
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

        View view = context.Presenter.DocumentView.DataView;
        CellSelection selection = context.Presenter.Selection;

        CellIteratorSource source = new(view, selection.Bounds);
        var viewTable = view.Source;
        // With no parameter the move goes one step right.
        var movement = objParams.GetParameter(MovementHorizontal.Right);

        // Sort the selected column list from left to right
        int[] selectionColumnIndexes = Enumerable.Range(context.Presenter.Selection.Bounds.LeftColumn, context.Presenter.Selection.Bounds.Width).ToArray();
        // These are ordinals of the underlying table columns, which can differ from the view
        // positions above, so each list is sorted separately.
        int[] selectionColumnUIndexes = source.Columns().Select(col => col.Ordinal).ToArray();
        Array.Sort(selectionColumnIndexes);
        Array.Sort(selectionColumnUIndexes);

        // Recording starts before any move so that EndCapture at the end returns every column
        // shift as one undoable change.
        viewTable.BeginCapture();

        int increment;
        int selectionMove;
        int gotoPos;
        bool goTop;
        int unindex;

        try
        {
            // The finally block makes sure EndEdit is called even if a move throws.
            viewTable.Columns.BeginEdit();

            switch (movement)
            {
                // Move to front
                case MovementHorizontal.First:
                    // The shift brings the leftmost selected column to position 0; for a selection
                    // of columns 3 to 4 the increment is -3, so they land at 0 and 1.
                    increment = selectionColumnIndexes[0] * -1;
                    selectionMove = 0;
                    gotoPos = 0;
                    goTop = false;
                    break;

                // Move left
                case MovementHorizontal.Left:
                    increment = -1;
                    selectionMove = selectionColumnIndexes[0] - 1;
                    gotoPos = selectionMove;
                    goTop = false;
                    break;

                // Move right
                default: // Case MovementHorizontal.Right!
                    increment = 1;
                    selectionMove = selectionColumnIndexes[0] + 1;
                    // Focus goes to the column just right of the block's original right edge.
                    gotoPos = selectionColumnIndexes[selectionColumnUIndexes.Length - 1] + 1;
                    goTop = true;
                    break;

                // Move to end
                case MovementHorizontal.Last:
                    // The shift brings the rightmost selected column to the last position; with 10
                    // columns and a selection of 6 to 7 the increment is 2, moving them to 8 and
                    // 9, and the selection then starts at 10 - 2 = 8.
                    increment = view.Columns.Count - selectionColumnIndexes[selectionColumnIndexes.Length - 1] - 1;
                    selectionMove = view.Columns.Count - selectionColumnUIndexes.Length;
                    gotoPos = view.Columns.Count - 1;
                    goTop = true;
                    break;
            }

            // if range selection moving to end, start at end and move back
            if (goTop)
            {
                for (int i = selectionColumnUIndexes.Length - 1; i >= 0; i--)
                {
                    unindex = selectionColumnIndexes[i];

                    view.ViewColumns[unindex].MoveItem(increment);

                    unindex = selectionColumnUIndexes[i];

                    // The matching table column gets the same shift, so the stored column order
                    // follows the view.
                    viewTable.Columns[unindex].MoveItem(increment);
                }
            }

            // else (all other cases) move forwards
            else for (int i = 0; i < selectionColumnUIndexes.Length; i++)
                {
                    unindex = selectionColumnIndexes[i];

                    view.ViewColumns[unindex].MoveItem(increment);

                    unindex = selectionColumnUIndexes[i];

                    viewTable.Columns[unindex].MoveItem(increment);
                }
        }
        finally
        {
            viewTable.Columns.EndEdit();
        }

        // The block is reselected at its new start with the same width.
        context.Presenter.SelectColumns(selectionMove, selectionColumnUIndexes.Length);

        context.Presenter.GotoColumn(gotoPos);

        // The capture keeps the selection from before the move.
        return new ActionCaptureGridChange(this, context, selection, viewTable.EndCapture());
    }

    /// <summary>
    /// Check to see if action can execute
    /// </summary>
    /// <param name="context">Context of the command that's executing</param>
    /// <returns>True if the action can execute</returns>
    public static bool CanExecute(ActionContext context, object? objParams)
    {
        // Can edit all
        if (!ActionHelper.CanEditAll(context))
        {
            return false;
        }

        View view = context.Presenter.DocumentView.DataView;
        var movement = objParams.GetParameter(MovementHorizontal.Right);

        if (context.Presenter.Selection.IsEmpty())
        {
            return false;
        }

        switch (movement)
        {
            case MovementHorizontal.First or MovementHorizontal.Left:
                // Moving left needs at least one column to the left of the selection.
                return context.Presenter.Selection.Bounds.LeftColumn > 0;

            case MovementHorizontal.Right or MovementHorizontal.Last:
                // Moving right needs at least one column to the right of the selection.
                return context.Presenter.Selection.Bounds.RightColumn < view.Columns.Count - 1;

        }  // End switch state request

        return false;
    }
}
#endregion
