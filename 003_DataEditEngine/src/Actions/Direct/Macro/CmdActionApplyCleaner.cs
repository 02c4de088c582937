/*
 * Runs a cleaning pass over the rows of the loaded view, either all of them or the selected row
 * range, inside a capture so that the whole run can be undone as one grid change. ExecuteAsync
 * opens a source over those rows. A DataBroker built from the passed DataCleanExecutor adds its
 * stage columns to the source, processes each fetched row, and has the results written back; the
 * stage columns are then removed and aligned, and the broker is finalised. A ChangeMonitorCount
 * attached to the broker counts the column, row and cell changes. Execute is meant to follow
 * ExecuteAsync: it reads the capture and counts kept in fields to build the result message and an
 * ActionCaptureGridChange. CanExecute needs an editable document whose view has at least one
 * column and one row.
 */
using System;

using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataEdit.Engine.DataCleanContext;
using DataEdit.Engine.DataCleanContext.Helper;
using DataEdit.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean;

using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.Macro
{
    public class CmdActionApplyCleaner : CmdActionAsyncInlineBase
    {
        /// <summary>
        /// Set at construction. Selection limits the run to the selected rows; every other value
        /// cleans the whole view.
        /// </summary>
        private EditScopeMulti _editScope;
        /// <summary>
        /// Assigned only when ExecuteAsync reaches its end without throwing. Execute treats null as
        /// no changes made.
        /// </summary>
        private IEditCapture _editCapture;
        /// <summary>
        /// Created fresh on each run and read by Execute for the column, row and cell counts in the
        /// result message.
        /// </summary>
        private DataApp.Shared.Engine.DataClean.Monitor.ChangeMonitorCount _changeMonitor;

        public CmdActionApplyCleaner(EditScopeMulti editScope)
        {
            _editScope = editScope;

            // The run adds and removes columns on the source, so the action is flagged as a
            // structure change.
            StructureChange = true;
        }

        public override void ExecuteAsync(ActionContext context, object objParams, WelmeLio.Core.Architecture.Interface.IMonitor monitor)
        {
            if (!context.CheckContextViewAsync())
            {
                return;
            }

            View loadedTable = context.Presenter.DocumentView.DataView;

            DataCleanExecutor cleanExecutor = objParams.GetParameter<DataCleanExecutor>(null);
            int rowCount = 0;

            ICleanSource cleanSource = null;
            DataBroker cleanBroker = null;

            // Capture starts before any change so every edit of the run lands in one capture. Each
            // exit ends it: the catch block ends it and rethrows, and the success path ends it
            // after the finally block.
            loadedTable.Source.BeginCapture();

            try
            {
                switch (_editScope)
                {
                    // Covers every scope other than Selection. The monitor total is the view's
                    // full row count.
                    default:
                        {
                            cleanSource = loadedTable.CreateSource();
                            monitor.Initialise("Cleaning Document", loadedTable.Rows.Count);
                        }
                        break;
                    case EditScopeMulti.Selection:
                        {
                            // Only the selected row range is read. For a selection from row 10 to
                            // row 14, the monitor total is the selection height.
                            cleanSource = loadedTable.CreateSource(context.Presenter.Selection.Bounds.TopRow, context.Presenter.Selection.Bounds.BottomRow);
                            monitor.Initialise("Cleaning Document", context.Presenter.Selection.Bounds.Height);
                        }
                        break;
                }

                monitor.SetMessageTemplate("Cleaning row <%TaskPosition%> of <%TaskSize%>");

                cleanBroker = new DataBroker(cleanExecutor);

                var sourceRow = new DataApp.Shared.Engine.Exchange.Model.SourceData();
                _changeMonitor = new DataApp.Shared.Engine.DataClean.Monitor.ChangeMonitorCount();

                cleanBroker.Monitor = _changeMonitor;
                // The broker must be initialised with the source schema before its stage output
                // columns exist. Those columns are then added to the source so that each row's
                // results have somewhere to be written.
                cleanBroker.Initialise(cleanSource.OpenSchema());

                var stageColumns = cleanBroker.Stage.Output.Columns;

                cleanSource.ApplyColumnChanges_Add(stageColumns);

                // Stops when the source has no more rows or the monitor stops running. A stopped
                // run still removes the stage columns and finalises with true.
                while (cleanSource.FetchRow(cleanBroker.SourceColumns, sourceRow) && monitor.Running)
                {
                    cleanBroker.ProcessRow(sourceRow);
                    cleanSource.ApplyRowChanges(stageColumns, cleanBroker.Stage);

                    rowCount++;

                    // Reports one past the processed count, so after the first row the monitor
                    // shows 2.
                    monitor.UpdateProgress(rowCount + 1);
                }

                // Runs after the loop on every non-throwing path, so the stage columns never stay
                // in the document once the run ends.
                cleanSource.ApplyColumnChanges_Remove(stageColumns);
                cleanSource.ApplyColumnChanges_Align(stageColumns);

                cleanBroker.Finalise(true);
            }
            catch
            {
                // The broker is null when the failure happened before it was created, for example
                // while the source was being opened.
                if (cleanBroker != null)
                {
                    cleanBroker.Finalise(false);
                }

                // Leave capture mode; the partial capture is not kept for undo.
                loadedTable.Source.EndCapture();

                throw;
            }
            finally
            {
                // Disposes the source on both success and failure. It is still null if
                // CreateSource was never reached.
                if (cleanSource != null)
                {
                    cleanSource.Dispose();
                    cleanSource = null;
                }
            }

            // Only a run that did not throw keeps its capture, which Execute later turns into an
            // undo record.
            _editCapture = loadedTable.Source.EndCapture();
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // Both fields must be set, which happens only after a completed ExecuteAsync on this
            // instance.
            if (_editCapture != null && _changeMonitor != null)
            {
                var currentSelection = context.Presenter.Selection;

                ResultMessage = string.Format("{0} column(s) changed\n{1} row(s) changed\n{2} cell(s) changed", _changeMonitor.ColumnChange, _changeMonitor.RowChange, _changeMonitor.CellChange);
                ResultLevel = DataEdit.Engine.Actions.Constant.Execution.MessageLevel.Success;

                // The current selection is stored with the capture in the returned
                // ActionCaptureGridChange.
                return new ActionCaptureGridChange(this, context, currentSelection, _editCapture);
            }
            else
            {
                ResultMessage = @"No changes made";

                return null;
            }
        }

        /// <summary>
        /// Requires CanEditAll, which rejects a busy presenter and a read-only or saving document,
        /// and at least one column and one row in the view.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.CanEditAll())
            {
                return false;
            }

            View loadedData = context.Presenter.DocumentView.DataView;
            return (loadedData.Columns.Count > 0) && (loadedData.Rows.Count > 0);
        }
    }
}
