/*
 * Checks the preview actions behind the GUI by running them through Messenger.Run, which returns
 * each action's result directly. Each test writes its input files into a fresh TestFolder and
 * parses a directory-to-directory Job built by TestFolder.DirectoryJob, with a CSV profile
 * filtered to "*.csv". It then either runs the find-descriptors action on the job's executor or
 * first resolves the single source descriptor itself. It covers a source paired with its output,
 * the first rows buffered into a StageTable that replays as a source, the raw first lines of a
 * source, and a missing input directory.
 */
using System;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using static WelmeLio.Core.Architecture.Background;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>What the GUI's preview rests on: the source-to-output list and the buffered first rows.</summary>
    public class PreviewTests
    {
        /// <summary>
        /// Parses the Job JSON, builds its executor and runs the find-descriptors action on it; the
        /// result lists one entry per source, each with its source, its target and their names.
        /// </summary>
        private static PreviewFindDescriptorsResult Preview(String jobJson)
        {
            JobRules jobRules = JobRules.FromJson(jobJson);
            return Messenger.Run<PreviewFindDescriptorsAction, PreviewFindDescriptorsParams, PreviewFindDescriptorsResult>(new PreviewFindDescriptorsParams { ProcessorExecutor = jobRules.CreateExecutor() });
        }

        [Fact]
        public void ListsEachSourceWithItsOutput()
        {
            using TestFolder folder = new TestFolder();
            folder.Write("in/a.csv", "N\n1\n");

            PreviewFindDescriptorsResult result = Preview(folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));

            // One CSV file in the input gives exactly one pair, and the CSV output keeps the
            // source's file name.
            Assert.Equal("a.csv>a.csv", String.Join(";", result.Result.Select(p => p.SourceName + ">" + p.TargetName)));
        }

        [Fact]
        public void FirstRowsLoadIntoABufferThatReadsBackAsASource()
        {
            using TestFolder folder = new TestFolder();
            folder.Write("in/a.csv", "Name,Qty\npen,2\ncup,5\n");
            JobRules jobRules = JobRules.FromJson(folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));
            JobExecutor executor = jobRules.CreateExecutor();
            // Single() also asserts that the "*.csv" filter matched exactly one file in the input
            // directory.
            var source = executor.ResolveSources(new ProcessorContext(executor), true).Single();

            // With RowCount 1 the header line becomes the columns and only "pen,2" is loaded, so
            // "cup,5" never reaches the table.
            StageTable table = Messenger.Run<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(new LoadBufferTableParams { Source = source, RowCount = 1 }).Result;

            Assert.Equal("Name,Qty", String.Join(",", table.Columns.Select(c => c.Name)));
            // Wraps the loaded table in a buffer container so it can be read again through the
            // ordinary source interface; the using statement disposes the source at the end of the
            // test.
            using var buffer = new BufferSourceDescriptor(new BufferTableSourceContainer { BufferTable = table }, new BufferSourceInstance()).CreateSource(null);
            buffer.OpenSchema();
            SourceData row = new SourceData();
            Assert.True(buffer.FetchRow(row));
            Assert.Equal(new[] { "pen", "2" }, row.Cells);
            // The second fetch fails because only one data row was buffered, even though the file
            // holds two.
            Assert.False(buffer.FetchRow(row));
        }

        [Fact]
        public void TheSourceTextShowsItsFirstLinesAsTheyStand()
        {
            using TestFolder folder = new TestFolder();
            // The quoted field holds a comma, so the test shows whether the text comes back raw
            // rather than parsed into cells.
            folder.Write("in/a.csv", "Name,Qty\n\"pen, blue\",2\ncup,5\n");
            JobRules jobRules = JobRules.FromJson(folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));
            JobExecutor executor = jobRules.CreateExecutor();
            var source = Assert.IsAssignableFrom<ISourceDescriptorText>(executor.ResolveSources(new ProcessorContext(executor), true).Single());

            // LineCount 2 gives the header plus the first data line with its quotes kept, each
            // ended by Environment.NewLine although the file uses "\n".
            String text = Messenger.Run<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(new LoadSourceTextParams { Source = source, LineCount = 2 }).Result;

            Assert.Equal("Name,Qty" + Environment.NewLine + "\"pen, blue\",2" + Environment.NewLine, text);
        }

        [Fact]
        public void AMissingSourceDirectoryIsListedAsAnError()
        {
            using TestFolder folder = new TestFolder();

            // The "missing" directory is never created, so listing the source directory fails.
            PreviewFindDescriptorsResult result = Preview(folder.DirectoryJob(folder.Combine("missing"), folder.Combine("out")));

            // The failure still yields exactly one pair; its source is an error descriptor holding
            // the exception, and no target is paired with it.
            ErrorSourceDescriptor error = Assert.IsType<ErrorSourceDescriptor>(Assert.Single(result.Result).Source);
            Assert.IsType<DirectoryNotFoundException>(error.Error);
            Assert.Null(result.Result[0].Target);
        }
    }
}
