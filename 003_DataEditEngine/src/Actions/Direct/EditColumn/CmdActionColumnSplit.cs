/*
 * Splits the text of one column into several target columns for every row of the data view.
 * ExecuteAsync runs first: it resolves or inserts the target columns, writes the split pieces into
 * each row inside one edit capture, and keeps that capture and the target count in fields. Execute
 * then reads those fields to build the grid-change result, so it only reports work after
 * ExecuteAsync has run. CanExecute is the static gate checked before the action is offered.
 */
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Text.Parsing.Splitter.Model;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Helper;

namespace DataEdit.Engine.Actions.Direct.EditColumn
{
    /// <summary>
    /// Inline asynchronous action whose fields carry state from ExecuteAsync to Execute, so one
    /// instance serves one split.
    /// </summary>
    public class CmdActionColumnSplit : CmdActionAsyncInlineBase
    {
        #region Private Fields
        /// <summary>
        /// Edits recorded between BeginCapture and EndCapture; it stays null when no target columns
        /// were supplied.
        /// </summary>
        private EditCapture _editCapture;
        /// <summary>
        /// Number of target columns used, reported in the result message.
        /// </summary>
        private int _columnsSplit;
        #endregion

        #region Construction
        public CmdActionColumnSplit()
        {
            // Set because new columns may be inserted into the source.
            this.StructureChange = true;
            this.SkipEmpty = false;
            this.KeepToken = false;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Column whose text is split; it is also the anchor after which the first new target
        /// column is inserted.
        /// </summary>
        public Column SplitColumn { get; set; }

        public ISplitterToken SplitOn { get; set; }

        /// <summary>
        /// True fills targets from the first column and gathers surplus pieces into the last; false
        /// fills from the last column and gathers the surplus into the first.
        /// </summary>
        public bool LeftToRight { get; set; }

        /// <summary>
        /// Only honoured when KeepToken is false, because the filter on the split items applies
        /// only in that case.
        /// </summary>
        public bool SkipEmpty { get; set; }

        /// <summary>
        /// When set, each filled column gets the piece's TokenValue and the gathered surplus also
        /// starts with a token.
        /// </summary>
        public bool KeepToken { get; set; }
        #endregion

        #region CmdActionAsyncInlineBase implementation
        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            if (!ActionHelper.CheckContextViewAsync(context))
            {
                return;
            }

            View view = context.Presenter.DocumentView.DataView;
            // Each entry is either an existing Column used as is or a name for a new column; a
            // null or empty array does nothing and leaves the fields unchanged.
            object[] newColumns = objParams.GetParameter<object[]>(null);
            List<Column> columnList = new List<Column>();
            int nIndex = 0;
            Column columnCurrent;
            Column columnPrevious;
            string newName;
            Row row;
            string content;
            int nLocalIndex;
            int nCount;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if ((newColumns != null) && (newColumns.Length != 0))
            {
                // Capture begins before columns are inserted, so the inserts and the cell writes
                // land in the same capture.
                view.Source.BeginCapture();
                try
                {
                    view.Source.Columns.BeginEdit();

                    // Each new column goes right after the previous target, so new columns stay in
                    // parameter order next to the split column.
                    columnPrevious = SplitColumn;

                    while (nIndex < newColumns.Length)
                    {
                        columnCurrent = newColumns[nIndex] as Column;
                        if (columnCurrent != null)
                        {
                            columnList.Add(columnCurrent);
                        }
                        else
                        {
                            // Example: with the split column at index 2 and parameters "A" and
                            // "B", A is inserted at 3 and B at 4.
                            int insertIndex = view.Source.Columns.IndexOf(columnPrevious) + 1;

                            newName = newColumns[nIndex] as string;
                            // A null or empty name falls back to the default before InsertNextName
                            // is called.
                            newName = string.IsNullOrEmpty(newName) ? "New Split Column" : newName;
                            columnList.Add(view.Source.Columns.InsertNextName(insertIndex, newName));
                        }

                        columnPrevious = columnList[columnList.Count - 1];

                        nIndex++;
                    }
                }
                finally
                {
                    // Paired with BeginEdit in a finally so the column edit closes even if an
                    // insert throws.
                    view.Source.Columns.EndEdit();
                }

                _columnsSplit = columnList.Count;
                // Index of the last target; left to right it takes the surplus, and with one
                // target every piece goes into the surplus.
                nCount = columnList.Count - 1;

                monitor.Initialise("Column Split", view.Rows.Count);
                monitor.SetMessageTemplate("Splitting row <%TaskPosition%> of <%TaskSize%>");
                // Stops early when the monitor is no longer running; rows already split keep their
                // new values in the capture.
                for (int i = 0; (i < view.Rows.Count) && monitor.Running; i++)
                {
                    row = view.Rows[i];
                    content = row[this.SplitColumn];
                    // The surplus buffer is reset for each row.
                    sb.Length = 0;

                    // Example: with SkipEmpty on and KeepToken off, pieces with an empty Value are
                    // dropped, so empty fields from adjacent separators take no column.
                    var splitItems = this.SkipEmpty && !this.KeepToken ? this.SplitOn.SplitToken(content).Where((item) => !string.IsNullOrEmpty(item.Value)).ToArray() : this.SplitOn.SplitToken(content).ToArray();

                    if(this.LeftToRight)
                    {
                        int nSplatIndex;

                        // Example with pieces v1 to v4 having tokens t1 to t4 and three targets:
                        // column 0 gets v1, column 1 gets v2, and column 2 gets v3 t4 v4.
                        for(nSplatIndex = 0, nLocalIndex = 0; nSplatIndex < splitItems.Length; nSplatIndex++)
                        {
                            SplitItem item = splitItems[nSplatIndex];

                            if(nLocalIndex < nCount)
                            {
                                if (this.KeepToken)
                                {
                                    row[columnList[nLocalIndex]] = item.TokenValue;
                                }
                                else
                                {
                                    row[columnList[nLocalIndex]] = item.Value;
                                }
                                nLocalIndex++;
                            }
                            else
                            {
                                // The token goes between gathered pieces but, without KeepToken,
                                // not before the first one.
                                if ((sb.Length > 0) || this.KeepToken)
                                {
                                    sb.Append(item.Token);
                                }
                                sb.Append(item.Value);
                            }
                        }

                        // Written even when the buffer is empty, so with fewer pieces than targets
                        // the last column is cleared while unfilled middle columns keep their old
                        // text.
                        row[columnList[nCount]] = sb.ToString();
                    }
                    else
                    {
                        int nSplatIndex;

                        // Example with pieces v1 to v4 having tokens t1 to t4 and three targets:
                        // column 2 gets v4, column 1 gets v3, and column 0 gets t1 v1 t2 v2.
                        for (nSplatIndex = splitItems.Length - 1, nLocalIndex = columnList.Count - 1; nSplatIndex >= 0; nSplatIndex--)
                        {
                            SplitItem item = splitItems[nSplatIndex];

                            if (nLocalIndex > 0)
                            {
                                if (this.KeepToken)
                                {
                                    row[columnList[nLocalIndex]] = item.TokenValue;
                                }
                                else
                                {
                                    row[columnList[nLocalIndex]] = item.Value;
                                }
                                nLocalIndex--;
                                continue;
                            }

                            // Value then token are inserted at the front, so pieces gathered in
                            // reverse come out in their original order, each preceded by its
                            // token.
                            sb.Insert(0, item.Value);
                            sb.Insert(0, item.Token);
                        }

                        row[columnList[0]] = sb.ToString();
                    }

                    monitor.UpdateProgress(i + 1);
                }
                _editCapture = view.Source.EndCapture();
            }
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // A result is only produced when ExecuteAsync left a capture and used at least one
            // target column.
            if ((_editCapture != null) && (_columnsSplit > 0))
            {
                CellSelection cellSelection = context.Presenter.Selection;

                this.ResultMessage = string.Format("{0} column(s) split", _columnsSplit);
                this.ResultLevel = MessageLevel.Success;
                // The capture is wrapped with the current selection in a grid-change capture.
                return new ActionCaptureGridChange(this, context, cellSelection, _editCapture);
            }

            this.ResultMessage = "No columns split";
            // Returning null means nothing is recorded for this run.
            return null;
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Requires that the whole document can be edited and that the view has rows.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }

            View view = context.Presenter.DocumentView.DataView;
            Column[] columns = objParams.GetParameter<Column[]>(null);

            if ((columns == null) || (columns.Length == 0))
            {
                // Without a column list, the view must also have at least one column.
                return ((view.Columns.Count > 0) && (view.Rows.Count > 0));
            }

            return (view.Rows.Count > 0);
        }
        #endregion
    }
}
