/*
 * Fills one column row by row with values computed by an IFillProcessor, running under a progress
 * monitor. ExecuteAsync does the work and stores the edit capture and a row count in fields.
 * Execute is called afterwards to turn them into a result message and an undoable
 * ActionCaptureGridChange, so it must follow ExecuteAsync on the same instance. ApplyScope,
 * FillColumn and Processor must all be set before ExecuteAsync runs.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Diagnostics.Tracing;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsFillProcess : CmdActionAsyncBase
    {
        /// <summary>
        /// Set only at the end of ExecuteAsync; it stays null if the context check made
        /// ExecuteAsync return early.
        /// </summary>
        private IEditCapture? _editCapture;
        /// <summary>
        /// Counts every row the loop visited, including rows whose processor result was null and
        /// were therefore not written.
        /// </summary>
        private int _cellsFilled;

        public EditScope ApplyScope { get; set; }
        public Column? FillColumn { get; set; }
        public IFillProcessor? Processor { get; set; }

        public override void ExecuteAsync(ActionContext context, object? objParams, IMonitor monitor)
        {
            if (!context.CheckContextViewAsync()) { return; }

            var view = context.Presenter.DocumentView.DataView;
            string fillValue;
            int fromRow, toRow, columnIndex;
            // Selection scope limits the rows to the selection's top and bottom rows. Any other
            // scope covers all rows, so an empty view gives toRow -1 and the loop never runs.
            if (ApplyScope == Constant.Activity.EditScope.Selection)
            {
                fromRow = context.Presenter.Selection.Bounds.TopRow;
                toRow = context.Presenter.Selection.Bounds.BottomRow;
            }
            else
            {
                fromRow = 0;
                toRow = view.Rows.Count - 1;
            }
            columnIndex = FillColumn!.Ordinal;

            view.Source.BeginCapture();
            // The task size is the inclusive row count; for example, rows 4 to 9 give 6.
            monitor.Initialise("Fill Process", toRow - fromRow + 1);
            monitor.SetMessageTemplate("Filling cell <%TaskPosition%> of <%TaskSize%>");
            // The processor is initialised with the row range before the first ProcessRow call and
            // finalised after the loop.
            Processor!.Initialise(view, fromRow, toRow);
            // Stopping the monitor ends the loop early. Rows already written stay in the capture,
            // which is still ended below.
            while (fromRow <= toRow && monitor.Running)
            {
                fillValue = Processor.ProcessRow(view, columnIndex, fromRow);
                // A null result leaves the cell unchanged.
                if (fillValue != null)
                {
                    view.SetValue(fromRow, FillColumn, fillValue);
                }
                monitor.UpdateProgress(fromRow + 1);
                fromRow++;
                _cellsFilled++;
            }
            Processor.Finalise(view);

            _editCapture = view.Source.EndCapture();

        }

        /// <summary>
        /// Reports success only when a capture exists and at least one row was visited. Otherwise
        /// it sets the "No cells filled" message and returns null, so nothing is added for undo.
        /// </summary>
        public override ActionCapture? Execute(ActionContext context, object? objParams)
        {
            if (_editCapture != null &&
                _cellsFilled > 0)
            {
                var selection = context.Presenter.Selection;
                ResultMessage = $"{_cellsFilled} cell(s) filled";
                ResultLevel = Constant.Execution.MessageLevel.Success;
                return new ActionCaptureGridChange(this, context, selection, _editCapture);
            }
            ResultMessage = "No cells filled";
            return null;
        }

        /// <summary>
        /// Besides edit permission, the view must have at least one row.
        /// </summary>
        public static bool CanExecute(ActionContext context, object? objParams)
        {
            if (!context.CanEditAll()) { return false; }
            if (context.Presenter.DocumentView.DataView.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }
    }
}
