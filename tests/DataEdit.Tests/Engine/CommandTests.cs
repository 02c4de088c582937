/*
 * Tests the editor's commands one at a time on small documents built by TestData. Each test builds
 * an ActionContext over a selection, runs the command directly or through TestData.RunAsync, and
 * checks the rendered text or column names. It then undoes, and sometimes redoes, the returned
 * ActionCapture. Two tests work through a DocumentViewConstruct whose view holds only some rows,
 * checking that edits made there reach the main view and come back in both views on undo.
 */
using DataEdit.Engine.Actions.AsyncResult;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Direct.Edit;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentView;
using WelmeLio.Core.Text.Parsing.Splitter;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The edit commands as the editor calls them: an ActionContext over a DataDocument, Execute,
    /// then undo and redo through the document's undo stack.
    /// </summary>
    public class CommandTests
    {
        /// <summary>
        /// Four rows in which Bob and Cy have empty City cells, the gaps that the fill, delete and
        /// sort tests work on.
        /// </summary>
        private static DataDocument People()
        {
            return TestData.Document(new[] { "Name", "City" },
                new[] { "Ann", "Leeds" }, new[] { "Bob", "" }, new[] { "Cy", "" }, new[] { "Di", "York" });
        }

        [Fact]
        public void FillEmptyDownFillsGapsAndUndoRedoGoThroughTheDocumentStack()
        {
            DataDocument document = People();
            View view = document.MainView.DataView;
            // Rows 0 to 3 of column 1, the whole City column.
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(0, 3, 1, 1)));

            // Filling down, Bob and Cy take Leeds from the cell above them, and York stays as it
            // is.
            ActionCapture capture = new CmdActionCellsFillEmpty().Execute(context, MovementCell.Down);
            Assert.True(capture.HasChanges());
            // The capture is pushed onto the document's undo stack by hand. CmdActionUndo and
            // CmdActionRedo are run against the context rather than the capture, and their
            // CanExecute is expected to be true once the capture is there.
            document.UndoBroker.UndoStack.Push(capture);
            Assert.Equal("Ann,Leeds|Bob,Leeds|Cy,Leeds|Di,York", TestData.Text(view));

            Assert.True(CmdActionUndo.CanExecute(context, null));
            new CmdActionUndo(context).Execute(context, null);
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(view));

            Assert.True(CmdActionRedo.CanExecute(context, null));
            new CmdActionRedo(context).Execute(context, null);
            Assert.Equal("Ann,Leeds|Bob,Leeds|Cy,Leeds|Di,York", TestData.Text(view));
        }

        [Fact]
        public void DeleteCellsShiftsTheCellsBelowUpAndUndoPutsThemBack()
        {
            DataDocument document = People();
            View view = document.MainView.DataView;
            // Only Ann's City cell, row 0 of column 1.
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(0, 0, 1, 1)));

            // Deleting with MovementCell.Up removes Leeds and moves each City cell below it up
            // one: the two empty cells, then York, which leaves Di's cell empty.
            ActionCapture capture = new CmdActionCellsDelete().Execute(context, MovementCell.Up);
            Assert.Equal("Ann,|Bob,|Cy,York|Di,", TestData.Text(view));

            capture.Undo();
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(view));
        }

        [Fact]
        public void ReadOnlyDocumentRefusesEdits()
        {
            DataDocument document = People();
            document.ReadOnly = true;
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(0, 3, 1, 1)));

            // On a read-only document Execute returns null instead of a capture, and the text is
            // unchanged.
            Assert.Null(new CmdActionCellsFillEmpty().Execute(context, MovementCell.Down));
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(document.MainView.DataView));
        }

        [Fact]
        public void FillProcessNumbersAColumnAndUndoClearsIt()
        {
            DataDocument document = People();
            View view = document.MainView.DataView;
            // ColumnRange(1, 1) selects the City column, which the fill overwrites.
            ActionContext context = TestData.Context(document, CellSelection.ColumnRange(1, 1));
            // ApplyScope Document fills every row. FillProcessor_NumberStep(10, 5, ...) starts at
            // 10 and adds 5 per row, so four rows give 10, 15, 20, 25.
            CmdActionCellsFillProcess command = new CmdActionCellsFillProcess()
            {
                ApplyScope = EditScope.Document,
                FillColumn = view.Columns[1],
                Processor = new FillProcessor_NumberStep(10, 5, true)
            };

            ActionCapture capture = TestData.RunAsync(command, context, null);
            Assert.Equal("Ann,10|Bob,15|Cy,20|Di,25", TestData.Text(view));

            // Undo puts back the old City values, the empty ones included.
            capture.Undo();
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(view));
        }

        [Fact]
        public void FillProcessExpressionReadsOtherColumnsByName()
        {
            DataDocument document = TestData.Document(new[] { "Price", "Qty", "Total" }, new[] { "2.5", "4", "" }, new[] { "x", "1", "" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.ColumnRange(2, 1));
            // The expression names the Price and Qty columns in brackets. Row one gives 2.5 × 4 =
            // 10, written as "10". Row two's Price "x" is not a number, so its Total stays empty.
            CmdActionCellsFillProcess command = new CmdActionCellsFillProcess()
            {
                ApplyScope = EditScope.Document,
                FillColumn = view.Columns[2],
                Processor = new FillProcessor_Expression("[Price] * [Qty]", WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType.Double, System.Globalization.CultureInfo.InvariantCulture)
            };

            TestData.RunAsync(command, context, null);
            Assert.Equal("2.5,4,10|x,1,", TestData.Text(view));
        }

        [Fact]
        public void ColumnsDeleteAndAddAreUndone()
        {
            DataDocument document = People();
            View view = document.MainView.DataView;

            ActionContext context = TestData.Context(document, CellSelection.ColumnRange(0, 1));
            // With column 0 selected, deleting it leaves only City, and undo must restore both the
            // column and its cell values.
            ActionCapture deleted = new CmdActionColumnsDelete().Execute(context, null);
            Assert.Equal("City", TestData.Names(view));
            deleted.Undo();
            Assert.Equal("Name,City", TestData.Names(view));
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(view));

            // The context still selects column 0, so a column added after that position leaves
            // Name first and makes three columns.
            ActionCapture added = new CmdActionColumnsAdd().Execute(context, CellPlacement.AfterPosition);
            Assert.Equal(3, view.Columns.Count);
            Assert.Equal("Name", view.Columns[0].Name);
            added.Undo();
            Assert.Equal("Name,City", TestData.Names(view));
        }

        [Fact]
        public void DeleteDuplicateRowsKeepsTheFirstAndUndoBringsThemBack()
        {
            DataDocument document = TestData.Document(new[] { "Name", "City" },
                new[] { "Ann", "Leeds" }, new[] { "ann", "leeds" }, new[] { "Bob", "York" }, new[] { "Ann", "Leeds" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());

            // MatchCase is not set, and the expected text shows "ann,leeds" is removed along with
            // the second "Ann,Leeds" as duplicates of the first row, so the match ignores case.
            ActionCapture capture = TestData.RunAsync(new CmdActionRowsDeleteDuplicate() { KeepRow = RowPreservation.First }, context, null);
            Assert.Equal("Ann,Leeds|Bob,York", TestData.Text(view));

            capture.Undo();
            Assert.Equal("Ann,Leeds|ann,leeds|Bob,York|Ann,Leeds", TestData.Text(view));

            // This run works on the rows the undo restored. With case matched, the two "Ann,Leeds"
            // rows are the only duplicates; keeping the last removes row 0, and "ann,leeds" stays.
            capture = TestData.RunAsync(new CmdActionRowsDeleteDuplicate() { KeepRow = RowPreservation.Last, MatchCase = true }, context, null);
            Assert.Equal("ann,leeds|Bob,York|Ann,Leeds", TestData.Text(view));
        }

        [Fact]
        public void SortByAClickedColumnAndUndoRestoresTheOrder()
        {
            DataDocument document = People();
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(0, 0, 1, 1)));

            // Sorting on column 1 puts the empty City cells before Leeds and York, with Bob
            // staying ahead of Cy.
            ActionCapture capture = new CmdActionSortView().Execute(context, 1);
            Assert.Equal("Bob,|Cy,|Ann,Leeds|Di,York", TestData.Text(view));

            capture.Undo();
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(view));
        }

        [Fact]
        public void SplitByCharacterFillsNewColumnsAndJoinsTheRestIntoTheLast()
        {
            DataDocument document = TestData.Document(new[] { "Path" }, new[] { "a/b/c/d" }, new[] { "x" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.ColumnRange(0, 1));
            // Splits at "/" left to right. "a/b/c/d" gives a, b and the rest "c/d" with its
            // separator kept, and "x" has no separator, so its new cells stay empty.
            CmdActionColumnSplitChar command = new CmdActionColumnSplitChar()
            {
                SplitColumn = view.Columns[0],
                SplitOn = new StringSplitter("/"),
                LeftToRight = true
            };

            // The argument lists the column to split and then the names for the columns it fills.
            // Path keeps its name, and Second and Rest are added after it.
            ActionCapture capture = TestData.RunAsync(command, context, new object[] { view.Columns[0], "Second", "Rest" });
            Assert.Equal("Path,Second,Rest", TestData.Names(view));
            Assert.Equal("a,b,c/d|x,,", TestData.Text(view));

            // Undo removes the two added columns and restores the unsplit text.
            capture.Undo();
            Assert.Equal("Path", TestData.Names(view));
            Assert.Equal("a/b/c/d|x", TestData.Text(view));
        }

        [Fact]
        public void RowsDeletedThroughADerivedViewComeBackInBothViewsOnUndo()
        {
            DataDocument document = People();
            Table table = document.DocumentTable;
            DocumentViewConstruct construct = new DocumentViewConstruct(document, document.MainView);
            // The derived view holds only rows 1 and 3 of the table, Bob and Di.
            construct.DataView.AppendSyncView(new[] { table.Rows[1], table.Rows[3] });
            // Row 0 of the derived view is Bob, so the selection deletes Bob rather than the
            // table's row 0.
            ActionContext context = new ActionContext(document, new TestPresenter(construct) { Selection = CellSelection.RowRange(0, 1) });

            ActionCapture capture = new CmdActionRowsDelete().Execute(context, null);
            Assert.Equal("Ann,Leeds|Cy,|Di,York", TestData.Text(document.MainView.DataView));
            Assert.Equal("Di,York", TestData.Text(construct.DataView));

            // Undo must return Bob to both views at his old position in each, and redo removes him
            // from both again.
            capture.Undo();
            Assert.Equal("Ann,Leeds|Bob,|Cy,|Di,York", TestData.Text(document.MainView.DataView));
            Assert.Equal("Bob,|Di,York", TestData.Text(construct.DataView));

            capture.Redo();
            Assert.Equal("Ann,Leeds|Cy,|Di,York", TestData.Text(document.MainView.DataView));
            Assert.Equal("Di,York", TestData.Text(construct.DataView));
        }

        [Fact]
        public void SplitThroughADerivedViewSplitsItsRowsAndMergeFillsEveryRow()
        {
            DataDocument document = TestData.Document(new[] { "Path" }, new[] { "a/b" }, new[] { "c/d" }, new[] { "e/f" });
            Table table = document.DocumentTable;
            DocumentViewConstruct construct = new DocumentViewConstruct(document, document.MainView);
            // Only rows 0 and 2 (a/b and e/f) are in the derived view, so the split touches those
            // rows alone, and c/d keeps its text with an empty Rest cell.
            construct.DataView.AppendSyncView(new[] { table.Rows[0], table.Rows[2] });
            ActionContext context = new ActionContext(document, new TestPresenter(construct) { Selection = CellSelection.ColumnRange(0, 1) });

            CmdActionColumnSplitChar split = new CmdActionColumnSplitChar() { SplitColumn = table.Columns[0], SplitOn = new StringSplitter("/"), LeftToRight = true };
            TestData.RunAsync(split, context, new object[] { table.Columns[0], "Rest" });
            Assert.Equal("a,b|c/d,|e,f", TestData.Text(document.MainView.DataView));

            // Merge joins columns 0 and 1 with "-" into a new column, Both, on every row of the
            // main view. For c/d, whose second cell is empty, the result is "c/d" with no
            // separator.
            TestData.RunAsync(new CmdActionColumnsMerge() { Separator = "-", TargetColumnName = "Both" }, context, new[] { table.Columns[0], table.Columns[1] });
            Assert.Equal("a,b,a-b|c/d,,c/d|e,f,e-f", TestData.Text(document.MainView.DataView));
        }

        [Fact]
        public void ColumnNameCommitRenamesAndSetsHasHeaderUntilUndone()
        {
            DataDocument document = People();
            // HasHeader starts as false so the test can see the rename turn it on.
            document.Configuration.HasHeader = false;
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.ColumnRange(1, 1));

            ActionCapture capture = new CmdActionEditColumnCommit().Execute(context, "Town");
            Assert.Equal("Name,Town", TestData.Names(view));
            Assert.True(document.Configuration.HasHeader);

            capture.Undo();
            Assert.Equal("Name,City", TestData.Names(view));
            Assert.False(document.Configuration.HasHeader);
        }

        [Fact]
        public void DetectedNumberColumnSortsByValueWhereTextSortedByText()
        {
            DataDocument document = TestData.Document(new[] { "Amount" }, new[] { "10" }, new[] { "9" }, new[] { "-3" }, new[] { "100" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(0, 0, 1, 1)));

            ActionCapture capture = new CmdActionSortView().Execute(context, 0);
            // Before type detection the column sorts as text, so "100" comes before "9".
            Assert.Equal("-3|10|100|9", TestData.Text(view));
            // Undo restores the original order before detection runs.
            capture.Undo();

            CmdActionColumnsDetectType detect = new CmdActionColumnsDetectType() { Region = System.Globalization.CultureInfo.InvariantCulture };
            TestData.RunAsync(detect, context, null);
            Assert.Equal(WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType.Integer, view.Columns[0].ColumnType);
            // Detection over an empty Table gives no column types.
            Assert.Empty(TestData.Run(new ColumnsDetectTypesAction(), new ColumnsDetectTypesParams() { Source = new Table(), Region = System.Globalization.CultureInfo.InvariantCulture }).ColumnTypes);

            // With the column now typed as Integer, the same sort orders the values by number.
            new CmdActionSortView().Execute(context, 0);
            Assert.Equal("-3|9|10|100", TestData.Text(view));
        }
    }
}
