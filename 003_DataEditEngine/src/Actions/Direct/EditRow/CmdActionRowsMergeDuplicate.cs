using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Implementation.TableObject;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>This class represents an action to merge all duplicate rows.</summary>
    public class CmdActionRowsMergeDuplicate : CmdActionAsyncInlineBase
    {
        /// <summary>
        /// Filled by ExecuteAsync only when duplicates were found; Execute needs it to build the
        /// undo entry.
        /// </summary>
        private IEditCapture _editCapture;
        /// <summary>
        /// Counts merged rows written back, so it can be less than the group count if the
        /// write-back is cancelled.
        /// </summary>
        private int _rowsMerged;
        private readonly CultureInfo _ciCalcRegion = CultureInfo.CurrentCulture;

        /// <summary>Initializes a new instance of the CmdActionRowsMergeDuplicate class.</summary>
        public CmdActionRowsMergeDuplicate()
        {
            ApplyScope = EditScope.Document;
            MatchCase = false;
            IgnoreSymbols = false;
        }

        /// <summary>Gets or sets the area over which the action is to be applied.</summary>
        public EditScope ApplyScope { get; set; }

        /// <summary>Gets or sets whether to match the case when comparing rows.</summary>
        public bool MatchCase { get; set; }

        /// <summary>Gets or sets whether to ignore symbols when comparing rows.</summary>
        public bool IgnoreSymbols { get; set; }

        /// <summary>Gets or sets the separator to place between merged cell values.</summary>
        public string Separator { get; set; }

        /// <summary>Prepares asynchronously.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <param name="monitor">The Monitor to be used for asynchronous activities.</param>
        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            // context - check
            if (!ActionHelper.CheckContextViewAsync(context))
                return;

            View viewRef = context.Presenter.DocumentView.DataView;
            Column[] columnsCheck = objParams.GetParameter<Column[]>(null);
            ObjectTable templateTable = new ObjectTable();
            // Later duplicates of a key, removed once the merged values are all written back; the
            // first row of each key is kept.
            List<Row> listMerge = new List<Row>();

            // have columns to check?
            if ((columnsCheck == null) || (columnsCheck.Length == 0))
                return;

            RowAccessor accessorCmp = new RowAccessor(columnsCheck, MatchCase, IgnoreSymbols, _ciCalcRegion);

            int position;
            int rowFinish;
            // initialise
            if (ApplyScope == EditScope.Selection)
            {
                position = context.Presenter.Selection.Bounds.TopRow;
                rowFinish = context.Presenter.Selection.Bounds.BottomRow;
            }
            else
            {
                position = 0;
                rowFinish = viewRef.Rows.Count - 1;
            }

            monitor.Initialise("Merge Duplicate Rows", rowFinish - position + 1);
            monitor.SetMessageTemplate("Scanning row <%TaskPosition%> of <%TaskSize%>");

            List<Column> listMergeColumn = new List<Column>();
            listMergeColumn.AddRange(viewRef.Source.Columns);
            // Every source column that is not a key column has its values joined across
            // duplicates.
            listMergeColumn.RemoveAll(item => Array.IndexOf(columnsCheck, item) != -1);

            // The scratch table mirrors the source columns so merged values can be keyed by the
            // same Column objects.
            templateTable.Columns.SetFrom(viewRef.Source.Columns);

            Dictionary<RowCompRef, int> mapCompare = new Dictionary<RowCompRef, int>();
            // find row duplicates
            int posNew = 0;

            Row row;
            RowCompRef compRow;
            char[] trimTokens = new char[] { ' ', '\t' };

            string value;
            ObjectRow newRow;
            object oldValue;
            List<string> listItems;
            while ((position <= rowFinish) && (monitor.Running == true))
            {
                row = viewRef.Rows[position];
                // Rows with equal key values under the case and symbol settings map to the same
                // dictionary entry.
                compRow = new RowCompRef(accessorCmp, row);
                if (mapCompare.TryGetValue(compRow, out posNew) == false)
                {
                    // no duplicate found > create new
                    newRow = templateTable.CreateRow(row);

                    // copy compared columns
                    foreach (Column col in columnsCheck)
                        newRow[col] = row[col];

                    posNew = templateTable.Rows.Add(newRow);
                    // The first row seen for a key becomes the merge target for all later
                    // duplicates.
                    mapCompare.Add(compRow, posNew);
                }
                else
                {
                    // queue for delete
                    listMerge.Add(row);

                    // set new row to add to
                    newRow = templateTable.Rows[posNew];
                }

                // update values for new
                foreach (Column col in listMergeColumn)
                {
                    value = row[col];
                    // found value
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        // Only spaces and tabs are trimmed, so values that differ only in that
                        // padding count as one.
                        value = value.Trim(trimTokens);

                        oldValue = newRow[col];
                        // not set yet
                        if (oldValue == null)
                        {
                            // A cell holds a string until a second value arrives, then becomes a
                            // list of distinct values.
                            newRow[col] = value;
                        }
                        else
                        {
                            // detect if multiple found already created
                            listItems = oldValue as List<string>;
                            if (listItems == null)
                            {
                                // convert to multiple - create new
                                listItems = new List<string>();
                                // check to add existing
                                if (oldValue is string valueSet)
                                {
                                    if (string.IsNullOrEmpty(valueSet) == false)
                                        listItems.Add(valueSet);
                                }

                                // Existing value is carried into the list so the first row's value
                                // keeps its first place.
                                newRow[col] = listItems;
                            }

                            // add new value, if not found
                            if (listItems.Contains(value) == false)
                                listItems.Add(value);
                        }
                    }
                }

                position += 1;
                monitor.UpdateProgress(position + 1);
            }

            // found rows to merge, and the scan not cancelled?
            if ((listMerge.Count > 0) && (monitor.Running == true))
            {
                CellSelection selection = context.Presenter.Selection;
                StringBuilder builder = new StringBuilder();
                monitor.Initialise("Merge Duplicate Rows", templateTable.Rows.Count);
                monitor.SetMessageTemplate("Merging row <%TaskPosition%> of <%TaskSize%>");

                // capture the edit data
                viewRef.Source.BeginCapture();

                // copy the merged values back
                foreach (ObjectRow rowCopy in templateTable.Rows)
                {
                    // Kept rows are located by the ID copied from their source row, so their
                    // position does not matter.
                    row = viewRef.Rows.FindID(rowCopy.ID);
                    foreach (Column col in viewRef.Source.Columns)
                    {
                        oldValue = rowCopy[col];
                        listItems = oldValue as List<string>;
                        // check for multiple
                        if (listItems != null)
                        {
                            StringBuilderExtensions.Append(builder, listItems, Separator);
                            oldValue = builder.ToString();
                            // Builder is reset so values do not leak into the next cell.
                            builder.Length = 0;
                        }

                        // Lists were joined above, so every cell is written back as text.
                        row[col] = (oldValue as string);
                    }

                    _rowsMerged += 1;
                    monitor.UpdateProgress(_rowsMerged + 1);

                    // cancelling?
                    if (monitor.Running == false)
                        break;
                }

                // remove the merge queued ones
                if (monitor.Running == true)
                    viewRef.Rows.RemoveBlock(listMerge);

                // create change
                _editCapture = viewRef.Source.EndCapture();
            }
        }

        /// <summary>Executes the command using the specified context.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>An ActionCapture object containing the change made to the grid.</returns>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if ((_editCapture != null) && (_rowsMerged > 0))
            {
                CellSelection selection = context.Presenter.Selection;
                ResultMessage = $"{_rowsMerged} row(s) merged";
                return new ActionCaptureGridChange(this, context, selection, _editCapture);
            }

            ResultMessage = "No rows merged";
            return null;
        }

        /// <summary>Gets whether can execute with the specified parameters.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>true if the action can be executed; false otherwise.</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
                return false;

            View viewRef = context.Presenter.DocumentView.DataView;
            Column[] columnsCheck = objParams.GetParameter<Column[]>(null);
            if ((columnsCheck == null) || (columnsCheck.Length == 0))
                return false;
            return viewRef.Rows.Count > 0;
        }
    }
}
