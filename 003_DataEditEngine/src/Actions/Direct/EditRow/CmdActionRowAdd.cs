using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>
    /// Add a row
    /// </summary>
    public class CmdActionRowAdd
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        public CmdActionRowAdd()
        {
            // By default blank rows are inserted before the selection.
            Copy = false;
            Position = null;
            StructureChange = true;
        }

        /// <summary>
        /// true to copy row, false to add blank 
        /// </summary>
        public bool Copy { get; set; }

        /// <summary>
        /// Set to change the position to add
        /// </summary>
        public int? Position { get; set; }

        #region ICommandAction Members

        /// <summary>
        /// Carry out our function
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Cell No</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams, Position))
            {
                return null;
            }

            ViewTable view = context.Presenter.DocumentView.DataView as ViewTable; // Grab the view
            CellSelection cellSelection = context.Presenter.Selection; // We just work with our selection

            CellPlacement placement = objParams.GetParameter(CellPlacement.BeforePosition);
            int row = -1;
            // With no fixed Position one row is added per selected row, at least one even for an
            // empty selection; with a Position it is always one row.
            int rows = Position == null ? System.Math.Max(1,cellSelection.Bounds.Height) : 1;

            // A column-only selection has no row to copy or place against, so copying is refused
            // and blank rows are appended.
            if (cellSelection.IsColumns() && !cellSelection.IsRows())
            {
                if (Copy)
                {
                    return null;
                }

                placement = CellPlacement.Append;
            }

            switch (placement)
            {
                case CellPlacement.BeforePosition: // Default to row on cell
                    row = Position == null ? cellSelection.Bounds.TopRow : Position.Value;
                    break;
                case CellPlacement.AfterPosition:
                    row = Position == null ? cellSelection.Bounds.BottomRow : Position.Value;
                    // Inserting after the selection means the index just past its bottom row, for
                    // example bottom row 4 gives insert at 5.
                    row++; //  Add after selection
                    break;
                case CellPlacement.Append:
                    row = view.Rows.Count; // Add after last row
                    rows = 1;
                    break;
            }

            // An index past the end, such as after the last row or an empty table, becomes an
            // append at Rows.Count.
            if (!view.Rows.IsIndexInRange(row))
            {
                row = view.Rows.Count;
            }

            // Capture changes to this view for undo
            view.Source.BeginCapture();
            int result;

            if (Copy)
            {
                // The copy takes its source from the selection top row even when Position sets the
                // destination.
                result = view.Rows.InsertCopy(cellSelection.Bounds.TopRow, row, rows); // Add copied rows
            }
            else
            {
                result = view.Rows.InsertNew(row, rows); // Add new blank rows
            }

            // A result of -1 means nothing was inserted, so the selection and Position are left as
            // they were, but the empty capture is still returned.
            if (result != -1)
            {
                // Selects the new rows across the old selection's columns, for example row 5 and
                // rows 3 gives rows 5 to 7.
                CellRect range = new CellRect(row, row + rows - 1, cellSelection.Bounds.LeftColumn, cellSelection.Bounds.RightColumn);
                context.Presenter.SelectCells(range);
                context.Presenter.GotoRow(result);
                // The insert index is stored in Position, so a repeated command with a Position
                // adds one row at that same index.
                Position = result;
            }

            return new ActionCaptureGridChange(this, context, cellSelection, view.Source.EndCapture());
        }
        #endregion

        #region Command
        /// <summary>
        /// Get if actions can execute
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Optional params</param>
        /// <param name="position">Optional value when used with CapabilitySetHelper</param>
        /// <returns>True if it can execute</returns>
        private static bool CanExecute(ActionContext context, object objParams, int? position)
        {
            if (!ActionHelper.CanEditMain(context))
            {
                return false;
            }

            ViewTable view = context.Presenter.DocumentView.DataView as ViewTable; // Grab the view

            if (position != null)
            {
                // A fixed Position has to be an existing row index; appending through Position is
                // rejected.
                return view.Rows.IsIndexInRange(position.Value);
            }

            // Rows cannot be added to a table that has no columns.
            return view.Columns.Count > 0;
        }

        /// <summary>
        /// Get if actions can execute
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Optional params</param>
        /// <returns>True if it can execute</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            return CanExecute(context, objParams, null);
        }
        #endregion
    }
}
