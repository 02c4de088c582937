/*
 * Runs each file operation end to end. A test writes CSV input into the runner's folder and loads
 * the input's table to pick columns. It then fills an operation definition, runs it and compares
 * the output file's lines. LoadTable is given the definition's own delimiter rules, so settings
 * such as encoding are set before the table is read. Two tests start background preview actions
 * through Messenger and read their completed results, and one round-trips a definition through
 * JSON.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DataApp.Shared.Engine.Actions.Preview;
using DataApp.Shared.Engine.Exchange.Shaper.Constant;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataTools.Engine.Macro;
using DataTools.Engine.Helper;
using DataTools.Engine.MultiView.Columns;
using DataTools.Engine.Actions.Preview;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.RowSplit.Model;
using DataTools.Engine.Operation.Definition.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.TextTable.Shared;
using Xunit;

namespace DataTools.Tests
{
    /// <summary>
    /// One test per operation of the main window, each on CSV files it writes.
    /// </summary>
    public class OperationJobTests
    {
        [Fact]
        public void DeduplicateRow_KeepsFirstRowOfEachKey()
        {
            using var runner = new OperationRunner();
            // "Anne", " ANNE " and "Ánne!" differ only in case, surrounding spaces, diacritics and
            // punctuation, so with the two ignore flags they form one key and only row 1 survives;
            // Bob is a key of its own.
            string source = runner.Write("people.csv", "id,name,city", "1,Anne,Paris", "2, ANNE ,Rome", "3,Ánne!,Oslo", "4,Bob,Lyon");
            var definition = new OperationDefinition_DeduplicateRow
            {
                FileNameSource = source,
                FileNameOutput = Path.Combine(runner.Folder, "unique.csv"),
                KeyIgnorePunctuation = true,
                KeyIgnoreDiacritics = true,
            };
            // The source is read in the specific code page it is written in.
            File.WriteAllText(source, File.ReadAllText(source), Encoding.Latin1);
            // Custom with EncodingSpecific makes the reader use ISO-8859-1, matching the Latin1
            // rewrite above so that Á reads back as one character.
            definition.DelimitersSourceSource.Encoding = TextFileEncoding.EncodingSupported.Custom;
            definition.DelimitersSourceSource.EncodingSpecific = "iso-8859-1";
            var table = runner.LoadTable(definition.DelimitersSourceSource, source);
            // Key and output columns differ: name decides duplicates, while only id and city are
            // written.
            definition.ColumnsKey.Add(OperationRunner.Column(table, "name"));
            definition.ColumnsOutput.Add(OperationRunner.Column(table, "id"));
            definition.ColumnsOutput.Add(OperationRunner.Column(table, "city"));

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            Assert.Equal(new[] { "id,city", "1,Paris", "4,Lyon" }, runner.Read("unique.csv"));
        }

        [Fact]
        public void MergeColumn_LeftJoinsOnMappedKeys()
        {
            using var runner = new OperationRunner();
            string left = runner.Write("left.csv", "id,name", "1,Anne", "2,Bob", "3,Cleo");
            // The right rows come in another order and have no code 2.
            string right = runner.Write("right.csv", "code,amount", "3,30", "1,10");
            var definition = new OperationDefinition_MergeColumn
            {
                FileNameLeft = left,
                FileNameRight = right,
                FileNameOutput = Path.Combine(runner.Folder, "joined.csv"),
            };
            var tableLeft = runner.LoadTable(definition.DelimitersSourceLeft, left);
            var tableRight = runner.LoadTable(definition.DelimitersSourceRight, right);
            // The map pairs left id with right code, so the key columns need not share a name.
            definition.ColumnMap.Add(new ColumnMap { ColumnLeft = OperationRunner.Column(tableLeft, "id"), ColumnRight = OperationRunner.Column(tableRight, "code") });
            definition.ColumnsLeft.Add(OperationRunner.Column(tableLeft, "id"));
            definition.ColumnsLeft.Add(OperationRunner.Column(tableLeft, "name"));
            definition.ColumnsRight.Add(OperationRunner.Column(tableRight, "amount"));

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // Left row order is kept; Bob has no match and gets an empty amount, as in a left
            // join.
            Assert.Equal(new[] { "id,name,amount", "1,Anne,10", "2,Bob,", "3,Cleo,30" }, runner.Read("joined.csv"));
        }

        [Fact]
        public void MergeColumn_WritesALeftRowOncePerMatchingRightRow()
        {
            using var runner = new OperationRunner();
            string left = runner.Write("left.csv", "id,name", "1,Anne", "2,Bob");
            // Two right rows share code 1.
            string right = runner.Write("right.csv", "code,amount", "1,10", "1,11");
            var definition = new OperationDefinition_MergeColumn { FileNameLeft = left, FileNameRight = right, FileNameOutput = Path.Combine(runner.Folder, "joined.csv") };
            var tableLeft = runner.LoadTable(definition.DelimitersSourceLeft, left);
            var tableRight = runner.LoadTable(definition.DelimitersSourceRight, right);
            definition.ColumnMap.Add(new ColumnMap { ColumnLeft = OperationRunner.Column(tableLeft, "id"), ColumnRight = OperationRunner.Column(tableRight, "code") });
            definition.ColumnsLeft.Add(OperationRunner.Column(tableLeft, "name"));
            definition.ColumnsRight.Add(OperationRunner.Column(tableRight, "amount"));

            runner.Run(definition);

            // Anne is written once per match, 10 then 11 in right-file order; Bob still appears
            // once, with an empty amount.
            Assert.Equal(new[] { "name,amount", "Anne,10", "Anne,11", "Bob," }, runner.Read("joined.csv"));
        }

        [Fact]
        public void MergeColumn_JoinPreviewShowsMatchedRightValues()
        {
            using var runner = new OperationRunner();
            // Key A1 differs from the right's a1 only in case, and b2 has no match.
            string left = runner.Write("left.csv", "id,name", "A1,Anne", "b2,Bob");
            string right = runner.Write("right.csv", "code,amount", "a1,10");
            var definition = new OperationDefinition_MergeColumn { FileNameLeft = left, FileNameRight = right };
            var tableLeft = runner.LoadTable(definition.DelimitersSourceLeft, left);
            var tableRight = runner.LoadTable(definition.DelimitersSourceRight, right);
            definition.ColumnMap.Add(new ColumnMap { ColumnLeft = OperationRunner.Column(tableLeft, "id"), ColumnRight = OperationRunner.Column(tableRight, "code") });
            definition.ColumnsLeft.Add(OperationRunner.Column(tableLeft, "name"));
            definition.ColumnsRight.Add(OperationRunner.Column(tableRight, "amount"));
            // The preview takes the definition's case and white-space settings; with their
            // defaults A1 still matches a1, as the 10 in row 0 shows.
            var arguments = new CreateJoinPreviewParams
            {
                Left = tableLeft,
                Right = tableRight,
                ColumnsLeft = definition.ColumnsLeft,
                ColumnsRight = definition.ColumnsRight,
                ColumnMap = definition.ColumnMap,
                IgnoreCase = definition.KeyIgnoreCase,
                IgnoreWhiteSpace = definition.KeyIgnoreWhiteSpace,
            };

            // Start gets the arguments and runner.Completed; runner.Complete yields the finished
            // action, whose Result is the preview view.
            var view = runner.Complete(Messenger.Start<CreateJoinPreviewAction, CreateJoinPreviewParams, CreateJoinPreviewResult>(arguments, runner.Completed)).Result;

            Assert.Equal(2, view.RowCount);
            Assert.Equal(new[] { "name", "amount" }, view.Columns.Select(column => column.Name));
            Assert.Equal(new[] { "Anne", "10" }, view.Columns.Select(column => column.GetValue(0)));
            Assert.Equal(new[] { "Bob", "" }, view.Columns.Select(column => column.GetValue(1)));

            // Replacing a preview column with a virtual column over left id shows that the view
            // reads cells through its columns, so row 1 now gives b2.
            view.Columns[1] = new ColumnVirtualTable(tableLeft.Columns[0]);
            Assert.Equal(new[] { "Bob", "b2" }, view.Columns.Select(column => column.GetValue(1)));
        }

        [Fact]
        public void MergeRow_AlignsFilesByNameUnderOneHeader()
        {
            using var runner = new OperationRunner();
            string first = runner.Write("first.csv", "id,name", "1,Anne");
            // The second file's headers come in another order and case, and add extra.
            string second = runner.Write("second.csv", "Name,ID,extra", "Bob,2,x");
            var definition = new OperationDefinition_MergeRow
            {
                FileNameOutput = Path.Combine(runner.Folder, "all.csv"),
                HeaderAlign = OperationDefinition_MergeRow.HeaderAlignment.Name,
                HeaderPosition = OperationDefinition_MergeRow.HeaderMode.SingleTopUseFirst,
            };
            // FileList order sets the order of the output rows.
            definition.FileList.Add(new FileReference(first));
            definition.FileList.Add(new FileReference(second));

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // Name alignment matches id to ID and name to Name regardless of case.
            // SingleTopUseFirst keeps the first file's names, with extra appended, and Anne's row
            // gets an empty extra.
            Assert.Equal(new[] { "id,name,extra", "1,Anne,", "2,Bob,x" }, runner.Read("all.csv"));
        }

        [Fact]
        public void MergeRow_AlignsByIndexWithGzipFileAndCombinedHeader()
        {
            using var runner = new OperationRunner();
            string first = runner.Write("first.csv", "id,name", "1,Anne");
            string second = Path.Combine(runner.Folder, "second.csv.gz");
            // The second input is gzip-compressed CSV ending in CRLF, stored under a .gz name.
            using (var gzip = new GZipStream(File.Create(second), CompressionLevel.Fastest))
            {
                gzip.Write(Encoding.UTF8.GetBytes("ID,label\r\n2,Bob\r\n"));
            }
            // Index alignment pairs columns by position: id with ID and name with label.
            var definition = new OperationDefinition_MergeRow
            {
                FileNameOutput = Path.Combine(runner.Folder, "all.csv"),
                HeaderAlign = OperationDefinition_MergeRow.HeaderAlignment.Index,
                HeaderPosition = OperationDefinition_MergeRow.HeaderMode.SingleTopCombine,
            };
            definition.FileList.Add(new FileReference(first));
            definition.FileList.Add(new FileReference(second));

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // Names that differ only by case are one; others at one place are joined by a line
            // break, written inside a cell as the output's cell line break (CRLF).
            Assert.Equal("id,\"name\r\nlabel\"\r\n1,Anne\r\n2,Bob\r\n", File.ReadAllText(Path.Combine(runner.Folder, "all.csv")));
        }

        [Fact]
        public void SplitRow_ByRowCount_WritesBlocksOfRows()
        {
            using var runner = new OperationRunner();
            string source = runner.Write("rows.csv", "n", "1", "2", "3", "4", "5");
            // Five rows, two per block, give blocks 1-2, 3-4 and 5.
            var definition = SplitDefinition(runner, source, new SplitShape_RowCount { RowsPerBlock = 2 });

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // Each part repeats the header, and its name is the output name plus a four-digit
            // block number.
            Assert.Equal(new[] { "n", "1", "2" }, runner.Read("part_0001.csv"));
            Assert.Equal(new[] { "n", "3", "4" }, runner.Read("part_0002.csv"));
            Assert.Equal(new[] { "n", "5" }, runner.Read("part_0003.csv"));
        }

        [Theory]
        // Top down fills each bucket before the next; a new cycle goes on from the bucket where the last one stopped.
        [InlineData(SplitShape_RowRatio.AllocationType.TopDown, new[] { "n", "1", "2", "5", "6" }, new[] { "n", "3", "4" })]
        // Even spread deals the rows out over the buckets in turn.
        [InlineData(SplitShape_RowRatio.AllocationType.EvenSpread, new[] { "n", "1", "3", "5", "6" }, new[] { "n", "2", "4" })]
        public void SplitRow_ByRatio_FillsBucketsInTurn(SplitShape_RowRatio.AllocationType allocation, string[] train, string[] test)
        {
            using var runner = new OperationRunner();
            string source = runner.Write("rows.csv", "n", "1", "2", "3", "4", "5", "6");
            var shape = new SplitShape_RowRatio { Allocation = allocation };
            // Sizes 2 and 1 give a 2:1 share of six rows, so both allocations put four rows in
            // train and two in test, only in a different order.
            shape.Buckets.Add(new RatioBucket { BucketName = "train", BucketSize = 2 });
            shape.Buckets.Add(new RatioBucket { BucketName = "test", BucketSize = 1 });
            var definition = SplitDefinition(runner, source, shape);

            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // Ratio outputs take the bucket name as suffix, giving part_train and part_test.
            Assert.Equal(train, runner.Read("part_train.csv"));
            Assert.Equal(test, runner.Read("part_test.csv"));
        }

        [Fact]
        public void SplitRow_ByColumnValue_WritesOneFilePerValue()
        {
            using var runner = new OperationRunner();
            string source = runner.Write("rows.csv", "n,city", "1,Paris", "2,Rome", "3,paris");
            var shape = new SplitShape_ColumnValue();
            var definition = SplitDefinition(runner, source, shape);
            // The table is loaded after SplitDefinition so that the city column is picked under
            // the same source rules.
            var table = runner.LoadTable(definition.DelimitersSourceSource, source);
            // AsIs, another name of Whole: the whole value.
            shape.ColumnValues.Add(new ColumnValue { Column = table.Columns.First(column => column.Name == "city"), FieldPart = GroupTextPart.AsIs, FieldCase = GroupTextCase.Upper });

            // Upper-casing the whole city value groups Paris and paris together, while each row
            // keeps its original text.
            var tracker = runner.Run(definition);

            Assert.Equal(ActionState.Status.Succeeded, tracker.Status);
            // File names use the upper-cased group value.
            Assert.Equal(new[] { "n,city", "1,Paris", "3,paris" }, runner.Read("part_PARIS.csv"));
            Assert.Equal(new[] { "n,city", "2,Rome" }, runner.Read("part_ROME.csv"));
        }

        [Fact]
        public void Definition_SavedToJsonLoadsBack()
        {
            var definition = new OperationDefinition_SplitRow
            {
                FileNameSource = "in.csv",
                FileNameOutput = "out.csv",
                KeyIgnorePunctuation = true,
            };
            // Tab is given by name and must read back as the character '\t'.
            definition.DelimitersSourceSource.FieldSeparate = "Tab";
            definition.DelimetersOutput.FieldSeparate = ";";
            var shape = new SplitShape_RowRatio();
            shape.Buckets.Add(new RatioBucket { BucketName = "train", BucketSize = 80 });
            definition.SplitShape = shape;

            var writer = new StringWriter();
            JSON.EncodeTo(definition, writer);
            // Encodes to text and decodes into a new definition, so every assertion below checks
            // the decoded copy.
            var loaded = JSON.DecodeFrom<OperationDefinition_SplitRow>(new StringReader(writer.ToString()));

            Assert.Equal("in.csv", loaded.FileNameSource);
            Assert.Equal("out.csv", loaded.FileNameOutput);
            Assert.True(loaded.KeyIgnorePunctuation);
            Assert.Equal('\t', loaded.DelimitersSourceSource.FieldSeparateChar);
            Assert.Equal(';', loaded.DelimetersOutput.FieldSeparateChar);
            // The shape is saved with its concrete type, so it decodes as SplitShape_RowRatio
            // rather than the base.
            var loadedShape = Assert.IsType<SplitShape_RowRatio>(loaded.SplitShape);
            Assert.Equal("train", Assert.Single(loadedShape.Buckets).BucketName);
            // After decoding, the shape's Parent chain leads back to the loaded definition itself.
            Assert.Same(loaded, loadedShape.Parent.GetRootElement());

            // A clone of the delimiters keeps their settings and their definition.
            var sourceCopy = (DelimitersRuleSource)definition.DelimitersSourceSource.Clone();
            var outputCopy = (DelimitersRuleOutput)definition.DelimetersOutput.Clone();
            Assert.Equal(new[] { '\t', ';' }, new[] { sourceCopy.FieldSeparateChar, outputCopy.FieldSeparateChar });
            Assert.Same(definition, sourceCopy.Parent);
            Assert.Same(definition, outputCopy.Parent);

            // Definitions saved when the quoting choice was a yes/no flag still load.
            var older = JSON.Decode<OperationDefinition_DeduplicateRow>("{\"DelimetersOutput\": {\"AlwaysSurroundField\": true}}");
            // A JSON true for the old flag maps to CSVQuoteMode.AlwaysSurroundFields.
            Assert.Equal(CSVQuoteMode.AlwaysSurroundFields, older.DelimetersOutput.AlwaysSurroundField);
        }

        [Fact]
        public void Preview_ShowsTheSourceFilesFirstLinesAsTextAndAsRows()
        {
            using var runner = new OperationRunner();
            // The second line holds a quoted field containing a comma.
            string source = runner.Write("people.csv", "id,name", "1,\"Anne, B\"", "2,Bob");
            var delimiters = new OperationDefinition_DeduplicateRow().DelimitersSourceSource;
            // The descriptor is built from default source rules and the runner's profile resolver;
            // it must be text based to feed the line preview.
            var descriptor = DelimeterHelper.CreateSourceDescriptor(delimiters, source, runner.CreateContext().FuncResolveProfile);
            // LineCount 2 takes the header and the first data row.
            var parameters = new LoadSourceTextParams { Source = Assert.IsAssignableFrom<ISourceDescriptorText>(descriptor), LineCount = 2 };

            string text = runner.Complete(Messenger.Start<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(parameters, runner.Completed)).Result;
            var table = runner.LoadTable(delimiters, source);

            // The text keeps quotes as written and ends each line, the last included, with
            // Environment.NewLine; the parsed table has both data rows and unquotes the comma
            // field.
            Assert.Equal("id,name" + System.Environment.NewLine + "1,\"Anne, B\"" + System.Environment.NewLine, text);
            Assert.Equal(new[] { "id", "name" }, table.Columns.Select(column => column.Name));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Anne, B", table.Rows[0][1]);
        }

        /// <summary>
        /// Builds a split definition over source that writes every source column in source order;
        /// output names derive from part.csv.
        /// </summary>
        internal static OperationDefinition_SplitRow SplitDefinition(OperationRunner runner, string source, SplitShape_Base shape)
        {
            var definition = new OperationDefinition_SplitRow
            {
                FileNameSource = source,
                FileNameOutput = Path.Combine(runner.Folder, "part.csv"),
                SplitShape = shape,
            };
            // Loads the table with the definition's own source rules to collect its columns.
            var table = runner.LoadTable(definition.DelimitersSourceSource, source);
            foreach (var column in table.Columns)
            {
                definition.ColumnsOutput.Add(new ColumnRef(column));
            }
            return definition;
        }
    }
}
