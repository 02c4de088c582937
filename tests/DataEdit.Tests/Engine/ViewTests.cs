/*
 * Runs the background actions behind the editor's filter, search, duplicate, summary and file load
 * and save features on small fixed tables, and checks their output as text. The progressive
 * actions write packets into a queue rather than a table. A receiver (RowReceiver or CellReceiver)
 * then drains that queue into a view or table, and only then are the results read. File tests work
 * on uniquely named temporary paths and delete them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.FormatList;
using DataEdit.Engine.Actions.AsyncExchange;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.Shared.CellStream;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using DataEdit.Engine.Helper;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The background actions behind the editor's views and panels, run as the GUI's worker runs
    /// them: Initialise, then Execute under a monitor.
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// Five rows used by several tests. Rows 1 and 4 are identical (North, Leeds, 10), and
        /// South, Bath occurs twice, once with an empty Amount.
        /// </summary>
        private static DataDocument Sales()
        {
            return TestData.Document(new[] { "Region", "City", "Amount" },
                new[] { "North", "Leeds", "10" }, new[] { "South", "Bath", "5" },
                new[] { "North", "York", "7" }, new[] { "North", "Leeds", "10" }, new[] { "South", "Bath", "" });
        }

        [Fact]
        public void FilterTreeFillsAFilteredViewAndDescribesItself()
        {
            DataDocument document = Sales();
            Table table = document.DocumentTable;
            // Match All combines the two filters with AND, which the description assert at the end
            // relies on.
            Filter_Root root = new Filter_Root() { Match = GroupMatch.All };
            // The compare value is lower case while the data holds North; the expected result
            // shows this comparison ignores case.
            root.Filters.Add(new Filter_Text_Compare(table.Columns[0]) { Comparison = ComparisonText.Equal, CompareValue = "north" });
            // DoesNot inverts Start_With, so this filter drops the Leeds rows.
            root.Filters.Add(new Filter_Text_Compare(table.Columns[1]) { Comparison = ComparisonText.Start_With, CompareValue = "Le", Match = ElementMatchText.DoesNot });

            // The action writes matching rows as packets here. Nothing reaches a view until a
            // RowReceiver processes the queue.
            RowPacketQueue queue = new RowPacketQueue();
            TestData.Run(new ProgressiveFilterAction(), new ProgressiveFilterParams()
            {
                Source = document.MainView.DataView,
                Target = queue,
                FilterCompiled = root.Compile(),
                CallbackRowUpdate = tracker => { }
            });
            // The filtered view is built over the same table, and only the received rows are
            // placed in it.
            ViewManual filtered = new ViewManual(table);
            new RowReceiver(filtered).ProcessQueue(queue, null);

            // The North rows are Leeds, York and Leeds; with the two Leeds rows excluded, only
            // York is left.
            Assert.Equal("North,York,7", TestData.Text(filtered));
            Assert.Contains(" AND ", root.MakeDescription());
        }

        [Fact]
        public void SearchWithACellRuleFillsAConstructViewWithRowsItWouldChange()
        {
            DataDocument document = Sales();
            // The construct view is built over the main view and is filled below with the rows the
            // search finds.
            DocumentViewConstruct construct = new DocumentViewConstruct(document, document.MainView);
            // Wrapping the rule in a processor lets the search test whether it would change a
            // cell. Of the cities, only Leeds contains ee.
            ProcessorOperationCell_Base rule = new ProcessorOperationCell_Base(new RuleOperationCell_TextReplace() { Find = "ee", Replace = "x" });

            // the City column only, as the search panel sends the selection's bounds
            RowPacketQueue queue = new RowPacketQueue();
            TestData.Run(new ProgressiveSearchAction(), new ProgressiveSearchParams()
            {
                Source = document.MainView.DataView,
                Target = queue,
                CellProcessor = rule,
                Bounds = new CellRect(0, 4, 1, 1),
                CallbackRowUpdate = tracker => { }
            });
            // The receiver fills the construct view's own DataView, not the main view.
            new RowReceiver(construct.DataView).ProcessQueue(queue);

            // Both Leeds rows are listed, and their cells are unchanged: the search collects rows
            // and does not apply the replacement.
            Assert.Equal("North,Leeds,10|North,Leeds,10", TestData.Text(construct.DataView));
        }

        [Fact]
        public void DuplicateRowsViewListsEveryRowOfARepeatedKey()
        {
            DataDocument document = Sales();
            Table table = document.DocumentTable;

            // Duplicates are keyed on Region and City only, so the Bath row with an empty Amount
            // still pairs with the other Bath row.
            FindDuplicateRowsResult result = TestData.Run(new FindDuplicateRowsAction(), new FindDuplicateRowsParams()
            {
                Source = table,
                Columns = new[] { table.Columns[0], table.Columns[1] }
            });

            // Both sides are sorted, so the order in which the action returns rows does not
            // matter. Index 1 is City.
            Assert.Equal(new[] { "Leeds", "Bath", "Leeds", "Bath" }.OrderBy(x => x), result.Result.Select(row => row[1]).OrderBy(x => x));
        }

        [Fact]
        public void SummaryGroupsByKeyColumns()
        {
            DataDocument document = Sales();
            View view = document.MainView.DataView;

            // Groups by changes in Region and summarises Amount as integers, with invariant
            // culture so number formatting does not depend on the machine.
            SummaryCalculateResult result = TestData.Run(new SummaryCalculateAction(), new SummaryCalculateParams()
            {
                Source = view,
                ColumnsChangeOf = new[] { view.Columns[0] },
                ColumnSumarise = view.Columns[2],
                TypeSummarise = TextType.Integer,
                Region = System.Globalization.CultureInfo.InvariantCulture
            });

            View summary = new ViewTable(result.Result);
            Assert.Equal("For: Region,Count,%,Filled,%,Empty,%,Minimum,Maximum,Average,Total", TestData.Names(summary));
            // North has 3 of 5 rows, giving 60.00 %, all filled. Its amounts are 10, 7 and 10:
            // minimum 7, maximum 10, total 27, average 27 / 3 = 9. South has 2 rows (40.00 %), one
            // filled and one empty, so its minimum, maximum, average and total are all 5.
            Assert.Equal("North,3,60.00,3,100.0,0,0.0,7,10,9,27|South,2,40.00,1,50.00,1,50.00,5,5,5,5", TestData.Text(summary));
        }

        [Fact]
        public void CsvFileLoadsIntoATableAndSavesBack()
        {
            // The folder is unique per run and is deleted recursively in finally, which also
            // removes out.csv.
            string folder = Path.Combine(Path.GetTempPath(), "DataEditTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string source = Path.Combine(folder, "in.csv");
                // The input covers doubled quotes, a comma inside quotes, a quoted CRLF inside a
                // field, and a last row with only one field.
                File.WriteAllText(source, "Name,Note\r\nAnn,\"says \"\"hi\"\", twice\"\r\nBob,\"two\r\nlines\"\r\nCy\r\n");
                // The same CRLF configuration is used for the load and for the save, so the saved
                // line breaks can be compared exactly.
                ConfigurationCSV configuration = new ConfigurationCSV() { LineSeperator = LineBreak.Format.CRLF };

                LoadFileTableResult loaded = TestData.Run(new LoadFileTableAction(), new LoadFileTableParams()
                {
                    Source = AdapterMacros.CreateCSVFileAdaptor(source, configuration, ExchangeOptionsCSV.Default())
                });
                Table table = loaded.Result;
                Assert.Equal("Name,Note", TestData.Names(new ViewTable(table)));
                // Quotes are unescaped and the CRLF inside Bob's note stays in the cell. Cy's
                // missing Note is loaded as an empty cell.
                Assert.Equal("Ann,says \"hi\", twice|Bob,two\r\nlines|Cy,", TestData.Text(new ViewTable(table)));

                string target = Path.Combine(folder, "out.csv");
                // The save adaptor is created with null options, while the load used the CSV
                // defaults.
                TestData.Run(new SaveFileTableAction(), new SaveFileTableParams()
                {
                    Target = AdapterMacros.CreateCSVFileAdaptor(target, configuration, null),
                    Source = new ViewTable(table)
                });
                // Fields holding quotes, commas or line breaks are quoted again with doubled
                // quotes. Cy's row is written with its empty second field, and the file has no
                // final line break.
                Assert.Equal("Name,Note\r\nAnn,\"says \"\"hi\"\", twice\"\r\nBob,\"two\r\nlines\"\r\nCy,", File.ReadAllText(target));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CsvFileLoadsProgressivelyInCellPackets()
        {
            string source = Path.Combine(Path.GetTempPath(), "DataEditProgressive-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(source, "A,B\r\n1,2\r\n3,\"x,y\"\r\n5\r\n");
            try
            {
                CellPacketQueue queue = new CellPacketQueue();
                // This is the same CSV shape loaded in cell packets. The schema travels in the
                // queue too, and is read from it after the run.
                LoadFileTableProgressiveResult result = TestData.Run(new LoadFileTableProgressiveAction(), new LoadFileTableProgressiveParams()
                {
                    Source = AdapterMacros.CreateCSVFileAdaptor(source, new ConfigurationCSV(), null),
                    Target = queue,
                    CallbackRowUpdate = tracker => { }
                });
                Table table = new Table(queue.SchemaColumns);
                // The table is created from the queue's schema first, and the CellReceiver then
                // fills it from the packets.
                new CellReceiver(table).ProcessQueue(queue, null);

                Assert.Equal("A,B", TestData.Names(new ViewTable(table)));
                // In this joined text the x,y of row 2 is a single cell whose value contains a
                // comma.
                Assert.Equal("1,2|3,x,y|5,", TestData.Text(new ViewTable(table)));
                // Five data cells are counted: 1, 2, 3, x,y and 5. The header is not counted, nor
                // is the missing B of the last row.
                Assert.Equal(5UL, result.CellCount);
            }
            finally
            {
                File.Delete(source);
            }
        }

        [Fact]
        public void DataProfileAndCompressedNameConfigureTheFileLoad()
        {
            // The .gz ending is what FileNameToCompressed reads below to switch the load to
            // compressed input.
            string source = Path.Combine(Path.GetTempPath(), "DataEditProfile-" + Guid.NewGuid().ToString("N") + ".csv.gz");
            // Disposing the gzip stream at the end of the using block finishes the compressed file
            // before it is read.
            using (var gzip = new System.IO.Compression.GZipStream(File.Create(source), System.IO.Compression.CompressionLevel.Fastest))
            {
                // Semicolon-separated data with single quotes as field delimiters. The first field
                // contains the separator.
                gzip.Write(System.Text.Encoding.UTF8.GetBytes("A;B\r\n'x;y';2\r\n"));
            }
            try
            {
                DataProfile profile = new DataProfile() { FieldSeparate = ";", FieldOpen = "'", FieldClose = "'", FirstRowHeader = true };
                // The profile's separators and header flag become the configuration, and the file
                // name then adds compression to it.
                IConfiguration configuration = profile.ToConfiguration(false).FileNameToCompressed(source);

                LoadFileTableResult loaded = TestData.Run(new LoadFileTableAction(), new LoadFileTableParams()
                {
                    Source = AdapterMacros.CreateAdaptor(configuration, ExchangeOptionsCSV.Default(), new FileContainer(source))
                });

                Assert.Equal("A,B", TestData.Names(new ViewTable(loaded.Result)));
                // The quoted field keeps its semicolon as text instead of splitting on it.
                Assert.Equal("x;y,2", TestData.Text(new ViewTable(loaded.Result)));
                // The reverse mapping appends the compression ending to a plain file name.
                Assert.Equal("out.csv.gz", configuration.CompressedToFileName("out.csv"));
            }
            finally
            {
                File.Delete(source);
            }
        }
    }
}
