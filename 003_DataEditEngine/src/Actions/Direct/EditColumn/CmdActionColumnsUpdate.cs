using System;
using System.Collections.Generic;
using System.Linq;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.ActionUndoStructure.Helper;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataEdit.Engine.Actions.Constant.Execution;

namespace DataEdit.Engine.Actions.Direct.EditColumn
{
    /* != Column Update ============================================================================== */
    /// <summary>
    /// Update the complete columnset in the view
    /// </summary>
    public class CmdActionColumnsUpdate : CmdActionBase
    {
        #region == defaults ========================================================================

        /// <summary>
        /// Create command instance with default values
        /// </summary>
        public CmdActionColumnsUpdate() : base()
        {
            // initilise type
            StructureChange = true;

            // Column layout changes also reload the document configuration.
            RefreshConfiguration = true;
            NewColumns = null;
        }
        #endregion
        #region == properties ======================================================================

        /// <summary>
        /// Gets or sets the new columns to apply
        /// </summary>
        public List<ColumnSchemaEdit> NewColumns { get; set; }
        #endregion
        #region == execution =======================================================================

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>Undo item for if command execution was successful</returns>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
                return null;
            if (NewColumns == null)
                return null;

            View view;
            CellSelection cellSelect;
            bool change;

            // current dataset columns
            view = context.Presenter.DocumentView.DataView;
            cellSelect = context.Presenter.Selection;

            change = false;

            ColumnCollection columnsTgt = view.Source.Columns;
            int i = 0;
            Column col;
            List<Column> colDelete = new List<Column>();
            List<Tuple<Column, Column>> colCopy = new List<Tuple<Column, Column>>();
            List<Tuple<Column, string>> colFill = new List<Tuple<Column, string>>();

            // counts for status
            int countAdded = 0;
            int countMoved = 0;
            int countCopy = 0;
            int countDeleted = 0;

            // edit collection
            view.Source.BeginCapture();
            try
            {
                // begin columns edit
                columnsTgt.BeginEdit();
                columnsTgt.HoldEvents = true;

                // check for deleted columns
                i = 0;
                // The index moves on only when the column is kept, because Remove shifts the next
                // column into place i.
                while (i < columnsTgt.Count)
                {
                    col = columnsTgt[i];

                    // A column missing from NewColumns by ID is deleted; its cells are removed
                    // after the copy pass.
                    ColumnSchemaEdit columnEdit = NewColumns.FirstOrDefault(col2 => col2.ColumnID == col.ID);
                    if (columnEdit == null)
                    {
                        // collect details of column to delete
                        colDelete.Add(col);

                        // delete this column (bypass the events so we don't generate ActionDelta)
                        columnsTgt.Remove(col);
                        change = true;
                        countDeleted++;
                    }
                    else
                    {
                        i++;
                    }
                }

                // set columns types and copy/fill
                for (i = 0; i < NewColumns.Count; i++)
                {
                    // columns edits
                    ColumnSchemaEdit columnEdit = NewColumns[i];

                    // Entries without a ColumnID, or whose ID is not found, become new columns.
                    col = columnEdit.ColumnID == null ? null : columnsTgt.FindID(columnEdit.ColumnID.Value);
                    if (col != null)
                    {
                        // (existing columns also have a chance to be moved)
                        if (col.MoveItemTo(columnEdit.Ordinal))
                        {
                            change = true;
                            countMoved++;
                        }
                        
                        // also set the new name and type
                        col.Name = columnEdit.Name;
                        col.ColumnType = columnEdit.StorageType;
                    }
                    else
                    {
                        // (inserts in correct position) new column
                        col = columnsTgt.Insert(columnEdit.Ordinal, columnEdit.Name, columnEdit.StorageType);

                        Column colFillCol = null;
                        if (columnEdit.FillColumnID != null)
                        {
                            // first try original source column
                            colFillCol = columnsTgt.FindID(columnEdit.FillColumnID.Value);
                            if (colFillCol == null)
                            {
                                // and then the deleted columns
                                if (colDelete.Count > 0)
                                {
                                    // A deleted column can still be a fill source, because its
                                    // cells are removed from rows only after copying.
                                    colFillCol = colDelete.FirstOrDefault(col2 => col2.ID == columnEdit.FillColumnID.Value);
                                }
                            }
                        }

                        // Copying from a column takes priority over the fixed FillValue.
                        if (colFillCol != null)
                        {
                            // store source and destination columns for each row
                            colCopy.Add(new Tuple<Column, Column>(col, colFillCol));
                            countCopy++;
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(columnEdit.FillValue))
                            {
                                // store column and paste value for each row
                                colFill.Add(new Tuple<Column, string>(col, columnEdit.FillValue));
                            }
                        }
                        countAdded++;
                        change = true;
                    }
                }

                // edit rows if change in columns
                if (colCopy.Count > 0 || colFill.Count > 0 || colDelete.Count > 0)
                {
                    // copy from one column to another
                    for (i = 0; i < view.Source.Rows.Count; i++)
                    {
                        // used the 'full table'
                        var rowTgt = view.Source.Rows[i];

                        // copy columns (from cell to cell, not row to row to prevent key problems)
                        if (colCopy.Count > 0)
                            foreach (var pair in colCopy)
                            {
                                // Writes go cell by cell inside the same row, and all copies are
                                // done before any deleted cells are removed.
                                rowTgt[pair.Item1] = rowTgt[pair.Item2];
                            }

                        // fill from fixed value
                        if (colFill.Count > 0)
                            foreach (var pair in colFill)
                            {
                                rowTgt[pair.Item1] = pair.Item2;
                            }

                        // delete cells of removed columns
                        if (colDelete.Count > 0)
                            rowTgt.RemoveCells(colDelete);
                    }
                }
            }
            finally
            {
                // enable events
                columnsTgt.HoldEvents = false;

                // end the columns edit
                columnsTgt.EndEdit();
            }

            // create a capture on the grid change
            ActionCaptureGridChange actionDelta = new ActionCaptureGridChange(this, context, cellSelect,
                view.Source.EndCapture());

            // add any other undo items
            if (change)
            {
                // Any structure change sets HasHeader to true, and the old value is pushed so undo
                // restores it.
                actionDelta.ProperyUndoList.Push(PropertySetHelper.SetAndKeep(context.Document.Configuration, "HasHeader", true));

                // ensure any view management widgets know to refresh
                view.ViewColumns.NudgeChangeCount();
            }

            ResultMessage = String.Format("{0} column(s) added\n{1} column(s) copied\n{2} column(s) moved\n{3} column(s) deleted",
                countAdded, countCopy, countMoved, countDeleted);
            ResultLevel = MessageLevel.Success;
            return actionDelta;

        }

        /// <summary>
        /// Determines if the command is executable
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.CanEditAll())
                return false;
            
            return true;
        }
        #endregion
    }
}
