/*
 * Checks that view records survive a round trip through a temporary file and that column view
 * commands change only the view. Each file test writes to a unique name under the temp folder and
 * deletes it in finally. It then reads the file back against the columns of a freshly built
 * document, so matching is done against Column objects other than the ones saved. The last test
 * drives move, hide, hide-empty, sort and reset commands through TestData contexts and compares
 * view column names after each step, while the table keeps its own order.
 */
using System.IO;
using System.Linq;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet.Model;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// A view layout saved to a file and applied to another document, and a view set saved and read
    /// back (the clipboard paths need WPF).
    /// </summary>
    public class ViewRecordTests
    {
        /// <summary>
        /// Returns a new three-column, one-row document on each call, so saving and applying use
        /// separate tables.
        /// </summary>
        private static DataDocument Letters()
        {
            return TestData.Document(new[] { "A", "B", "C" }, new[] { "1", "2", "3" });
        }

        [Fact]
        public void ViewLayoutTakenFromAViewIsSavedAndAppliedToAnotherDocument()
        {
            View view = Letters().MainView.DataView;
            // AlignWith reorders the columns to C,A,B; hiding B then leaves "C,A" visible.
            view.ViewColumns.AlignWith(new[] { view.ViewColumns[2], view.ViewColumns[0], view.ViewColumns[1] });
            view.ViewColumns.Single(column => column.Column.Name == "B").Visible = false;
            Assert.Equal("C,A", TestData.Names(view));

            // as the grid's GetLayout takes it
            ViewLayoutRecord layout = new ViewLayoutRecord();
            // Takes every view column, hidden B included, so the record carries both order and
            // visibility rather than only the visible names.
            layout.Columns.Load(view.ViewColumns.Select(column => new ColumnViewRecord(column)));
            // A Guid in the name gives each run its own file.
            string fileName = Path.Combine(Path.GetTempPath(), "de-tests-" + System.Guid.NewGuid() + ".layout");
            try
            {
                layout.ToFile(fileName);
                ViewLayoutRecord loaded = ViewLayoutRecordExtensions.FromFile(fileName);

                View other = Letters().MainView.DataView;
                // The records came from another document's columns, yet the result follows their
                // order and visibility.
                loaded.Columns.ApplyTo(other);
                Assert.Equal("C,A", TestData.Names(other));
                // Text follows view order, so the row 1,2,3 reads as "3,1".
                Assert.Equal("3,1", TestData.Text(other));
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    
        [Fact]
        public void ViewSetKeepsEachViewsKindThroughItsFile()
        {
            DataDocument document = Letters();
            // Column index 1 is B; the record keeps that column plus MatchCase.
            ViewSetRecordDuplicateRows duplicates = new ViewSetRecordDuplicateRows { MatchCase = true };
            duplicates.ColumnsSelected.Add(new ColumnSelectRecord(document.DocumentTable.Columns[1]));
            ViewSetRecordCollection viewSet = new ViewSetRecordCollection
            {
                new ViewSetRecordQuickFilter { FilterExpression = "2", FilterInvert = true },
                duplicates,
            };
            // the kinds the page's ViewSet_Save keeps
            Assert.All(viewSet, record => Assert.True(record.ViewType.CanSave()));
            // Both records are written to one file and must come back in order.
            string fileName = Path.Combine(Path.GetTempPath(), "de-tests-" + System.Guid.NewGuid() + ".viewset");
            try
            {
                viewSet.ToFile(fileName);
                // Reading resolves saved columns against the collection given, here a new
                // document's columns, and the assertion checks the result only by name.
                ViewSetRecordCollection loaded = DocumentViewRecordExtensions.FromFile(fileName, Letters().DocumentTable.Columns);

                // IsType checks that the exact record type came back at its position, not just
                // some record.
                ViewSetRecordQuickFilter quickFilter = Assert.IsType<ViewSetRecordQuickFilter>(loaded[0]);
                Assert.Equal("2", quickFilter.FilterExpression);
                Assert.True(quickFilter.FilterInvert);
                ViewSetRecordDuplicateRows duplicateRows = Assert.IsType<ViewSetRecordDuplicateRows>(loaded[1]);
                Assert.True(duplicateRows.MatchCase);
                Assert.Equal("B", Assert.Single(duplicateRows.ColumnsSelected).Column.Name);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void ViewSetReadWithoutItsColumnsKeepsTheirNamesThroughACopyAndTheNextSave()
        {
            var columns = Letters().DocumentTable.Columns;
            // Both records refer to B, and the filter also to C, so the names to keep span two
            // record kinds.
            ViewSetRecordDuplicateRows duplicates = new ViewSetRecordDuplicateRows();
            duplicates.ColumnsSelected.Add(new ColumnSelectRecord(columns[1]));
            Filter_Root root = new Filter_Root();
            root.Filters.Add(new Filter_Column_Compare(columns[1]) { ColumnValue = columns[2] });
            ViewSetRecordCollection viewSet = new ViewSetRecordCollection { duplicates, new ViewSetRecordFilter { Filter = root } };
            string fileName = Path.Combine(Path.GetTempPath(), "de-tests-" + System.Guid.NewGuid() + ".viewset");
            try
            {
                viewSet.ToFile(fileName);
                // The file is read against a table holding only A, so B and C cannot be resolved
                // there; the test checks that their names are still carried.
                ViewSetRecordCollection loaded = DocumentViewRecordExtensions.FromFile(fileName, TestData.Document(new[] { "A" }).DocumentTable.Columns);
                ViewSetRecordFilter filter = (ViewSetRecordFilter)loaded[1];
                // Cloning the filter and saving again checks that unresolved columns keep their
                // names through Clone and ToFile as well as through the first read.
                filter.Filter = (Filter_Root)filter.Filter.Clone();
                loaded.ToFile(fileName);
                // Reading against the full A,B,C table resolves the names again; the ?. turns a
                // missing column into an assertion failure rather than an exception.
                ViewSetRecordCollection back = DocumentViewRecordExtensions.FromFile(fileName, Letters().DocumentTable.Columns);

                Assert.Equal("B", Assert.Single(((ViewSetRecordDuplicateRows)back[0]).ColumnsSelected).Column?.Name);
                Filter_Column_Compare compare = Assert.IsType<Filter_Column_Compare>(Assert.Single(((ViewSetRecordFilter)back[1]).Filter.Filters));
                Assert.Equal("B,C", compare.Column?.Name + "," + compare.ColumnValue?.Name);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void ViewColumnsHideMoveSortAndResetLeavingTheTable()
        {
            // Column Empty holds a single space, which hide-empty treats as empty.
            DataDocument document = TestData.Document(new[] { "Name", "Empty", "City", "Age" }, new[] { "Ann", " ", "Leeds", "3" });
            View view = document.MainView.DataView;

            // Column 0 is selected and moved right, which swaps Name and Empty.
            new CmdActionColumnMoveView().Execute(TestData.Context(document, CellSelection.ColumnRange(0, 1)), MovementHorizontal.Right);
            Assert.Equal("Empty,Name,City,Age", TestData.Names(view));
            // In view order, column 3 is now Age, which is hidden.
            new CmdActionColumnVisibleView().Execute(TestData.Context(document, CellSelection.ColumnRange(3, 1)), false);
            Assert.Equal("Empty,Name,City", TestData.Names(view));
            // Hide-empty goes through RunAsync, so both its ExecuteAsync and Execute run; it drops
            // Empty.
            TestData.RunAsync(new CmdActionColumnsViewHideEmpty(), TestData.Context(document, CellSelection.AllRange()), null);
            Assert.Equal("Name,City", TestData.Names(view));
            // Sorting all visible columns by name ascending puts City before Name, and the row
            // text follows.
            new CmdActionColumnSortView().Execute(TestData.Context(document, CellSelection.AllRange()), SortDirection.Ascending);
            Assert.Equal("City,Name", TestData.Names(view));
            Assert.Equal("Leeds,Ann", TestData.Text(view));
            // A fresh ViewTable over DocumentTable shows that the table's own order survives every
            // view change.
            Assert.Equal("Name,Empty,City,Age", TestData.Names(new ViewTable(document.DocumentTable)));

            // Reset restores table order and shows the hidden columns again.
            new CmdActionColumnsResetView().Execute(TestData.Context(document, CellSelection.AllRange()), null);
            Assert.Equal("Name,Empty,City,Age", TestData.Names(view));
        }
    }
}
