/*
 * Splits the text of one source column into several target columns at a split token, inside one
 * edit capture so the whole change can be undone together. ExecuteAsync first settles the targets:
 * existing columns passed in are reused, and names become new columns inserted in sequence to the
 * right of the source column. It then walks every view row and distributes the split pieces, one
 * per column, from the left or the right, packing leftover pieces into the far column. Execute
 * runs afterwards and turns the capture stored by ExecuteAsync into the undoable grid change and
 * result message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.Text.Parsing.Splitter.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;

namespace DataEdit.Engine.Actions.Direct.EditColumn
{
    /* != Column Split INLINE ======================================================================== */
    /// <summary>
    /// Split a column into one or more constuent columns
    /// </summary>
    public class CmdActionColumnSplitChar : CmdActionAsyncInlineBase
    {
        #region == members =========================================================================

        /// <summary>
        /// Capture returned by EndCapture at the end of ExecuteAsync; Execute builds the undo item
        /// from it and returns null while it is unset.
        /// </summary>
        IEditCapture _editCapture;
        /// <summary>
        /// Number of target columns from the last run, counting reused and new columns alike,
        /// reported by Execute as "n column(s) split".
        /// </summary>
        int _columnsSplit;
        #endregion
        #region == defaults ========================================================================

        /// <summary>
        /// Create command instance with default values
        /// </summary>
        public CmdActionColumnSplitChar() : base()
        {
            // initilise type
            StructureChange = true;

            // By default empty pieces are kept and only the text between tokens is written,
            // without the token itself.
            SkipEmpty = false;
            KeepToken = false;
        }
        #endregion
        #region == properties ======================================================================

        /// <summary>
        /// Gets or sets the source column to split
        /// </summary>
        public Column SplitColumn { set; get; }

        /// <summary>
        /// Gets or sets the character splitter
        /// </summary>
        public ISplitterToken SplitOn { set; get; }

        /// <summary>
        /// Gets or sets whether to split left to right (else right to left and !SkipEmpty)
        /// </summary>
        public bool LeftToRight { set; get; }

        /// <summary>
        /// Gets or sets whether to skip empty values in the split
        /// </summary>
        public bool SkipEmpty { set; get; }

        /// <summary>
        /// Gets or sets whether to keep the token
        /// </summary>
        public bool KeepToken { set; get; }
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
            object[] columns;

            view = context.Presenter.DocumentView.DataView;
            // Each element is either an existing Column to reuse or a name for a new column; an
            // element that is neither gets the name "New Split Column".
            columns = objParams.GetParameter<object[]>(null);

            List<Column> splitColumns = new List<Column>();
            int count = 0;
            Column colLast;
            string colName;
            if (columns == null || columns.Length == 0)
            {
                return;
            }

            // Column inserts and every cell write fall inside this one capture, which is closed at
            // the end of ExecuteAsync.
            view.Source.BeginCapture();
            try
            {
                view.Source.Columns.BeginEdit();

                // Seeding colLast with the source column places the first new column straight
                // after it, and each later new column after the previous target; e.g. source at
                // index 2 with names "A","B" gives A at 3 and B at 4.
                colLast = SplitColumn;
                for (; count < columns.Length; count++)
                {
                    Column colTest = columns[count] as Column;
                    if (colTest != null)
                    {
                        // keep existing columns
                        splitColumns.Add(colTest);
                    }
                    else
                    {
                        int index = view.Source.Columns.IndexOf(colLast) + 1;

                        colName = columns[count] as string;
                        colName = String.IsNullOrEmpty(colName) ? "New Split Column" : colName;
                        splitColumns.Add(view.Source.Columns.InsertNextName(index, colName));
                    }
                    colLast = splitColumns[splitColumns.Count - 1];
                }
            }
            finally
            {
                // Ending the column edit in finally closes it even when an insert throws.
                view.Source.Columns.EndEdit();
            }
            _columnsSplit = splitColumns.Count;

            // final column
            int indexFinal = splitColumns.Count - 1;

            // Progress is measured in view rows, matching the loop below.
            monitor.Initialise("Column Split - Character", view.Rows.Count);
            monitor.SetMessageTemplate("Splitting row <%TaskPosition%> of <%TaskSize%>");

            StringBuilder sbLeftOver = new StringBuilder();
            // Rows are read through the view, so the loop limit comes from the view rows.
            for (int i = 0; i < view.Rows.Count && monitor.Running; i++)
            {
                Row row = view.Rows[i];
                string cellValue = row[SplitColumn];

                sbLeftOver.Length = 0;  // clear the previous section

                SplitItem[] splitItems;
                // Empty pieces are dropped only when tokens are not kept, because with KeepToken
                // an item with an empty Value still carries its token; the filter applies in both
                // split directions.
                if (SkipEmpty && !KeepToken)
                {
                    // remove empties
                    splitItems = SplitOn.SplitToken(cellValue).Where(item => !String.IsNullOrEmpty(item.Value)).ToArray();
                }
                else
                {
                    // keep empties
                    splitItems = SplitOn.SplitToken(cellValue).ToArray();
                }

                // split on
                if (LeftToRight)
                {
                    // Left to right, each target column except the last takes one piece in order,
                    // and every remaining piece is joined into the last column; e.g. pieces
                    // a,b,c,d over three columns give a, b, and c then d joined with d's token.
                    // The last column is always overwritten, with an empty string when there is no
                    // remainder, while middle columns that get no piece keep their old values.
                    int itemLeft = 0;
                    int colLeft = 0;
                    for (; itemLeft < splitItems.Length; itemLeft++)
                    {
                        SplitItem splitItem = splitItems[itemLeft];
                        if (colLeft < indexFinal)
                        {
                            if (KeepToken)
                            {
                                // use full token value
                                row[splitColumns[colLeft]] = splitItem.TokenValue;
                            }
                            else
                            {
                                // set column value
                                row[splitColumns[colLeft]] = splitItem.Value;
                            }
                            colLeft++;
                        }
                        else
                        {
                            // push whats left to the end
                            if (sbLeftOver.Length > 0 || KeepToken)
                            {
                                // Without KeepToken the first leftover goes in as its bare Value,
                                // and each later one is preceded by its Token; with KeepToken
                                // every leftover is preceded by its Token.
                                sbLeftOver.Append(splitItem.Token);
                            }
                            sbLeftOver.Append(splitItem.Value);
                        }
                    }
                    // add any left overs
                    row[splitColumns[indexFinal]] = sbLeftOver.ToString();
                }
                else
                {
                    // Right to left mirrors the above: pieces are taken from the end, the last
                    // columns filled first, and column 0 collects whatever is left.
                    int itemLeft = splitItems.Length - 1;
                    int colLeft = splitColumns.Count - 1;
                    for (; itemLeft >= 0; itemLeft--)
                    {
                        SplitItem splitItem = splitItems[itemLeft];
                        // Column 0 is reserved for the remainder, so only columns at index 1 and
                        // above take single pieces.
                        if (colLeft > 0)
                        {
                            if (KeepToken)
                            {
                                // use full token value
                                row[splitColumns[colLeft]] = splitItem.TokenValue;
                            }
                            else
                            {
                                // set column value
                                row[splitColumns[colLeft]] = splitItem.Value;
                            }
                            colLeft--;
                        }
                        else
                        {
                            // push whats left to the end
                            sbLeftOver.Insert(0, splitItem.Value);
                            // Inserting Value and then Token at position 0 puts Token+Value in
                            // front of the text already gathered, keeping the pieces in their
                            // original order; here every leftover piece keeps its Token, including
                            // the first one.
                            sbLeftOver.Insert(0, splitItem.Token);
                        }
                    }
                    // add any left overs
                    row[splitColumns[0]] = sbLeftOver.ToString();
                }
                monitor.UpdateProgress(i + 1);
            }
            // The capture is closed even when the monitor stopped early, so rows already split
            // stay in it and can be undone.
            _editCapture = view.Source.EndCapture();
        }
        /// <summary>
        /// Succeeds only when ExecuteAsync produced a capture and at least one target column.
        /// </summary>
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
                ResultMessage = "No columns split";
                return null;
            }
        }

        /// <summary>
        /// With a non-empty Column[] parameter only rows are needed; otherwise the view must have
        /// both columns and rows.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.CanEditAll())
                return false;
            View view = context.Presenter.DocumentView.DataView;
            Column[] columns = objParams.GetParameter<Column[]>(null);
            return columns != null && columns.Length > 0 ? view.Rows.Count > 0 : view.Columns.Count > 0 && view.Rows.Count > 0;
        }
        #endregion
    }
}
