/*
 * Checks the figures behind the activity panel: graph data grouped by a column, the banding of
 * numeric and date groups, signed sums in SummaryHelper, and the summary of a cell range. Graph
 * data is computed by calling a GraphCalculateAction on a monitor, either directly or through
 * TestData.Run. The analysis tests start actions on an AnalysisManager, whose worker threads
 * report back through completion callbacks. The tests wait on those callbacks with a
 * CountdownEvent or reset events, each with a 10 second timeout. The last test holds the only
 * worker while queued tasks are cancelled.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Manager;
using DataEdit.Engine.Helper;
using DataEdit.Engine.Document;
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.Engine.SummaryFrame.Helper;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The activity panel's figures: graph data grouped by a column and the summary of a selected range.
    /// </summary>
    public class SummaryTests
    {
        [Fact]
        public void GraphDataGroupsRowsAndTotalsTheSummarisedColumn()
        {
            // Leeds has amounts 3 and 4, and York has 5 and an empty amount.
            DataDocument document = TestData.Document(new[] { "City", "Amount" },
                new[] { "Leeds", "3" }, new[] { "York", "5" }, new[] { "Leeds", "4" }, new[] { "York", "" });
            View view = document.MainView.DataView;
            GraphCalculateParams parameters = new GraphCalculateParams()
            {
                Source = view,
                GraphType = GraphType.Bar,
                ColumnGroupBy = view.Columns[0],
                TypeGroupBy = TextType.Text,
                ColumnSumarise = view.Columns[1],
                TypeSumarise = TextType.Integer,
                SummaryCalculation = SummaryCalculation.Sum,
                Region = CultureInfo.InvariantCulture
            };
            // The monitor carries the parameters in and the result out. The test marks it started
            // and calls Initialise before Execute, then reads monitor.Result.
            Monitor<GraphCalculateParams, GraphCalculateResult> monitor = new Monitor<GraphCalculateParams, GraphCalculateResult>(parameters);
            monitor.MarkStarted();
            GraphCalculateAction action = new GraphCalculateAction();
            action.Initialise(monitor);
            action.Execute(monitor);

            // Leeds has 2 rows, both filled, with a total of 3+4=7. York has 2 rows with one
            // filled, so the total is 5. Filled counts the non-empty summarised cells and Count
            // counts the rows in the group.
            Assert.Equal("Leeds:2/2=7,York:1/2=5", string.Join(",", monitor.Result.Data
                .Select(record => $"{record.Label}:{record.Filled}/{record.Count}={record.Total}")));
        }

        [Fact]
        public void GraphDataBandsANumericGroupWithNoDateBandGiven()
        {
            // With bands of 5, the values 3 and 4 fall in band 0 (1+4=5), 7 falls in band 5 (2),
            // and 12 falls in band 10 (8). Each label is the band's start, in ascending order.
            Assert.Equal("0=5,5=2,10=8", GraphBands(TextType.Integer, null, 5,
                new[] { "3", "1" }, new[] { "7", "2" }, new[] { "4", "4" }, new[] { "12", "8" }));
            // negative values band down to their band's start, as decimals and doubles do
            Assert.Equal("-10=4,-5=1,0=2", GraphBands(TextType.Integer, null, 5,
                new[] { "-7", "4" }, new[] { "-3", "1" }, new[] { "3", "2" }));
        }

        [Fact]
        public void GraphDataBandsDatesByQuarterUnderTheQuartersFirstMonth()
        {
            // The May and early April rows fall under the quarter labelled April (1+2=3), and the
            // August row falls under July (4); labels are year-month.
            Assert.Equal("2024-04=3,2024-07=4", GraphBands(TextType.Date, BandDateTime.Quarter, 1,
                new[] { "2024-05-17", "1" }, new[] { "2024-04-02", "2" }, new[] { "2024-08-01", "4" }));
        }

        /// <summary>Graph data of the rows grouped by their first value, banded, and their second value summed: label=total.</summary>
        private static string GraphBands(TextType typeGroupBy, BandDateTime? bandDate, int bandNumeric, params string[][] rows)
        {
            // The rows are data under the fixed names Group and Amount.
            View view = TestData.Document(new[] { "Group", "Amount" }, rows).MainView.DataView;
            GraphCalculateResult result = TestData.Run(new GraphCalculateAction(), new GraphCalculateParams()
            {
                Source = view,
                GraphType = GraphType.Bar,
                ColumnGroupBy = view.Columns[0],
                TypeGroupBy = typeGroupBy,
                BandGroupDate = bandDate,
                BandGroupNumeric = bandNumeric,
                ColumnSumarise = view.Columns[1],
                TypeSumarise = TextType.Integer,
                SummaryCalculation = SummaryCalculation.Sum,
                Region = CultureInfo.InvariantCulture
            });
            return string.Join(",", result.Data.Select(record => $"{record.Label}={record.Total}"));
        }

        [Fact]
        public void SignedByteTotalsAndAveragesStaySigned()
        {
            // -3 plus -2 gives -5, held in a long and kept negative.
            Assert.Equal(-5L, SummaryHelper.Add(typeof(sbyte), -3L, (sbyte)-2));
            // -5 divided by 2 gives -2 here, with the fraction dropped and the sign kept.
            Assert.Equal(-2L, SummaryHelper.Divide(typeof(sbyte), -5L, 2));
        }

        [Fact]
        public void RangeSummaryCountsTextWordsAndNumbers()
        {
            DataDocument document = TestData.Document(new[] { "Note", "Qty" },
                new[] { "red fox", "4" }, new[] { "", "10" }, new[] { "a", "x" });
            View view = document.MainView.DataView;
            // The rectangle covers all three rows of both columns, six cells, one of them empty.
            RangeSummarizeAction action = new RangeSummarizeAction(view, new CellIteratorSource(view, new CellRect(0, 2, 0, 1)), CultureInfo.InvariantCulture);

            RangeSummary summary = action.Execute(() => true);
            // Five non-empty cells count as text, including the numeric ones. The words total 2
            // for "red fox" plus 1 each for "4", "10", "a" and "x", which makes 6. Lengths run
            // from 1 up to 7 for "red fox".
            Assert.Equal(5m, summary.CellCountText);
            Assert.Equal(6m, summary.TextWordsTotal);
            Assert.Equal(1m, summary.TextLengthMinimum);
            Assert.Equal(7m, summary.TextLengthMaximum);
            // Only 4 and 10 parse as numbers, which gives a total of 14 and an average of 7; "x"
            // is skipped.
            Assert.Equal(2m, summary.CellCountNumber);
            Assert.Equal(14m, summary.NumberTotal);
            Assert.Equal(7m, summary.NumberAverage);
        }

        /// <summary>
        /// The search panel's match count and the document check run on the idle analysis
        /// manager; find next and previous step from cell to matching cell.
        /// </summary>
        [Fact]
        public void AnalysisManagerCountsMatchesAndChecksTheDocumentAndFindSteps()
        {
            DataDocument document = TestData.Document(new[] { "Note", "Qty" },
                new[] { "red, fox", "4" }, new[] { "", "10" }, new[] { "fox", "" });
            View view = document.MainView.DataView;
            // Header cells are excluded, and the cell text is read through the view.
            bool IsFox(ICell cell) => !cell.IsColumnHead && view[cell.Row, cell.Column].Contains("fox");

            IAnalysisTracker<long?> count;
            IAnalysisTracker<DocumentSummary> check;
            // The countdown needs one signal from each of the two completion callbacks. Waiting
            // inside the using block keeps the manager from being disposed before both actions
            // finish.
            using (CountdownEvent completed = new CountdownEvent(2))
            using (AnalysisManager manager = new AnalysisManager())
            {
                count = manager.StartAction(new CountMatchesAction(new CellIterator(new CellRect(view)), IsFox), tracker => completed.Signal());
                check = manager.StartAction(new CheckDocumentAction(view, DelimeterSet.CreateCSV()), tracker => completed.Signal());
                Assert.True(completed.Wait(10000));
            }

            // The matches are the two Note cells that contain "fox", in rows 0 and 2.
            Assert.Equal(2L, count.Result);
            // The check counts the six data cells and two empty ones. "red, fox" is the one cell
            // that holds a CSV delimiter.
            Assert.Equal(6UL, check.Result.CellCount);
            Assert.Equal(2UL, check.Result.CellCountEmpty);
            Assert.Equal(1UL, check.Result.CellCountDelimiters);

            CellIterator iterator = new CellIterator(new CellRect(view));
            iterator.MoveFirst();
            // The search starts after the current cell, so from the start it skips row 0 and finds
            // row 2.
            Assert.True(iterator.FindNext(false, IsFox));
            Assert.Equal(2, iterator.Position.Row);
            Assert.True(iterator.FindPrevious(false, IsFox));
            Assert.Equal(0, iterator.Position.Row);
            // No match lies before row 0, so the backward search fails.
            Assert.False(iterator.FindPrevious(false, IsFox));
        }

        [Fact]
        public void AnalysisTaskCancelledWhileQueuedDoesNotRun()
        {
            View view = TestData.Document(new[] { "Note" }, new[] { "fox" }).MainView.DataView;
            IAnalysisTracker<RangeSummary> cancelled = null;
            using (ManualResetEventSlim started = new ManualResetEventSlim())
            using (ManualResetEventSlim gate = new ManualResetEventSlim())
            using (ManualResetEventSlim completed = new ManualResetEventSlim())
            using (AnalysisManager manager = new AnalysisManager())
            {
                // One worker: the running count cancels the queued summary as it ends, so the
                // worker takes it up next.
                manager.Executor.RequiredThreads = 1;
                // The first task blocks inside its predicate until the gate opens, then cancels
                // the summary. By then cancelled has been assigned, because the gate is opened
                // only after the summary is started.
                manager.StartAction(new CountMatchesAction(new CellIterator(new CellRect(view)), cell => { started.Set(); gate.Wait(); cancelled.Cancel(); return true; }), tracker => { });
                // This wait ensures the count holds the only worker before the other tasks are
                // queued.
                Assert.True(started.Wait(10000));
                cancelled = manager.StartAction(new RangeSummarizeAction(view, new CellIteratorSource(view, new CellRect(view)), CultureInfo.InvariantCulture), tracker => { });
                // The check runs after the summary's turn in the queue, so its completion shows
                // the queue has moved past the summary.
                manager.StartAction(new CheckDocumentAction(view, DelimeterSet.CreateCSV()), tracker => completed.Set());
                gate.Set();
                Assert.True(completed.Wait(10000));
            }

            // A null result shows the summary never ran.
            Assert.Null(cancelled.Result);
        }
    }
}
