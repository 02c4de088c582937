/*
 * Covers the header row commands, the quick filter and the file actions of a file system location.
 * The header test moves a row into the column names and back, with undo, redo and the HasHeader
 * flag. The quick filter runs synchronously into a RowPacketQueue, whose rows a RowReceiver then
 * replays into a fresh ViewManual for reading. The location test works in a new temporary folder
 * and deletes it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.DataLocation.Actions;
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.Location.Implimentation;
using DataEdit.Engine.DataLocation.LocationFilter;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// Header row commands, the quick filter and the data location's file actions.
    /// </summary>
    public class RowAndLocationTests
    {
        [Fact]
        public void RowBecomesTheHeaderAndBackWithTheHasHeaderFlag()
        {
            DataDocument document = TestData.Document(new[] { "A", "B" }, new[] { "Name", "City" }, new[] { "Ann", "Leeds" });
            // The document starts without a header, so "A,B" are the column names and "Name,City"
            // is data row 0.
            document.Configuration.HasHeader = false;
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.RowRange(0, 1));

            ActionCapture capture = new CmdActionMakeRowHeader().Execute(context, null);
            // The selected row's values become the column names and leave only the Ann row as
            // data; the command also sets HasHeader.
            Assert.Equal("Name,City", TestData.Names(view));
            Assert.Equal("Ann,Leeds", TestData.Text(view));
            Assert.True(document.Configuration.HasHeader);

            // Undo restores the names, puts the Name,City row back and clears HasHeader.
            capture.Undo();
            Assert.Equal("A,B", TestData.Names(view));
            Assert.Equal("Name,City|Ann,Leeds", TestData.Text(view));
            Assert.False(document.Configuration.HasHeader);

            capture.Redo();
            // Redo first puts Name,City back in the names, so the reverse command has a header to
            // turn into row 0. Row 0 comes back and HasHeader is cleared again.
            ActionCapture back = new CmdActionMakeHeaderRow().Execute(context, null);
            Assert.Equal("Name,City|Ann,Leeds", TestData.Text(view));
            Assert.False(document.Configuration.HasHeader);
        }

        [Fact]
        public void QuickFilterMatchesWordsIgnoringAccentsAndInverts()
        {
            // Row 0 is spelled with a diaeresis and row 2 without, to show matching that ignores
            // accents.
            DataDocument document = TestData.Document(new[] { "Name", "City" },
                new[] { "Zoë", "Leeds" }, new[] { "Bob", "York" }, new[] { "Zoe", "Bath" });

            // Runs the quick filter over the main view and returns the kept rows as text, read
            // from a fresh ViewManual over the same table.
            string Filter(string text, bool matchAll, bool invert)
            {
                RowPacketQueue queue = new RowPacketQueue();
                TestData.Run(new ProgressiveQuickFilterAction(), new ProgressiveQuickFilterParams()
                {
                    Source = document.MainView.DataView,
                    Target = queue,
                    Filter = text,
                    MatchAll = matchAll,
                    Invert = invert,
                    CallbackRowUpdate = tracker => { }
                });
                ViewManual view = new ViewManual(document.DocumentTable);
                new RowReceiver(view).ProcessQueue(queue, null);
                return TestData.Text(view);
            }

            // The lowercase query without an accent matches both the accented and the plain
            // spelling, so case and accents are both ignored.
            Assert.Equal("Zoë,Leeds|Zoe,Bath", Filter("zoe", false, false));
            // With MatchAll, every word must match: only row 0 has both "zoe" and "lee" (within
            // Leeds).
            Assert.Equal("Zoë,Leeds", Filter("zoe lee", true, false));
            // Invert keeps the rows that the plain "zoe" query drops.
            Assert.Equal("Bob,York", Filter("zoe", false, true));
            // A query of only whitespace keeps every row.
            Assert.Equal("Zoë,Leeds|Bob,York|Zoe,Bath", Filter(" ", false, false));
        }

        [Fact]
        public void LocationListsFiltersMovesAndDeletesFiles()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder;
            // the folder name contains "Location".
            string root = Path.Combine(Path.GetTempPath(), "DataEditLocation-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            try
            {
                File.WriteAllText(Path.Combine(root, "a.csv"), "x");
                File.WriteAllText(Path.Combine(root, "b.txt"), "y");
                // Paths passed to the actions are relative to this root; "" is the root itself.
                FileSystemLocation location = new FileSystemLocation(root);
                FilterAcceptReject filter = new FilterAcceptReject();
                filter.AcceptFilter.Add("*.csv");

                FetchItemsResult listed = TestData.Run(new FetchItemsAction(), new FetchItemsParams() { Location = location, RootPath = "", Filter = filter });
                // The folder sub is listed even though it does not match *.csv, and it comes
                // before the files; b.txt is dropped by the filter.
                Assert.Equal(new[] { "sub", "a.csv" }, listed.Items.Select(item => item.Name));
                // a search filter, as the navigation panel builds it, tests the file's name, not its folder's
                FilterAcceptReject search = new FilterAcceptReject();
                // The root folder's name contains "Location" but b.txt's name does not. The test
                // expects no file here, because the pattern is tested against the file name only.
                search.AcceptFilter.Add("*Location*.txt");
                listed = TestData.Run(new FetchItemsAction(), new FetchItemsParams() { Location = location, RootPath = "", Filter = search });
                Assert.Equal(new[] { "sub" }, listed.Items.Select(item => item.Name));

                TestData.Run(new MoveItemsAction(), new MoveItemsParams() { Location = location, PathFrom = "a.csv", PathTo = Path.Combine("sub", "a.csv") });
                Assert.True(File.Exists(Path.Combine(root, "sub", "a.csv")));
                Assert.False(File.Exists(Path.Combine(root, "a.csv")));
                // A move onto a path that already exists returns null instead of a result.
                Assert.Null(TestData.Run(new MoveItemsAction(), new MoveItemsParams() { Location = location, PathFrom = "b.txt", PathTo = Path.Combine("sub", "a.csv") }));

                // Deleting the folder also removes the a.csv moved into it, so the root is left
                // empty.
                TestData.Run(new DeleteItemsAction(), new DeleteItemsParams() { Location = location, FilePaths = new[] { "b.txt" }, FolderPaths = new[] { "sub" } });
                Assert.Empty(Directory.GetFileSystemEntries(root));
            }
            finally
            {
                // The recursive delete runs even when an assertion fails.
                Directory.Delete(root, true);
            }
        }
    }
}
