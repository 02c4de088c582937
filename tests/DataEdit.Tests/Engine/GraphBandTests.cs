using System.Globalization;
using System.Linq;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.SummaryFrame.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// Graph data whose group column is banded: each band is shown by its start.
    /// </summary>
    public class GraphBandTests
    {
        [Fact]
        public void GraphDataBandsDatesByQuarterUnderTheQuartersFirstMonth()
        {
            View view = TestData.Document(new[] { "Day", "Amount" },
                new[] { "2024-05-17", "1" }, new[] { "2024-04-02", "2" }, new[] { "2024-08-01", "4" }).MainView.DataView;
            GraphCalculateResult result = TestData.Run(new GraphCalculateAction(), new GraphCalculateParams()
            {
                Source = view,
                GraphType = GraphType.Bar,
                ColumnGroupBy = view.Columns[0],
                TypeGroupBy = TextType.Date,
                BandGroupDate = BandDateTime.Quarter,
                BandGroupNumeric = 1,
                ColumnSumarise = view.Columns[1],
                TypeSumarise = TextType.Integer,
                SummaryCalculation = SummaryCalculation.Sum,
                Region = CultureInfo.InvariantCulture
            });

            Assert.Equal("2024-04=3,2024-07=4", string.Join(",", result.Data.Select(record => $"{record.Label}={record.Total}")));
        }
    }
}
