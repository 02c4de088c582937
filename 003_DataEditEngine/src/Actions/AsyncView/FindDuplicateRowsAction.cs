/*
 * Finds the rows of a table that share their values in chosen columns or, with Invert set, the
 * rows whose values no other row shares. Execute first groups every row under a RowCompRef key
 * built by a RowAccessor from the compare options. It then walks the groups and keeps either the
 * rows of groups larger than one or the rows of single-row groups. Both passes stop early once the
 * monitor is no longer running, and the chosen rows go back in the result object.
 */
using DataEdit.Engine.Actions.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeLio.Core.Text.Extensions;

namespace DataEdit.Engine.Actions.AsyncView
{
    /// <summary>
    /// Parameters class
    /// </summary>
    public class FindDuplicateRowsParams
    {
        public Table Source { get; set; }

        /// <summary>
        /// Columns whose cell values form the comparison key; they are passed to the RowAccessor
        /// that builds each RowCompRef.
        /// </summary>
        public Column[] Columns { get; set; }

        public bool MatchCase { get; set; }

        public bool IgnoreSymbols { get; set; }

        /// <summary>
        /// When true, rows the RowAccessor reports as empty are left out of every group, so they
        /// never appear in either result.
        /// </summary>
        public bool IgnoreEmpty { get; set; }

        /// <summary>
        /// When true, the result holds the rows whose key occurs once, instead of every row whose
        /// key occurs more than once.
        /// </summary>
        public bool Invert { get; set; }
    }

    /// <summary>
    /// Results class
    /// </summary>
    public class FindDuplicateRowsResult
    {
        /// <summary>
        /// Null when the source table has no columns; otherwise the matching rows, which may be an
        /// empty array.
        /// </summary>
        public Row[] Result { get; set; }
    }

    /// <summary>
    /// Async action
    /// </summary>
    public class FindDuplicateRowsAction : IAsynAction<FindDuplicateRowsParams, FindDuplicateRowsResult>
    {
        /// <summary>
        /// Set at the start of Execute and read by RowsCompileDuplicates, so Execute must assign it
        /// before grouping starts.
        /// </summary>
        private Table _viewSource;

        public void Initialise(Monitor<FindDuplicateRowsParams, FindDuplicateRowsResult> monitor)
        {
        }

        public void Execute(Monitor<FindDuplicateRowsParams, FindDuplicateRowsResult> monitor)
        {
            Dictionary<RowCompRef, List<Row>> dictResult;
            Row[] rowsDuplicate = null;

            this._viewSource = monitor.Parameter.Source;

            // A table with no columns skips both passes and leaves the result null.
            if (this._viewSource.Columns.Count > 0)
            {
                monitor.Initialise(this._viewSource.Rows.Count);
                monitor.SetMessageTemplate("Duplicate - checking row <%TaskPosition%>");

                // Find all the key matching rows
                dictResult = this.RowsCompileDuplicates(monitor.Parameter.Columns, monitor);

                monitor.Initialise(this._viewSource.Rows.Count);
                monitor.SetMessageTemplate("Duplicate - compiling results");

                // Add the results to the view
                if (monitor.Parameter.Invert)
                {
                    // Example: with keys A, B, A, C for rows 0 to 3 the groups are A:[0,2], B:[1],
                    // C:[3]. Inverted, rows 1 and 3 are returned; otherwise rows 0 and 2 are.
                    // ToArray drives the lazy iterator to its end here.
                    rowsDuplicate = this.RowsExtractUnique(dictResult, monitor).ToArray();
                }
                else
                {
                    rowsDuplicate = this.RowsExtractDuplicates(dictResult, monitor).ToArray();
                }
            }

            monitor.Result = new FindDuplicateRowsResult
            {
                Result = rowsDuplicate
            };

            monitor.SetMessageTemplate("Duplicate - complete");
        }

        public void Abandon()
        {

        }

        /// <summary>
        /// Group the rows by their values in the compared columns
        /// </summary>
        /// <param name="acolSource">the columns to be compared</param>
        /// <param name="monitor">the progress monitor holding the comparison options</param>
        /// <returns> a dictionary of matching rows</returns>
        private Dictionary<RowCompRef, List<Row>> RowsCompileDuplicates(Column[] acolSource, Monitor<FindDuplicateRowsParams, FindDuplicateRowsResult> monitor)
        {
            Dictionary<RowCompRef, List<Row>> dictResult = new Dictionary<RowCompRef, List<Row>>();
            List<Row> listMatch;
            RowAccessor accessor = new RowAccessor(acolSource, monitor.Parameter.MatchCase, monitor.Parameter.IgnoreSymbols, CultureInfo.CurrentCulture);
            RowCompRef compRef;
            int nStart = 0;
            Row rowCurrent;
            bool skipEmpty = monitor.Parameter.IgnoreEmpty;

            while ((nStart < this._viewSource.Rows.Count) && monitor.Running)
            {
                rowCurrent = this._viewSource.Rows[nStart];

                // Empty rows are grouped like any other unless IgnoreEmpty is set, and a skipped
                // row still advances the progress count.
                if ((!skipEmpty) || (!accessor.IsRowEmpty(rowCurrent)))
                {
                    // Rows with equal keys under RowCompRef's equality land in the same list in
                    // table order. The first row with a new key creates a list sized for one
                    // entry.
                    compRef = new RowCompRef(accessor, rowCurrent);

                    if (!dictResult.TryGetValue(compRef, out listMatch))
                    {
                        listMatch = new List<Row>(1);
                        dictResult.Add(compRef, listMatch);
                    }

                    listMatch.Add(rowCurrent);
                }
                
                nStart++;
                monitor.UpdateProgress(nStart);
            }

            return dictResult;
        }

        private IEnumerable<Row> RowsExtractDuplicates(Dictionary<RowCompRef, List<Row>> dictResult, Monitor<FindDuplicateRowsParams, FindDuplicateRowsResult> monitor)
        {
            foreach (var kvp in dictResult)
            {
                // Every row of a repeated key is returned, the first occurrence included, so a key
                // seen three times adds three rows.
                if (kvp.Value.Count > 1)
                {
                    for (int nRow = 0; nRow < kvp.Value.Count; nRow++)
                    {
                        yield return kvp.Value[nRow];
                    }
                }

                // Checked after each group, so cancelling ends the sequence and the result holds
                // only the rows yielded so far.
                if (!monitor.Running)
                {
                    break;
                }
            }
        }

        private IEnumerable<Row> RowsExtractUnique(Dictionary<RowCompRef, List<Row>> dictResult, Monitor<FindDuplicateRowsParams, FindDuplicateRowsResult> monitor)
        {
            foreach (var kvp in dictResult)
            {
                if (kvp.Value.Count == 1)
                {
                    yield return kvp.Value[0];
                }

                if (!monitor.Running)
                {
                    break;
                }
            }
        }
    }
}
