/*
 * Runs the editor's column and row commands on small in-memory documents and checks the table
 * before and after undo. Each test builds a document through TestData. It runs a command either
 * through Execute or through TestData.RunAsync. It then compares the column names and cell text
 * produced by TestData.Names and TestData.Text. The later tests attach column pickers, a sort list
 * and a filter to a view's columns, then check how they follow deletions, additions and undos
 * pushed through the document's undo stack.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectCreate;
using DataEdit.WPFGUI.ViewControl.ColumnSelectIndex;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort;
using DataEdit.WPFGUI.ViewControl.FilterEdit;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The column and row commands of the editor's menus and tool panels, each on the first column
    /// or the first row of a table with an empty column and an empty row, then undone; and the
    /// panels' column lists as Delete Columns, Add Columns and Undo change the columns.
    /// </summary>
    public class ColumnRowCommandTests
    {
        /// <summary>
        /// Maps a command name to one run of that command and returns its capture so the caller can
        /// undo it. Column commands get a selection of the first column and row commands a
        /// selection of the first row. An unknown name returns null.
        /// </summary>
        private static ActionCapture Execute(string command, DataDocument document, View view)
        {
            // Name and Code skip the empty middle column; they are the pair joined by
            // ColumnsMerge.
            Column[] columns = { view.Columns[0], view.Columns[2] };
            ActionContext column = TestData.Context(document, CellSelection.ColumnRange(0, 1));
            ActionContext row = TestData.Context(document, CellSelection.RowRange(0, 1));
            switch (command)
            {
                case "ColumnsDeleteEmpty": return TestData.RunAsync(new CmdActionColumnsDeleteEmpty(), column, null);
                // AfterPosition puts the copy, named Name_1 in the expected text, just right of
                // Name.
                case "ColumnsDuplicate": return new CmdActionColumnsDuplicate().Execute(column, CellPlacement.AfterPosition);
                case "ColumnMove": return new CmdActionColumnMove().Execute(column, MovementHorizontal.Last);
                // Splits Name into Letters, positions 0 through 1, and Digits, from 2 to the end:
                // ab12 gives ab and 12, both inserted after Name.
                case "ColumnSplitPos":
                    return TestData.RunAsync(new CmdActionColumnSplitPos()
                    {
                        SplitColumn = view.Columns[0],
                        SplitPositions = new[] { new ColumnSplitPosition() { TargetName = "Letters", StartPosition = 0, EndPosition = 1 }, new ColumnSplitPosition() { TargetName = "Digits", StartPosition = 2 } }
                    }, column, new[] { view.Columns[0] });
                // Both is appended last: ab12 and x give ab12-x, while the all-empty row gives an
                // empty cell rather than a lone separator.
                case "ColumnsMerge": return TestData.RunAsync(new CmdActionColumnsMerge() { Separator = "-", TargetColumnName = "Both" }, column, columns);
                case "RowAdd": return new CmdActionRowAdd().Execute(row, CellPlacement.AfterPosition);
                // All three columns are checked, so only the middle row, empty in each, is
                // removed.
                case "RowsDeleteEmpty": return TestData.RunAsync(new CmdActionRowsDeleteEmpty(), row, new[] { view.Columns[0], view.Columns[1], view.Columns[2] });
                case "RowMove": return new CmdActionRowMoveView().Execute(row, MovementVertical.Bottom);
                case "RowsDeleteAll": return new CmdActionRowsDeleteAll().Execute(row, null);
                default: return null;
            }
        }

        /// <summary>
        /// Each expected value is the column names joined by commas, a slash, then the rows joined
        /// by bars with cells joined by commas; RowsDeleteAll leaves only the names.
        /// </summary>
        [Theory]
        [InlineData("ColumnsDeleteEmpty", "Name,Code/ab12,x|,|cd34,y")]
        [InlineData("ColumnsDuplicate", "Name,Name_1,Empty,Code/ab12,ab12,,x|,,,|cd34,cd34,,y")]
        [InlineData("ColumnMove", "Empty,Code,Name/,x,ab12|,,|,y,cd34")]
        [InlineData("ColumnSplitPos", "Name,Letters,Digits,Empty,Code/ab12,ab,12,,x|,,,,|cd34,cd,34,,y")]
        [InlineData("ColumnsMerge", "Name,Empty,Code,Both/ab12,,x,ab12-x|,,,|cd34,,y,cd34-y")]
        [InlineData("RowAdd", "Name,Empty,Code/ab12,,x|,,|,,|cd34,,y")]
        [InlineData("RowsDeleteEmpty", "Name,Empty,Code/ab12,,x|cd34,,y")]
        [InlineData("RowMove", "Name,Empty,Code/,,|cd34,,y|ab12,,x")]
        [InlineData("RowsDeleteAll", "Name,Empty,Code/")]
        public void ColumnAndRowCommandsReshapeTheTableAndUndo(string command, string expected)
        {
            // An empty middle column and an empty middle row give every command something to act
            // on: ab12,,x then ,, then cd34,,y.
            DataDocument document = TestData.Document(new[] { "Name", "Empty", "Code" }, new[] { "ab12", "", "x" }, new[] { "", "", "" }, new[] { "cd34", "", "y" });
            View view = document.MainView.DataView;

            ActionCapture capture = Execute(command, document, view);
            Assert.Equal(expected, TestData.Names(view) + "/" + TestData.Text(view));

            // Whatever the command changed, undo must restore the original names and text exactly.
            capture.Undo();
            Assert.Equal("Name,Empty,Code/ab12,,x|,,|cd34,,y", TestData.Names(view) + "/" + TestData.Text(view));
        }

        [Fact]
        public void DeleteEmptyColumnsKeepsDataHiddenFromTheView()
        {
            DataDocument document = TestData.Document(new[] { "Name", "Empty", "Code" }, new[] { "ab12", "", "x" });
            // Hides Code, at index 2, in the view only; its data stays in the table.
            new CmdActionColumnVisibleView().Execute(TestData.Context(document, CellSelection.ColumnRange(2, 1)), false);

            TestData.RunAsync(new CmdActionColumnsDeleteEmpty(), TestData.Context(document, CellSelection.AllRange()), null);
            // Checks the table's columns, not the view's: Empty is gone, but the hidden Code,
            // holding x, survives.
            Assert.Equal("Name,Code", TestData.Names(document.DocumentTable.Columns));

            // a filter view showing only the row with no Code: the row it hides keeps the column
            DataDocument filtered = TestData.Document(new[] { "Name", "Code" }, new[] { "ab12", "" }, new[] { "cd34", "x" });
            DocumentViewFilter filter = new DocumentViewFilter(filtered, filtered.MainView, null);
            // The filter view shows only row 0, whose Code is empty; row 1, with x, is hidden.
            filter.DataView.AppendSyncView(new[] { filtered.DocumentTable.Rows[0] });
            TestData.RunAsync(new CmdActionColumnsDeleteEmpty(), new ActionContext(filtered, new TestPresenter(filter)), null);
            // Code stays because emptiness is judged on the table's rows, including the row the
            // filter hides.
            Assert.Equal("Name,Code", TestData.Names(filtered.DocumentTable.Columns));
        }

        [Fact]
        public void SchemaEditRenamesMovesAddsFilledAndDeletesColumnsAndUndoes()
        {
            DataDocument document = TestData.Document(new[] { "Name", "City", "Age" }, new[] { "Ann", "Leeds", "3" }, new[] { "Bob", "York", "4" });
            View view = document.MainView.DataView;
            Table table = document.DocumentTable;
            // Ordinals set the new order. Age has no entry, so it is removed. Copy has no
            // ColumnID, so it is created and filled from Name's values.
            CmdActionColumnsUpdate command = new CmdActionColumnsUpdate()
            {
                NewColumns = new List<ColumnSchemaEdit>()
                {
                    new ColumnSchemaEdit() { ColumnID = table.Columns[1].ID, Ordinal = 0, Name = "Town", StorageType = TextType.Text },
                    new ColumnSchemaEdit() { ColumnID = table.Columns[0].ID, Ordinal = 1, Name = "Name", StorageType = TextType.Text },
                    new ColumnSchemaEdit() { Ordinal = 2, Name = "Copy", StorageType = TextType.Text, FillColumnID = table.Columns[0].ID },
                }
            };

            ActionCapture capture = command.Execute(TestData.Context(document, CellSelection.AllRange()), null);
            Assert.Equal("Town,Name,Copy/Leeds,Ann,Ann|York,Bob,Bob", TestData.Names(view) + "/" + TestData.Text(view));

            capture.Undo();
            Assert.Equal("Name,City,Age/Ann,Leeds,3|Bob,York,4", TestData.Names(view) + "/" + TestData.Text(view));
        }

        /// <summary>
        /// Four columns and three rows; Ann appears twice, so sorting by Name leaves a tie.
        /// </summary>
        private static DataDocument Stock()
        {
            return TestData.Document(new[] { "Id", "Name", "City", "Qty" }, new[] { "1", "Bob", "Leeds", "10" }, new[] { "2", "Ann", "York", "25" }, new[] { "3", "Ann", "Hull", "7" });
        }

        /// <summary>Runs a column command on one column as the window does: the capture goes on the undo stack.</summary>
        private static void Run(ICommandAction command, ActionContext context, int column, object parameter = null)
        {
            // The selection must be set before Execute, since the command acts on the selected
            // column.
            context.Presenter.SelectColumns(column, 1);
            context.Document.UndoBroker.UndoStack.Push(command.Execute(context, parameter));
        }

        [Fact]
        public void ColumnPickersAndDropDownsFollowDeletedAndAddedColumnsAndUndo()
        {
            DataDocument document = Stock();
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, new CellSelection());
            Column name = view.Columns[1], qty = view.Columns[3];
            // Row tools pick from the table's columns; Summary, Column tools and the drop-downs from the view's.
            var rowTools = new ColumnSelectMultiControlModel(true) { SourceColumns = view.Source.Columns };
            var summary = new ColumnSelectMultiControlModel(true) { SourceColumns = view.Columns };
            var splitPos = new ColumnSelectIndexControlModel() { SourceColumns = view.Columns };
            var splitChar = new ColumnSelectCreateControlModel() { SourceColumns = view.Columns };
            var dropDown = new ColumnItemCollection(true) { SourceColumns = view.Columns };
            // Name and Qty are picked in every list, so deleting either one shows up in all of
            // them.
            rowTools.UpdateSelection(new HashSet<uint> { name.ID, qty.ID });
            summary.UpdateSelection(new HashSet<uint> { name.ID, qty.ID });
            foreach (Column column in new[] { name, qty })
            {
                splitPos.ViewColumnsSelected.AddColumn(column);
                splitChar.ViewColumnsSelected.AddColumn(column);
            }
            // Five slash-separated lists: row tools, Summary, split by position, split by
            // character, then the full drop-down.
            string Lists() => string.Join("/", TestData.Names(rowTools.ViewColumnsSelected.GetAllItems()), TestData.Names(summary.ViewColumnsSelected.GetAllItems()),
                TestData.Names(splitPos.ViewColumnsSelected.GetAllItems().Select(item => item.CreateColumn)),
                TestData.Names(splitChar.ViewColumnsSelected.GetAllItems().Select(item => item.CreateColumn)), TestData.Names(dropDown.GetAllItems()));

            // Index 2 is City, which is not picked: the picked lists stay Name,Qty and only the
            // drop-down loses City.
            Run(new CmdActionColumnsDelete(), context, 2);
            Assert.Equal("Name,Qty/Name,Qty/Name,Qty/Name,Qty/Id,Name,Qty", Lists());
            // With City gone, index 2 is now Qty, so every picked list shrinks to Name.
            Run(new CmdActionColumnsDelete(), context, 2);
            Assert.Equal("Name/Name/Name/Name/Id,Name", Lists());
            Run(new CmdActionColumnsAdd(), context, 0, CellPlacement.AfterPosition);
            // The added column's name is not fixed by the test, so the drop-down is compared with
            // the view itself.
            Assert.Equal(TestData.Names(view), TestData.Names(dropDown.GetAllItems()));

            // Three undos reverse the add, the Qty deletion and the City deletion, newest first.
            for (int undo = 0; undo < 3; undo++)
            {
                document.UndoBroker.UndoStack.Undo();
            }
            Assert.Equal("Id,Name,City,Qty", TestData.Names(view));
            // Undo restores City and Qty to the view and the drop-down, but the picked lists keep
            // only Name.
            Assert.Equal("Name/Name/Name/Name/Id,Name,City,Qty", Lists());
        }

        [Fact]
        public void SortAndFilterDropADeletedColumn()
        {
            DataDocument document = Stock();
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, new CellSelection());
            var sort = new ColumnSelectSortControlModel() { SourceColumns = view.Columns };
            sort.ViewColumnsSort.Add(view.Columns[1]);
            sort.ViewColumnsSort.Add(view.Columns[3]);
            Filter_Root filter = new Filter_Root();
            // Filters City, index 2, for the value Leeds.
            filter.Filters.Add(new Filter_Text_Compare(view.Columns[2]) { CompareValue = "Leeds" });
            var filterEdit = new FilterEditControlModel() { SourceColumns = view.Source.Columns, Filter = filter };

            Run(new CmdActionColumnsDelete(), context, 2);
            // Deleting City drops the filter that used it and removes City from the filter
            // editor's source list.
            Assert.Empty(filter.Filters);
            Assert.Equal("Id,Name,Qty", TestData.Names(filterEdit.ViewColumnsSource.GetAllItems()));
            // Removes Qty, the sort list's second column.
            Run(new CmdActionColumnsDelete(), context, 2);

            // The sort the Sort panel applies (its CurrentSort): its list, top first.
            RowSortEditable rowSort = new RowSortEditable(RowSort.Empty);
            // Rebuilds the panel's sort from its list in order, so the first list item becomes the
            // primary key.
            foreach (var item in sort.ViewColumnsSort.GetAllItems())
            {
                rowSort.AddBottom(item.SortColumn, item.SortType, item.Direction);
            }
            new CmdActionRowSortDirect().Execute(context, rowSort);
            // Only Id and Name are left, and rows sort by Name: both Ann rows, ids 2 and 3, keep
            // their table order ahead of Bob.
            Assert.Equal("2,Ann|3,Ann|1,Bob", TestData.Text(view));
        }
    }
}
