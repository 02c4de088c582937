/*
 * Applies a cell rule to header names and cell values across the selection, the current view or
 * the main view, inside one capture. ExecuteAsync renames changed headers, adds output columns for
 * rules that split a column, rewrites each changed cell and fills the split columns. It counts
 * changes in _changeCount while the source holds the capture open. Execute then turns the stored
 * capture into an ActionCaptureGridChange with a count message, so it must follow ExecuteAsync on
 * the same instance. CmdActionApplyRuleReplace is the same action under its own display name.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataEdit.Engine.DataCleanRule;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.Macro
{
    public class CmdActionApplyRule : CmdActionAsyncInlineBase
    {
        /// <summary>
        /// ExecuteAsync sets this from EndCapture; it stays null when ExecuteAsync returned before
        /// BeginCapture, which Execute reports as no change.
        /// </summary>
        private IEditCapture _editCapture;
        /// <summary>
        /// This counts renamed headers, changed cells and non-empty split parts.
        /// </summary>
        private int _changeCount;

        /// <summary>
        /// By default the action covers the whole current view, changing cell bodies but not
        /// headers.
        /// </summary>
        public CmdActionApplyRule()
        {
            ApplyScope = EditScopeMulti.Document;
            IndlcudeHeader = false;
            IndlcudeBody = true;
        }

        public EditScopeMulti ApplyScope { get; set; }

        /// <summary>
        /// When true, column names in the iterated range pass through the rule as well as the cell
        /// values.
        /// </summary>
        public bool IndlcudeHeader { get; set; }

        public bool IndlcudeBody { get; set; }

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            if (!ActionHelper.CheckContextViewAsync(context))
            {
                return;
            }

            // With both parts switched off there is nothing to process, so no capture is opened
            // and Execute reports no change.
            if (!IndlcudeHeader && !IndlcudeBody)
            {
                return;
            }

            View viewUpdate;

            // This may be null; only the split-column setup checks for that, while the header and
            // value passes hand it to the processor as it is.
            ProcessorOperationCell_Base processorCell = objParams.GetParameter<ProcessorOperationCell_Base>(null);
            int updatedExampleRows = 0;
            CellIteratorSource cellIterator;
            // Selection and Document work on the presenter's view, Selection limited to its
            // bounds; AllDocuments uses the document's main view, and any other value behaves as
            // Document.
            switch (ApplyScope)
            {
                case EditScopeMulti.Selection:
                    viewUpdate = context.Presenter.DocumentView.DataView;
                    cellIterator = new CellIteratorSource(viewUpdate, context.Presenter.Selection.Bounds);
                    break;

                default:
                case EditScopeMulti.Document:
                    viewUpdate = context.Presenter.DocumentView.DataView;
                    cellIterator = new CellIteratorSource(viewUpdate, new CellRect(viewUpdate));
                    break;

                case EditScopeMulti.AllDocuments:
                    viewUpdate = context.Document.MainView.DataView;
                    cellIterator = new CellIteratorSource(viewUpdate, new CellRect(viewUpdate));
                    break;
            }

            // The capture is opened before any edit, so header renames, new columns and cell
            // changes all land in the one capture read back in the finally block.
            viewUpdate.Source.BeginCapture();

            try
            {
                ProcessorContextRule processor = new ProcessorContextRule(viewUpdate);
                processor.CellProcessor = processorCell;
                // Progress is sized by the cell count of the bounds, and only the body loop
                // reports progress.
                monitor.Initialise("Updating Document", cellIterator.Bounds.Size);
                monitor.SetMessageTemplate("Updating cell <%TaskPosition%> of <%TaskSize%>");
                if (IndlcudeHeader)
                {
                    try
                    {
                        viewUpdate.Source.Columns.BeginEdit();
                        foreach (Column column in cellIterator.Columns())
                        {
                            string nameOld = column.Name;
                            // Row -1 and a null row mark this call as a header value rather than a
                            // cell.
                            string nameNew = processor.ProcessValue(column, null, -1, nameOld);
                            // Only a changed name is written and counted.
                            if (!nameOld.NullEquals(nameNew))
                            {
                                column.Name = nameNew;
                                _changeCount++;
                            }
                        }
                    }
                    finally
                    {
                        viewUpdate.Source.Columns.EndEdit();
                    }
                }

                // Split rules (names, URLs) leave the cell as it is and fill columns of their own,
                // added after the table's columns as a Cleaner run adds them.
                Dictionary<IColumnEx, Column[]> splitTargets = new Dictionary<IColumnEx, Column[]>();
                if (IndlcudeBody && processorCell != null)
                {
                    try
                    {
                        viewUpdate.Source.Columns.BeginEdit();
                        // ToArray snapshots the columns before Add runs, so the loop is not
                        // walking a list it grows and the new columns are not split again.
                        foreach (Column column in cellIterator.Columns().ToArray())
                        {
                            string[] names = processorCell.Rule.SplitColumnNames(column.Name).ToArray();
                            // A column gets split targets only when the rule names output columns
                            // for it and also applies to it; two names add two columns.
                            if (names.Length > 0 && processorCell.Rule.AppliesTo(column.Name))
                            {
                                // Keyed by the source column, so the body loop can find the
                                // targets from each cell's column object.
                                splitTargets[column] = names.Select(name => viewUpdate.Source.Columns.Add(name, null)).ToArray();
                                // A structural change is flagged only when columns were actually
                                // added.
                                StructureChange = true;
                            }
                        }
                    }
                    finally
                    {
                        viewUpdate.Source.Columns.EndEdit();
                    }
                }

                if (IndlcudeBody)
                {
                    // Cancelling the monitor stops the walk between cells, and the edits made so
                    // far stay in the capture.
                    cellIterator.MoveFirst();
                    while (cellIterator.IsValid() && monitor.Running)
                    {
                        Cell cellPosition = cellIterator.Position;
                        IColumnEx column = viewUpdate.Columns[cellPosition.Column];
                        IRowEx row = viewUpdate.Rows[cellPosition.Row];
                        // valueOld is kept because the split below works on the original text, not
                        // on the rule's rewritten value.
                        string valueOld = viewUpdate[row, column];
                        string valueNew = processor.ProcessValue(column, row, cellPosition.Row, valueOld);
                        if (!valueOld.NullEquals(valueNew))
                        {
                            viewUpdate[row, column] = valueNew;
                            _changeCount++;
                        }
                        if (splitTargets.TryGetValue(column, out Column[] targets))
                        {
                            // A null split result is treated as no parts, which leaves the targets
                            // unwritten.
                            string[] parts = processorCell.Rule.Split(valueOld) ?? new string[0];
                            // Parts beyond the number of targets are dropped, and targets without
                            // a part stay unset: three parts for two targets write only the first
                            // two.
                            for (int part = 0; part < targets.Length && part < parts.Length; part++)
                            {
                                viewUpdate[row, targets[part]] = parts[part];
                                // Empty parts are still written but are not counted as changes;
                                // "Ann" and "" would add 1.
                                _changeCount += string.IsNullOrEmpty(parts[part]) ? 0 : 1;
                            }
                        }

                        cellIterator.MoveNext();
                        updatedExampleRows++;
                        monitor.UpdateProgress(updatedExampleRows + 1);
                    }
                }
            }
            finally
            {
                // EndCapture is always reached, including after cancellation or a throwing rule, so
                // BeginCapture is never left unclosed.
                _editCapture = viewUpdate.Source.EndCapture();
            }
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // A capture means ExecuteAsync ran its edit passes; the result bundles it with the
            // current selection into an ActionCaptureGridChange.
            if (_editCapture != null)
            {
                CellSelection currSelection = context.Presenter.Selection;
                ResultMessage = string.Format("{0} cell(s) changed", _changeCount);
                ResultLevel = MessageLevel.Success;
                return new ActionCaptureGridChange(this, context, currSelection, _editCapture);
            }
            else
            {
                ResultMessage = "No cells changed";
                return null;
            }
        }

        /// <summary>
        /// This requires edit rights and a view with at least one row and one column, and it checks
        /// the presenter's view even for the AllDocuments scope.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }

            View viewUpdate = context.Presenter.DocumentView.DataView;
            return viewUpdate.Columns.Count > 0 && viewUpdate.Rows.Count > 0;
        }
    }

    /// <summary>
    /// DisplayName gives this subclass the name Replace; it inherits every behaviour and default of
    /// CmdActionApplyRule.
    /// </summary>
    [DisplayName("Replace")]
    public class CmdActionApplyRuleReplace : CmdActionApplyRule
    {
        public CmdActionApplyRuleReplace()
            : base()
        {
        }
    }
}
