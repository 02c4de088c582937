using System.Globalization;
using System.Linq;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions.Model;
using DataEdit.Engine.Document;
using DataEdit.Engine.SummaryFrame.Constant;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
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
            Monitor<GraphCalculateParams, GraphCalculateResult> monitor = new Monitor<GraphCalculateParams, GraphCalculateResult>(parameters);
            monitor.MarkStarted();
            GraphCalculateAction action = new GraphCalculateAction();
            action.Initialise(monitor);
            action.Execute(monitor);

            Assert.Equal("Leeds:2/2=7,York:1/2=5", string.Join(",", monitor.Result.Data
                .Select(record => $"{record.Label}:{record.Filled}/{record.Count}={record.Total}")));
        }

        [Fact]
        public void RangeSummaryCountsTextWordsAndNumbers()
        {
            DataDocument document = TestData.Document(new[] { "Note", "Qty" },
                new[] { "red fox", "4" }, new[] { "", "10" }, new[] { "a", "x" });
            View view = document.MainView.DataView;
            RangeSummarizeAction action = new RangeSummarizeAction(view, new CellIteratorSource(view, new CellRect(0, 2, 0, 1)), CultureInfo.InvariantCulture);

            RangeSummary summary = action.Execute(() => true);
            Assert.Equal(5m, summary.CellCountText);
            Assert.Equal(6m, summary.TextWordsTotal);
            Assert.Equal(1m, summary.TextLengthMinimum);
            Assert.Equal(7m, summary.TextLengthMaximum);
            Assert.Equal(2m, summary.CellCountNumber);
            Assert.Equal(14m, summary.NumberTotal);
            Assert.Equal(7m, summary.NumberAverage);
        }
    }
}
