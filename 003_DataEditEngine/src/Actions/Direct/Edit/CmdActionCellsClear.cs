/*
 * Clears cell contents in a scope chosen by the command parameter: the whole view, the full rows
 * or full columns spanned by the current selection, or the selection itself. CanExecute checks
 * edit rights and the selection's shape, and Execute repeats that check before doing anything. The
 * blanking runs between BeginCapture and EndCapture on the view's source, so the recorded change
 * can be returned as an ActionCaptureGridChange together with the selection that was cleared.
 */
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    public class CmdActionCellsClear : Direct.Shared.CmdActionBase
    {
        #region Execute Command

        /// <summary>
        /// Returns null when nothing was cleared; otherwise returns a capture describing the
        /// blanked area.
        /// </summary>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;

            Constant.Activity.SelectionScope selection = objParams.GetParameter<Constant.Activity.SelectionScope>(Constant.Activity.SelectionScope.None);
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View dataView = context.Presenter.DocumentView.DataView;

            CellSelection cellSelection = context.Presenter.Selection;

            // Widens the presenter's selection to the requested scope; Cell matches no case here
            // and keeps the selection exactly as it is.
            switch (selection)
            {
                case Constant.Activity.SelectionScope.None:
                    cellSelection = null;
                    break;
                case Constant.Activity.SelectionScope.All:
                    cellSelection = CellSelection.CellRange(new CellRect(dataView));
                    break;
                case Constant.Activity.SelectionScope.Row:
                    // Keeps only the vertical extent: a selection with TopRow 3 and Height 2
                    // becomes rows 3 and 4 across every column.
                    cellSelection = CellSelection.RowRange(cellSelection.Bounds.TopRow, cellSelection.Bounds.Height);
                    break;
                case Constant.Activity.SelectionScope.Column:
                    // Mirrors the Row case: LeftColumn 5 and Width 3 become columns 5 to 7 across
                    // every row.
                    cellSelection = CellSelection.ColumnRange(cellSelection.Bounds.LeftColumn, cellSelection.Bounds.Width);
                    break;
            }

            if (cellSelection != null)
            {
                // Begin the capture
                dataView.Source.BeginCapture();

                // The iterator is built from the widened bounds, so All, Row and Column clear more
                // than the visible selection.
                CellIteratorSource iterator = new CellIteratorSource(dataView, cellSelection.Bounds);

                // Now clear everything in the capture area
                dataView.RangeBlank(iterator);

                // EndCapture must follow RangeBlank so that the captured change includes every
                // blanked cell before it is handed to the result.
                return new ActionCaptureGridChange(this, context, cellSelection, dataView.Source.EndCapture());
            }

            return null;
        }

        #endregion Execute Command

        #region CanExecute Command Scope

        /// <summary>Defines the method that determines whether the command can execute in its current state.</summary>
        /// <param name="objParams">Data used by the command.
        /// If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>Returns true if this command can be executed; otherwise false.</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!DataEdit.Engine.Actions.Helper.ActionHelper.CanEditAll(context))
                return false;

            Constant.Activity.SelectionScope selection = objParams.GetParameter<Constant.Activity.SelectionScope>(Constant.Activity.SelectionScope.None);
            CellSelection cellSelection = context.Presenter.Selection;

            // Row scope is refused when IsColumns reports the selection as column-shaped, and
            // Column scope when IsRows reports it as row-shaped; All needs no selection at all.
            switch (selection)
            {
                case Constant.Activity.SelectionScope.None:
                    return false;
                case Constant.Activity.SelectionScope.All:
                    return true;
                case Constant.Activity.SelectionScope.Cell:
                    return !cellSelection.IsEmpty();
                case Constant.Activity.SelectionScope.Row:
                    return !cellSelection.IsEmpty() && !cellSelection.IsColumns();
                case Constant.Activity.SelectionScope.Column:
                    return !cellSelection.IsEmpty() && !cellSelection.IsRows();
                default:
                    return false;
            }
        }

        #endregion CanExecute Command Scope
    }
}
