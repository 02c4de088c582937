/*
 * Splits the text of one source column into target columns by character positions, inside one edit
 * capture so the change can be undone together. Each entry of SplitPositions names or supplies its
 * target column and a start and end index; ExecuteAsync first resolves or inserts those columns,
 * then for every view row copies each range of the source text into its column. Execute runs
 * afterwards and turns the stored capture into the undoable grid change and result message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.EditColumn
{
    /* != Column Split POSITION ====================================================================== */
    /// <summary>
    /// Split a column into one or more constuent columns
    /// </summary>
    public class CmdActionColumnSplitPos : CmdActionAsyncInlineBase
    {
        #region == members =========================================================================

        /// <summary>
        /// Capture from the end of ExecuteAsync, used by Execute to build the undo item.
        /// </summary>
        IEditCapture _editCapture;
        /// <summary>
        /// Target column count from the last run, reused and new alike, for the result message.
        /// </summary>
        int _columnsSplit;
        #endregion
        #region == defaults ========================================================================

        /// <summary>
        /// Create command instance with default values
        /// </summary>
        public CmdActionColumnSplitPos() : base()
        {
            // initilise type
            StructureChange = true;
        }
        #endregion
        #region == properties ======================================================================

        /// <summary>
        /// Gets or sets the source column to split
        /// </summary>
        public Column SplitColumn { set; get; }

        /// <summary>
        /// Gets or sets splitter splitter values
        /// </summary>
        public ColumnSplitPosition[] SplitPositions { set; get; }
      #endregion
        #region == execution =======================================================================

        /// <summary>
        /// Execute the command
        /// </summary>
        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            if (!context.CheckContextViewAsync())
                return;

            View view;
            view = context.Presenter.DocumentView.DataView;

            List<Column> splitColumns = new List<Column>();
            int count = 0;
            Column colLast;
            string colName;
            // With no positions the method returns before any capture begins, so no columns are
            // added.
            if (SplitPositions == null || SplitPositions.Length == 0)
                return;

            view.Source.BeginCapture();
            try
            {
                view.Source.Columns.BeginEdit();

                colLast = SplitColumn;
                // Target columns are collected at the same index as their positions; missing ones
                // are inserted after the previous target, starting right of the source column.
                for (; count < SplitPositions.Length; count++)
                {
                    Column colTest = SplitPositions[count].TargetColumn;
                    if (colTest != null)
                    {
                        // keep existing columns
                        splitColumns.Add(colTest);
                    }
                    else
                    {
                        int index = view.Source.Columns.IndexOf(colLast ) + 1;

                        colName = SplitPositions[count].TargetName;
                        colName = String.IsNullOrEmpty(colName) ? "New Split Column" : colName;
                        splitColumns.Add(view.Source.Columns.InsertNextName(index, colName));
                    }
                    colLast = splitColumns[splitColumns.Count - 1];
                }
            }
            finally
            {
                view.Source.Columns.EndEdit();
            }
            _columnsSplit = splitColumns.Count;

            monitor.Initialise("Column Split - Position", view.Rows.Count);
            monitor.SetMessageTemplate("Splitting row <%TaskPosition%> of <%TaskSize%>");

            for (int i = 0; i < view.Rows.Count && monitor.Running; i++)
            {
                // split individual rows
                Row row = view.Rows[i];
                string cellValue = row[SplitColumn];

                // The position index doubles as the target column index, which holds because one
                // column was added per position above.
                for (int col = 0; col < SplitPositions.Length; col++)
                {
                    ColumnSplitPosition def = SplitPositions[col];
                    // Each range is cut from the full source text on its own, so ranges may
                    // overlap or leave gaps.
                    row[splitColumns[col]] = ExtractRange(cellValue, def.StartPosition, def.EndPosition);
                }
                monitor.UpdateProgress(i + 1);
            }
            _editCapture = view.Source.EndCapture();
        }
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (_editCapture != null && _columnsSplit > 0)
            {
                // get current selection
                CellSelection cellSelect = context.Presenter.Selection;

                ResultMessage = String.Format("{0} column(s) split", _columnsSplit);
                ResultLevel = MessageLevel.Success;

                return new ActionCaptureGridChange(this, context, cellSelect, _editCapture);
            }
            else
            {
                ResultMessage =  "No columns split";
                return null;
            }
        }
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.CanEditAll())
                return false;
            View view = context.Presenter.DocumentView.DataView;
            Column[] columns = objParams.GetParameter<Column[]>(null);
            return columns != null && columns.Length > 0 ? view.Rows.Count > 0 : view.Columns.Count > 0 && view.Rows.Count > 0;
        }
        /// <summary>
        /// Returns the zero-based, inclusive range from startIndex to endIndex, where a null start
        /// means 0 and a null end means the last character; e.g. "ABCDEFG" with 2 and 4 gives
        /// "CDE", and with 3 and null gives "DEFG".
        /// </summary>
        string ExtractRange(string sourceValue, int? startIndex, int? endIndex)
        {
            if (String.IsNullOrEmpty(sourceValue))
            {
                return String.Empty;
            }
            // Comparisons with a null index are false, so these two early exits apply only when
            // the needed bounds are present.
            if (startIndex >= sourceValue.Length )
            {
                // specified range not present
                return String.Empty;
            }
            if (startIndex > endIndex)
            {
                // specified range not present
                return String.Empty;
            }

            // provide range
            int start = startIndex.GetValueOrDefault(0);
            // Ends are inclusive, so the default end is the last character's index, not the
            // length.
            int end = endIndex.GetValueOrDefault(sourceValue.Length - 1);

            // sanitise range
            start = Math.Max(0, start);
            // Clamping keeps the range inside the text; e.g. "ABCDEFG" with -5 and -2 makes start
            // 0, then end max(0,-2) = 0, giving "A", and an end of 20 is cut back to 6.
            end = Math.Max(start, end);
            end = Math.Min(sourceValue.Length - 1, end);

            // extract range
            return sourceValue.Substring(start, end - start + 1);
        }
        #endregion
    }
}
