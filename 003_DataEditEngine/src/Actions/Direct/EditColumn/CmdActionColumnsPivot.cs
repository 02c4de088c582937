using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Architecture.Interface;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.EditColumn
{
    /* != Column Pivot =============================================================================== */
    /// <summary>
    /// Pivot the document on one or more columns of a repeating sequence
    /// </summary>
    public class CmdActionColumnsPivot : CmdActionAsyncInlineBase
    {
        #region == members =========================================================================

        /// <summary>
        /// Edit record from EndCapture; Execute turns it into the undo item only when it is set and
        /// rows were added.
        /// </summary>
        IEditCapture _editCapture;
        int _rowsPivot;
        #endregion
        #region == defaults ========================================================================

        /// <summary>
        /// Create command instance with default values
        /// </summary>
        public CmdActionColumnsPivot() : base()
        {
            // initilise type
            StructureChange = true;

            // Defaults: every produced row gets the kept columns, empty slices are skipped and the
            // pivoted source columns are removed afterwards.
            CopySource = true;
            SkipEmpty = true;
            DeleteSource = true;
        }
        #endregion
        #region == properties ======================================================================

        /// <summary>
        /// Gets or sets the configuration for the pivot
        /// </summary>
        public ColumnPivotGroup[] Groups { set; get; }

        /// <summary>
        /// Gets or sets whether to copy the pivoted rows
        /// </summary>
        public bool CopySource { set; get; }

        /// <summary>
        /// Gets or sets whether skip empty values in the source columns
        /// </summary>
        public bool SkipEmpty { set; get; }

        /// <summary>
        /// Gets or sets whether to delete the pivoted column sets
        /// </summary>
        public bool DeleteSource { set; get; }
        #endregion
        #region == execution =======================================================================

        /// <summary>
        /// Execute the command
        /// </summary>
        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            if (!context.CheckContextViewAsync())
                return;

            // get current selection
            View viewData = context.Presenter.DocumentView.DataView;
            Table tabData = viewData.Source;

            int rowsProcessed = 0;
            int rowsLast = viewData.Rows.Count - 1;
            int rowsCounted = 0;
            int i, r;

            // progress monitor
            monitor.Initialise("Column Pivot", viewData.Rows.Count - 0);
            monitor.SetMessageTemplate("Processing row <%TaskPosition%> of <%TaskSize%>");

            // create (empty) destination columns (and determine keep columns)
            Column[] columnsSource = Groups.SelectMany(grp => grp.Sources).Select(col => col.Column).Where(col => col != null).Distinct().ToArray();
            Column[] columnsKeep;
            if (DeleteSource)
            {
                // Kept columns are every table column not named in any group, so the pivot sources
                // are not copied into the new rows.
                columnsKeep = tabData.Columns.Where(col => Array.IndexOf(columnsSource, col) == -1).ToArray();
            } 
            else
            {
                // keep all columns
                columnsKeep = tabData.Columns.ToArray();
            }

            // destination pivot columns
            Column[] columnsDest = new Column[Groups.Length];

            // source slice data
            Row rowSource;
            Row rowDest;
            int rowShift;
            string[] sourceValues = new string[Groups.Length];

            // determine the maximum number of row replicats
            int sourcePositionMax = Groups.Max(grp => grp.Sources.Length);

            // All row inserts, cell writes and column deletes between BeginCapture and EndCapture
            // form one undoable change.
            tabData.BeginCapture();
            try
            {
                // create destination columns
                int columnIndex = columnsSource.Max(col => col.Ordinal) + 1;
                tabData.Columns.BeginEdit();
                for (i = 0; i < Groups.Length; i++)
                {
                    // create column for the data group
                    string columnName = Groups[i].Name;
                    // Groups with no name still get a column, under a default name that
                    // InsertNextName may make unique.
                    columnName = String.IsNullOrEmpty(columnName) ? "New Pivot Column" : columnName;
                    columnsDest[i] = tabData.Columns.InsertNextName(columnIndex, columnName);
                    columnIndex++;
                }
            }
            finally
            {
                tabData.Columns.EndEdit();
            }

            // split individual rows
            for (; rowsProcessed <= rowsLast && monitor.Running; rowsProcessed++)
            {
                // get initial row for this dataset
                rowSource = viewData.Rows[rowsProcessed];

                // Do we have any data in a slice
                rowShift = 0;
                // Positions run up to the longest group; shorter groups give null for the missing
                // positions, as FetchSlice shows.
                for (int sourcePosition = 0; sourcePosition < sourcePositionMax; sourcePosition++)
                {
                    // retrieve slice data
                    if (FetchSlice(sourcePosition, Groups, rowSource, sourceValues) || !SkipEmpty)
                    {
                        // create new dataset row on first run
                        if (rowShift > 0)
                        {
                            // The first kept slice reuses the source row, and each later one is
                            // inserted straight below it in the view.
                            rowDest = tabData.CreateRow();
                            viewData.Rows.Insert(rowsProcessed + rowShift, rowDest);
                        }
                        else
                        {
                            rowDest = rowSource;
                        }

                        // store pivot data values
                        for (i = 0; i < Groups.Length; i++)
                        {
                            rowDest[columnsDest[i]] = sourceValues[i];
                        }

                        // copy non-pivot data
                        if (CopySource)
                        {
                            for (r = 0; r < columnsKeep.Length; r++)
                            {
                                // Copies from the source row onto itself for the first slice;
                                // later rows get the kept values repeated.
                                rowDest[columnsKeep[r]] = rowSource[columnsKeep[r]];
                            }
                        }

                        // count ops
                        rowShift++;
                        _rowsPivot++;
                    }
                }

                // shift for next row (if needed)
                if (rowShift > 0)
                {
                    // Skips past the inserted rows so they are not pivoted again. Example: a row
                    // giving 3 slices moves rowsProcessed and rowsLast on by 2, and the loop's ++
                    // reaches the next original row.
                    rowsProcessed += rowShift - 1;
                    rowsLast += rowShift - 1;
                }

                // update progress monitor
                monitor.UpdateProgress(rowsCounted + 1);
                rowsCounted++;
            }

            // delete pivoted columns
            if (DeleteSource && monitor.Running)
            {
                // Source columns go only after every row is written, because the loop still reads
                // them; a cancelled run keeps them.
                tabData.ColumnsDelete(columnsSource);
            }
            // EndCapture runs even when cancelled, so rows already pivoted stay part of the undo
            // record.
            _editCapture = tabData.EndCapture();
        }
        /// <summary>
        /// Runs after ExecuteAsync and wraps its capture; the count includes the reused source
        /// rows, not only inserted ones.
        /// </summary>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // get current selection
            if (_editCapture != null && _rowsPivot > 0)
            {
                CellSelection cellSelection = context.Presenter.Selection;

                ResultMessage = String.Format("{0} row(s) added", _rowsPivot);
                ResultLevel = MessageLevel.Success;

                return new ActionCaptureGridChange(this, context, cellSelection, this._editCapture);
            }
            else
            {
                ResultMessage = "No rows added";
                return null;
            }
        }

        /// <summary>
        /// Determines of the command is executable
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.CanEditAll())
                return false;

            View view = context.Presenter.DocumentView.DataView;
            return view.Rows.Count > 0;
        }
        /// <summary>
        /// Fills sourceValues for one position and returns true when at least one column-backed
        /// value is non-empty. Tag-only values never count, so a slice holding only tags is treated
        /// as empty.
        /// </summary>
        bool FetchSlice(int sourcePosition, ColumnPivotGroup[] groups, Row rowSource, string[] sourceValues)
        {
            bool sourceAny = false;
            for (int i = 0; i < groups.Length; i++)
            {
                // default to nothing
                sourceValues[i] = null;

                // allow tag data regardless)
                ColumnPivotSource source;
                bool tag = true;
                if (sourcePosition < groups[i].Sources.Length)
                {
                    source = groups[i].Sources[sourcePosition];
                    if (source.Column != null)
                    {
                        sourceValues[i] = rowSource[source.Column];
                    }
                    else
                    {
                        sourceValues[i] = source.Tag;
                        // A tag stands in for a column, so it is stored but excluded from the
                        // emptiness test.
                        tag = false;
                    }
                }

                // Check if any non-tag values
                if (tag && !sourceAny)
                {
                    sourceAny = !String.IsNullOrEmpty(sourceValues[i]);
                }
            }
            return sourceAny;
        }
        #endregion
    }
}
