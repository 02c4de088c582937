/*
 * Lets engine commands run in tests without a window. TestPresenter answers the presenter
 * interface with fixed sizes and display calls that do nothing, while keeping a selection that can
 * really change. TestData builds documents and action contexts, and renders views as text. A test
 * builds a DataDocument with Document, wraps it with a selection in Context, and runs a command.
 * It then compares Text or Names of the view with an expected string. Run and RunAsync call
 * background work synchronously on the test's thread, so results are ready when they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The grid as the engine's commands see it: a document view and a selection, nothing drawn.
    /// </summary>
    internal class TestPresenter : IDataPresenter
    {
        /// <summary>
        /// Starts with an empty selection; Context replaces it through the Selection setter right
        /// after construction.
        /// </summary>
        public TestPresenter(IDataView documentView)
        {
            DocumentView = documentView;
            Selection = new CellSelection();
        }

        public string Title => "Test";
        public DataViewType ViewType => DocumentView.ViewType;
        /// <summary>
        /// Settable so tests and the Select methods can swap in a whole new selection; each Select
        /// call discards the previous one rather than adding to it.
        /// </summary>
        public CellSelection Selection { get; set; }
        public bool ReadOnly { get; set; }
        public bool IsProcessing => false;
        public IDataView DocumentView { get; }
        /// <summary>
        /// The whole view counts as visible, from row 0 to Rows.Count - 1, so commands limited to
        /// visible rows see every row; with no rows BottomVisibleRow is -1.
        /// </summary>
        public int? TopVisibleRow => 0;
        public int? BottomVisibleRow => DocumentView.DataView.Rows.Count - 1;
        public int? FrozenColumn => null;
        public int? FrozenRow => null;
        public bool IsEditorVisible => false;

        public void SelectColumns(int column, int count) => Selection = CellSelection.ColumnRange(column, count);
        public void SelectRows(int row, int count) => Selection = CellSelection.RowRange(row, count);
        public void SelectCells(CellRect cellRect) => Selection = CellSelection.CellRange(cellRect);
        /// <summary>
        /// SelectAll(false) clears the selection by substituting a fresh empty CellSelection.
        /// </summary>
        public void SelectAll(bool select) => Selection = select ? CellSelection.AllRange() : new CellSelection();
        public void CheckSelection() { }
        public void ShowColumnEditor() { }
        public void ShowCellEditor(bool overWrite) { }
        public void HideCellEditor(bool saveValue) { }
        /// <summary>
        /// Display settings report success and fixed values (10 point font, 100 percent limits)
        /// without storing anything, so a later Get never reflects a Set.
        /// </summary>
        public bool SetRowHeightMode(LineSizeMode lineSizeMode) => true;
        public LineSizeMode GetRowHeightMode() => LineSizeMode.Single;
        public double GetBaseFontSizePoints() => 10;
        public bool SetFontSizePoints(double newFontSize) => true;
        public double GetFontSizePoints() => 10;
        public bool SetFontSize(double newFontSize) => true;
        public double GetFontSize() => 10;
        public void ColumnsFreeze(int? column) { }
        public void RowsFreeze(int? row) { }
        public void GotoColumn(int column) { }
        public void GotoRow(int row) { }
        public void GotoCell(Cell cell) { }
        public bool SetRowHeaderVisible(bool maxWidthPerc) => true;
        public bool GetRowHeaderVisible() => true;
        public bool SetMaxColumnWidthPerc(double maxWidthPerc) => true;
        public double GetMaxColumnWidthPerc() => 100;
        public bool SetMaxRowHeightPerc(double maxHeightPerc) => true;
        public double GetMaxRowHeightPerc() => 100;
        public void AutoSizeColumns(bool allColumns) { }
        public void AutoSizeRows() { }
        public void RedrawAll() { }
    }

    /// <summary>
    /// Static builders shared by the engine tests; each call makes new objects, so tests do not
    /// share state through them.
    /// </summary>
    internal static class TestData
    {
        /// <summary>A document over a table with the given header and rows.</summary>
        public static DataDocument Document(string[] header, params string[][] rows)
        {
            Table table = new Table();
            foreach (string name in header)
            {
                // Columns are added by name only, with null as the second argument.
                table.Columns.Add(name, null);
            }
            foreach (string[] values in rows)
            {
                Row row = table.CreateRow();
                // Values fill cells from index 0; a row shorter than the header leaves its
                // trailing cells as CreateRow made them.
                for (int index = 0; index < values.Length; index++)
                {
                    row[index] = values[index];
                }
                table.Rows.Add(row);
            }
            // Every document built here gets a default ConfigurationCSV.
            return new DataDocument(table, new ConfigurationCSV());
        }

        public static ActionContext Context(DataDocument document, CellSelection selection)
        {
            // The presenter shows the document's MainView, so commands act on the same view that
            // tests read afterwards through document.MainView.DataView.
            TestPresenter presenter = new TestPresenter(document.MainView) { Selection = selection };
            return new ActionContext(document, presenter);
        }

        /// <summary>The view as "a,b|c,d" (rows by '|', cells by ',').</summary>
        public static string Text(View view)
        {
            // Cells are read through the view, so moved or hidden columns show in view order. For
            // example, rows 1,2 and 3,4 give "1,2|3,4". The header is not included, and a view
            // with no rows gives an empty string.
            return string.Join("|", Enumerable.Range(0, view.Rows.Count)
                .Select(row => string.Join(",", Enumerable.Range(0, view.Columns.Count).Select(column => view[row, column]))));
        }

        public static string Names(View view)
        {
            return Names(view.Columns);
        }

        public static string Names(IEnumerable<Column> columns)
        {
            // Names come in the order given, joined with commas; for example, "C,A" after a view
            // moves C first and hides B.
            return string.Join(",", columns.Select(column => column.Name));
        }

        /// <summary>Runs a background action as the GUI's worker runs it: Initialise, then Execute under a monitor.</summary>
        public static TResult Run<TParameter, TResult>(IAsynAction<TParameter, TResult> action, TParameter parameter)
        {
            Monitor<TParameter, TResult> monitor = new Monitor<TParameter, TResult>(parameter);
            // MarkStarted comes before Initialise, so the action sees a started monitor; the
            // returned value is whatever Execute leaves in monitor.Result.
            monitor.MarkStarted();
            action.Initialise(monitor);
            action.Execute(monitor);
            return monitor.Result;
        }

        /// <summary>Runs an async command as the GUI does: ExecuteAsync under a monitor (a new one unless given), then Execute.</summary>
        public static ActionCapture RunAsync(ICommandActionAsync command, ActionContext context, object parameter, Monitor<object, object> monitor = null)
        {
            // A caller may pass its own monitor to inspect after the run; otherwise one with a
            // null parameter is made.
            monitor ??= new Monitor<object, object>(null);
            monitor.MarkStarted();
            command.ExecuteAsync(context, parameter, monitor);
            // Execute runs only after ExecuteAsync has returned on this thread, and its
            // ActionCapture is what the test receives.
            return command.Execute(context, parameter);
        }
    }
}
