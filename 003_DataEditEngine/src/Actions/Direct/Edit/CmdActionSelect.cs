/*
 * Sets the presenter's selection from a SelectionScope parameter: it selects all or nothing,
 * widens the current bounds to whole rows or columns, or turns a row or column selection back into
 * a cell range. CanExecute gates Execute. It needs read access, not edit access. Execute makes no
 * grid change and returns no capture.
 */
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Selection operations
    /// </summary>
    public class CmdActionSelect
        : CmdActionBase
    {
        #region ICommandAction Members

        /// <summary>
        /// Carry out our function
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Command Args</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }
            
            // A missing parameter falls back to SelectionScope.None, which clears the selection.
            var scope = objParams.GetParameter(SelectionScope.None);
            CellSelection selection = context.Presenter.Selection;

            switch (scope)
            {
                case SelectionScope.All:
                    context.Presenter.SelectAll(true);
                    break;
                case SelectionScope.None:
                    context.Presenter.SelectAll(false);
                    break;
                case SelectionScope.Row:
                    // Keeps the selection's row span. For example, bounds starting at row 3 with
                    // height 2 become full rows 3 and 4.
                    context.Presenter.SelectRows(selection.Bounds.TopRow, selection.Bounds.Height);
                    break;
                case SelectionScope.Column:
                    context.Presenter.SelectColumns(selection.Bounds.LeftColumn, selection.Bounds.Width);
                    break;
                case SelectionScope.Cell:
                    // Reselects the same bounds as plain cells, dropping the whole-row or
                    // whole-column mode.
                    context.Presenter.SelectCells(selection.Bounds);
                    break;
            }
            // Only the selection changes, so there is no grid change to capture.
            return null;
        }
        #endregion

        #region Command
        /// <summary>
        /// Get if actions can execute
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Optional params</param>
        /// <returns>True if it can execute</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanReadAll(context))
            {
                return false;
            }

            var scope = objParams.GetParameter(SelectionScope.None);
            CellSelection selection = context.Presenter.Selection;

            switch (scope)
            {
                case SelectionScope.All:
                    return true;
                case SelectionScope.None:
                    return true;
                case SelectionScope.Row:
                case SelectionScope.Column:
                        // Row and Column share this rule: widening is offered only from a
                        // non-empty cell range that is not already whole rows or columns.
                        return !selection.IsEmpty() && !selection.IsRows() && !selection.IsColumns();
                case SelectionScope.Cell:
                    // Cell scope undoes a widening, so it needs a row or column selection to
                    // narrow.
                    return selection.IsRows() || selection.IsColumns();
            }
            // Any scope not handled above cannot execute.
            return false;
        }
        #endregion
    }
}
