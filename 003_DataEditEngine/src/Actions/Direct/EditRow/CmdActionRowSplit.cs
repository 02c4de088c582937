using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.Actions.Direct.EditRow
{
    /// <summary>This class represents an action to create multiple rows from a string split over a cell.</summary>
    public class CmdActionRowSplit : CmdActionAsyncInlineBase
    {
        private IEditCapture _editCapture;
        /// <summary>
        /// Counts split cells, not rows created; a row split in two columns counts twice.
        /// </summary>
        private int _rowsSplit;

        /// <summary>Initializes a new instance of the CmdActionRowSplit class.</summary>
        public CmdActionRowSplit()
        {
            // defaults
            ApplyScope = EditScope.Document;
            CopyNew = false;
        }

        /// <summary>Gets or sets the scope of the action.</summary>
        public EditScope ApplyScope { get; set; }

        /// <summary>Gets or sets the column source containing the split values.</summary>
        public Column[] SplitColumns { get; set; }

        /// <summary>Gets or sets the split marker (token).</summary>
        public ISplitterToken SplitOn { get; set; }

        /// <summary>Gets or sets whether to copy the original source data to new rows created.</summary>
        public bool CopyNew { get; set; }

        /// <summary>Gets or sets whether to keep the token at the end of a split (if a found token).</summary>
        public bool KeepToken { get; set; }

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
            // Counts original rows only, so progress tracks the starting size while inserted rows
            // are skipped.
            int position = 0;
            List<Column> listCopy = new List<Column>();

            int positionStart;
            int positionFinish;
            Row rowTest;
            List<string> listSplit = new List<string>();
            if (ApplyScope == EditScope.Selection)
            {
                positionStart = context.Presenter.Selection.Bounds.TopRow;
                positionFinish = context.Presenter.Selection.Bounds.BottomRow;
            }
            else
            {
                positionStart = 0;
                positionFinish = viewRef.Rows.Count - 1;
            }

            monitor.Initialise("Row Split", positionFinish - positionStart + 1);
            monitor.SetMessageTemplate("Splitting row <%TaskPosition%> of <%TaskSize%>");

            listCopy.AddRange(viewRef.Source.Columns);
            // Non-split columns are matched by ID and are the ones copied to new rows when CopyNew
            // is set.
            listCopy.RemoveAll(
                    col =>
                    SplitColumns.Any(
                            split =>
                            split.ID == col.ID
                        )
                );

            // capture the edit data
            viewRef.Source.BeginCapture();

            int addRow;
            Row rowNew;
            while ((positionStart <= positionFinish) && (monitor.Running == true))
            {
                rowTest = viewRef.Rows[positionStart];
                addRow = 0;
                foreach (Column colSplit in SplitColumns)
                {
                    // listSplit is reused between cells and holds the parts of the last successful
                    // split.
                    if (Search.CleanSplit(rowTest[colSplit], SplitOn, KeepToken, listSplit) == true)
                    {
                        int split = 0;
                        foreach (string entry in listSplit)
                        {
                            // check if existing
                            if (split > addRow)
                            {
                                // create new in position
                                rowNew = viewRef.Source.CreateRow();

                                // copy other cell values?
                                if (CopyNew == true)
                                {
                                    foreach (Column colCopy in listCopy)
                                        rowNew[colCopy] = rowTest[colCopy];
                                }

                                // New rows go directly below the original, e.g. parts "a;b;c" fill
                                // the original row and two inserted below it.
                                viewRef.Rows.Insert(positionStart + split, rowNew);
                                addRow++;
                            }

                            rowNew = viewRef.Rows[positionStart + split];
                            // Each part overwrites its column in the original or follow-on row;
                            // the first part replaces the source text.
                            rowNew[colSplit] = entry;
                            split++;
                        }

                        _rowsSplit += 1;
                    }
                }

                positionStart += addRow;
                // The end bound moves with inserted rows so the original range is still fully
                // scanned.
                positionFinish += addRow;
                monitor.UpdateProgress(position + 1);
                position += 1;
                // Skips the rows inserted for this row so their parts are not split again.
                positionStart++;
            }

            // create change
            _editCapture = viewRef.Source.EndCapture();
        }

        /// <summary>Executes the command using the specified context.</summary>
        /// <param name="context">An ActionContext object containing the current context.</param>
        /// <param name="objParams">The parameters associated with the action or null.</param>
        /// <returns>An ActionCapture object containing the change made to the grid.</returns>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if ((_editCapture != null) && (_rowsSplit > 0))
            {
                // create change
                CellSelection selectionCapture = context.Presenter.Selection;
                ResultMessage = $"{_rowsSplit} row(s) split";
                ResultLevel = MessageLevel.Success;
                return new ActionCaptureGridChange(this, context, selectionCapture, _editCapture);
            }

            // With no split made, null is returned so no undo entry is recorded.
            ResultMessage = "No rows split";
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
            return viewRef.Rows.Count > 0;
        }
    }
}
