using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Helper;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataApp.Shared.WPFGUI.Macro;

using DataApp.Shared.Engine.Helper;


using System;
using System.Windows;

namespace DataEdit.Engine.Actions.Direct.Edit
{
    /// <summary>
    /// Paste content onto our view
    /// </summary>
    public class CmdActionPasteView
    : CmdActionBase
    {
        /// <summary>
        /// Initialized object
        /// </summary>
        public CmdActionPasteView()
        {
            StructureChange = true;
            // Left null, the paste uses the default CSV paste configuration with no auto
            // detection.
            AutoDetectOptions = null;
            DefaultFormat = null;
        }
        /// <summary>
        /// If not null and clipboard is in a non-tabular format we'll attempt auto-detecting of the format using the given options as a default
        /// </summary>
        public ExchangeOptionsCSV AutoDetectOptions { get; set; }

        /// <summary>
        /// If not null this will attempt to parse using this configuration
        /// </summary>
        public IConfiguration DefaultFormat { get; set; }

        #region ICommandAction Members

        /// <summary>
        /// Carry out our function
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Cell No</param>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View view = context.Presenter.DocumentView.DataView; // Grab the view
            CellSelection cellSelection = context.Presenter.Selection; // We just work with our selection
            CellIteratorSource source = new CellIteratorSource(view, cellSelection.Bounds);

            // Where to paste: Place into empty selection, overwrite cells or append new block
            CellPlacement placement = objParams.GetParameter(CellPlacement.Overwrite);
            bool transparent = false; // Don't replace empty cells

            // OverwriteTransparent is an overwrite that leaves target cells alone where the pasted
            // cell is empty; it is split into a mode plus a flag for the calls below.
            if (placement == CellPlacement.OverwriteTransparent)
            {
                placement = CellPlacement.Overwrite;
                transparent = true;
            }

            // Get clipboard data
            string sPath = ClipboardManager.GetCellBlockPath();

            // A saved cell block comes first, so pasting between our own grids keeps the exact
            // structure without reparsing text.
            if (!string.IsNullOrEmpty(sPath)) // We saved one of our structures, use it
            {
                CellBlock block = ClipboardManager.LoadCellBlock(sPath);

                // A block that fails to load ends the paste before any capture begins, so no empty
                // undo step is recorded.
                if (block == null)
                {
                    return null;
                }

                // Capture changes to this view for undo
                view.Source.BeginCapture();

                // We can write a single value over our range
                if (placement == CellPlacement.Overwrite && block.IsSingle())
                {
                    // A single value is written into every cell of the selection, so one copied
                    // cell can fill a range.
                    view.RangeSetValue(source: source, value: block[0, 0],
                        transparent: transparent);
                }
                else // Insert full structure
                {
                    // If we are pasting just a single row and the row is the same width and the operation is just an overwrite we
                    // can just paste as values in-place. This takes care of a lot of WPF message generation so the paste action is quick
                    if (placement == CellPlacement.Overwrite && block.IsBlock() && block.Rows.Count == 1 && block.Columns.Count == cellSelection.Bounds.Width)
                    {
                        // This return closes the capture itself because the structural branches
                        // below must not run.
                        view.RangeSetValues(source: cellSelection.Bounds, data: block.GetRowData(0),
                            transparent: transparent);
                        return new ActionCaptureGridChange(command: this, context: context, cellSelection: cellSelection,
                        structureCapture: view.Source.EndCapture());
                    }

                    // Rows
                    if (block.IsRows())
                    {
                        int rowInsert;

                        if (placement == CellPlacement.Append)
                        {
                            // Append puts the rows after the last existing row, whatever the
                            // selection.
                            rowInsert = view.Rows.Count; // Append block to bottom of table
                        }
                        else
                        {
                            rowInsert = cellSelection.Bounds.TopRow; // Overwrite Selection

                            if (cellSelection.IsRows())
                            {
                                // When whole rows are selected they are replaced: deleted first,
                                // then the block goes in at the same top index.
                                view.RowsDelete(source: source);
                            }
                        }

                        view.RowsInsert(destination: rowInsert, block: block);
                        context.Presenter.SelectRows(position: rowInsert, 
                            count: block.Rows.Count); // First row of inserted block
                        context.Presenter.GotoRow(position: rowInsert);
                    }
                    else if (block.IsColumns()) // Columns
                    {
                        int colInsert;

                        if (placement == CellPlacement.Append)
                        {
                            // Append puts the columns after the last existing column.
                            colInsert = view.Columns.Count; // Append block to bottom of table
                        }
                        else
                        {
                            colInsert = cellSelection.Bounds.LeftColumn; // Overwrite Selection

                            if (cellSelection.IsColumns())
                            {
                                // Whole selected columns are replaced the same way, deleted and
                                // then inserted at the same left index.
                                view.ColumnsDelete(source: source);
                            }
                        }

                        view.ColumnsInsert(destination: colInsert, block: block);
                        context.Presenter.SelectColumns(position: colInsert, 
                            count: block.Columns.Count); // First column of inserted block
                        context.Presenter.GotoColumn(position: colInsert);
                    }
                    else // Everything else
                    {
                        Cell cell;

                        if (placement == CellPlacement.Append)
                        {
                            // Append puts a free-form block below the last row, starting at the
                            // selection's left column.
                            cell = new Cell(column: cellSelection.Bounds.LeftColumn, row: view.Rows.Count); // Append block to bottom of table
                        }
                        else // Overwrite Selection
                        {
                            cell = new Cell(column: cellSelection.Bounds.LeftColumn, row: cellSelection.Bounds.TopRow);
                        }

                        CellRect rect = new CellRect(topLeft: cell, block: block);

                        // When overwrite is false, RangeInsert receives the placement as not
                        // overwriting and inserts rather than replaces.
                        view.RangeInsert(topLeft: cell, block: block,
                            overwrite: placement == CellPlacement.Overwrite, transparent: transparent); // First column of inserted block
                        context.Presenter.SelectCells(range: rect);
                        context.Presenter.GotoRow(position: cell.Row);
                    }
                }

                return new ActionCaptureGridChange(command: this, context: context, cellSelection: cellSelection,
                    structureCapture: view.Source.EndCapture());
            }

            // We'll parse whatever is on the clipboard ourselves
            string data;

            try
            {
                // Reading the clipboard can throw while another process holds it; the error is
                // reported through ResultMessage and no capture is started.
                data = ClipboardHelper.GetClipboardText(dataObject: Clipboard.GetDataObject());
            }
            catch (Exception ex)
            {
                ResultMessage = ex.Message;
                ResultLevel = MessageLevel.Error;
                AppLog.Output.WriteError(category: "Pasting", source: nameof(CmdActionPasteView), value: ex);
                return null;
            }

            // No text on the clipboard means nothing is pasted and null is returned with no undo
            // entry.
            if (data != null)
            {
                IConfiguration conf;
                if (DefaultFormat == null)
                {
                    conf = ConfigurationExtensions.CreateDefault_PasteCSV();
                }
                else
                {
                    conf = DefaultFormat;
                }

                CellBlock block;
                try
                {
                    // AdaptForPaste is applied to the configuration, including DefaultFormat,
                    // before parsing; AutoDetectOptions may be null.
                    block = data.ToCellBlock(AutoDetectOptions, conf.AdaptForPaste());
                }
                catch (Exception ex)
                {
                    ResultMessage = ex.Message;
                    ResultLevel = MessageLevel.Error;
                    AppLog.Output.WriteError(category: "Pasting", source: nameof(CmdActionPasteView), value: ex);
                    return null;
                }

                if (block == null)
                {
                    return null;
                }

                // The target cell is worked out before the capture begins, because parsing
                // failures above return without capturing.
                Cell cell;
                if (placement == CellPlacement.Append)
                {
                    cell = new Cell(column: cellSelection.Bounds.LeftColumn, row: view.Rows.Count); // Append block to bottom of table
                }
                else
                {
                    cell = new Cell(column: cellSelection.Bounds.LeftColumn, row: cellSelection.Bounds.TopRow);
                }

                // Capture changes to this view for undo
                view.Source.BeginCapture();

                if (placement == CellPlacement.Overwrite && block.IsSingle())
                {
                    view.RangeSetValue(source: source,
                        value: block[0, 0], transparent: transparent);
                }
                else
                {
                    // If we are pasting just a single row and the row is the same width and the operation is just an overwrite we
                    // can just paste as values in-place. This takes care of a lot of WPF message generation so the paste action is quick
                    if (placement == CellPlacement.Overwrite && block.IsBlock() && block.Rows.Count == 1 && block.Columns.Count == cellSelection.Bounds.Width)
                    {
                        // A single parsed row as wide as the selection is written as values in
                        // place, so no structure change is needed.
                        view.RangeSetValues(source: cellSelection.Bounds, data: block.GetRowData(0), transparent: transparent);
                        return new ActionCaptureGridChange(command: this, context: context, cellSelection: cellSelection,
                            structureCapture: view.Source.EndCapture());
                    }
                    
                    // Parsed text is always pasted as a cell range, never as whole rows or
                    // columns.
                    view.RangeInsert(topLeft: cell, block: block,
                        overwrite: placement == CellPlacement.Overwrite, transparent: transparent); // First column of inserted block
                    CellRect rect = new CellRect(topLeft: cell, block: block);
                    context.Presenter.SelectCells(rect);
                    context.Presenter.GotoRow(cell.Row);
                }

                return new ActionCaptureGridChange(command: this, context: context, cellSelection: cellSelection,
                    structureCapture: view.Source.EndCapture());
            }

            return null;
        }
        #endregion

        #region Command
        /// <summary>
        /// Get if actions can execute
        /// </summary>
        /// <param name="context">Context for the action</param>
        /// <param name="objParams">Optional params</param>
        /// <returns>True if it can execute</returns>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!ActionHelper.CanEditAll(context))
            {
                return false;
            }

            // Only checks that clipboard data exists; whether it parses is found out in Execute.
            if (ClipboardManager.HaveClipboardData())
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
