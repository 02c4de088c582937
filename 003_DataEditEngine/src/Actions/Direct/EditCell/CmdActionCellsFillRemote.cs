/*
 * Fills a row range of the document's data view from a configured remote request. ExecuteAsync
 * copies the request settings and the result column map into an EnhancementDescriptor, gives it
 * and the view to an OrchestratorManager, and runs the manager between BeginCapture and EndCapture
 * on the view's source. The update count, error count and finished capture are kept in fields, so
 * ExecuteAsync must run before Execute on the same instance. Execute turns those fields into a
 * result message and level and returns an undoable grid change. The static CanExecute check gates
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.Architecture.Interface;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.DataEnhancement;
using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.Model;

namespace DataEdit.Engine.Actions.Direct.EditCell
{
    public class CmdActionCellsFillRemote : CmdActionAsyncInlineBase
    {
        /// <summary>
        /// These fields pass state from ExecuteAsync to Execute; a null capture tells Execute that
        /// no fill ran.
        /// </summary>
        private int _rowsProcessed;
        private int _rowsErrorer;
        private EditCapture _editCapture;

        public EditScope ApplyScope { get; set; }
        public string RequestVerb { get; set; }
        public string RequestUrlTemplate { get; set; }
        public IDictionary<string, string> RequestHeaders { get; set; }
        public string RequestPayloadTemplate { get; set; }
        public Dialect ExchangeDialect { get; set; }
        public bool SkipFilled { get; set; }
        public decimal CostPerRow { get; set; }
        public IDictionary<string, Column> ResultMap { get; set; }

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            // An invalid context returns before any capture starts, so nothing is counted or
            // captured.
            if (!ActionHelper.CheckContextViewAsync(context))
            {
                return;
            }

            // Target view of all document rows
            View viewTarget = context.Presenter.DocumentView.DataView;

            // Determine the selected rows
            int rowSelectedFrom, rowSelectedUpto;
            // Both bounds are inclusive: selecting rows 3 to 7 gives from 3, upto 7, which is five
            // rows, and Document scope on a ten-row view gives 0 to 9.
            if (this.ApplyScope == EditScope.Selection)
            {
                rowSelectedFrom = context.Presenter.Selection.Bounds.TopRow;
                rowSelectedUpto = context.Presenter.Selection.Bounds.BottomRow;
            }
            else
            {
                rowSelectedFrom = 0;
                rowSelectedUpto = viewTarget.Rows.Count - 1;
            }

            using (OrchestratorManager orcManager = new OrchestratorManager(false))
            {
                EnhancementDescriptor requestParams = new EnhancementDescriptor
                {
                    RequestVerb = this.RequestVerb,
                    RequestUrlTemplate = this.RequestUrlTemplate,
                    RequestPayloadTemplate = this.RequestPayloadTemplate,
                    ExchangeDialect = this.ExchangeDialect,
                    SkipFilled = this.SkipFilled,
                };
                requestParams.UpdateHeaders(this.RequestHeaders);
                requestParams.UpdateMap(this.ResultMap);

                // Start capture
                context.Presenter.DocumentView.DataView.Source.BeginCapture();
                // The task size matches the inclusive range, so rows 3 to 7 report five steps.
                monitor.Initialise("Fill Remote", (rowSelectedUpto - rowSelectedFrom) + 1);
                monitor.SetMessageTemplate("Filling row <%TaskPosition%> of <%TaskSize%>");
                orcManager.Initialise(viewTarget, requestParams);
                // This is called after BeginCapture and before EndCapture, so the capture spans
                // the whole run over the chosen rows.
                orcManager.Execute(rowSelectedFrom, rowSelectedUpto, monitor);

                // Save results into class fields; this will ensure the values are visible
                // to the Execute function after all the nested code has exited.
                _rowsProcessed = orcManager.UpdateCount;
                _rowsErrorer = orcManager.ErrorCount;
            }

            // Stop capture and save the changes; the view's Source is the editable store
            _editCapture = context.Presenter.DocumentView.DataView.Source.EndCapture();
        }

        /// <summary>
        /// Builds the user message from the counts left by ExecuteAsync. With a capture it returns
        /// a grid change that carries the prior selection and the capture; without one it returns
        /// null.
        /// </summary>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // Capture the changes if any
            if (_editCapture != null)
            {
                // Capture the current selection for undo/redo
                CellSelection selectionBefore = context.Presenter.Selection;

                // Include the processed amount in the result message
                StringBuilder sbMessage = new StringBuilder();
                sbMessage.Append("Row(s) processed: ");
                sbMessage.Append(_rowsProcessed);
                if (_rowsErrorer > 0)
                {
                    sbMessage.AppendLine();
                    sbMessage.Append("Errors(s): ");
                    sbMessage.Append(_rowsErrorer);
                }
                // The cost line appears only when at least one row was processed and a positive
                // rate is set; for example, 12 rows at 0.05 prints "Cost: 0.60".
                if ((_rowsProcessed > 0) && (this.CostPerRow > 0.0m))
                {
                    sbMessage.AppendLine();
                    sbMessage.AppendFormat("Cost: {0:F2}", _rowsProcessed * this.CostPerRow);
                }
                this.ResultMessage = sbMessage.ToString();

                // Suggest report of error result
                this.ResultLevel = _rowsErrorer > 0 ? MessageLevel.Error : MessageLevel.Success;

                // Action capture - add the changes
                return new ActionCaptureGridChange(this, context, selectionBefore, _editCapture);
            }
            else
            {
                this.ResultMessage = "No cells filled";
            }
            return null;
        }

        /// <summary>
        /// A static check that requires the presenter to allow editing the whole document and the
        /// data view to hold at least one row; unlike ExecuteAsync, it does not look at the
        /// selection.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Presenter grid must be initialized
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }
            // View must contain rows
            if (context.Presenter.DocumentView.DataView.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }
    }
}
