using System.Globalization;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Detect;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using Xunit;

namespace DataEdit.Tests.TextTable
{
    /// <summary>
    /// Row sorting compares a column by its type: the type detection of a column of numbers makes
    /// the sort numeric, a text column sorts as text.
    /// </summary>
    public class RowSortTests
    {
        [Fact]
        public void ADetectedNumberColumnSortsByValueAndATextColumnByText()
        {
            Table table = new Table();
            Column amount = table.Columns.Add("Amount", null);
            Column code = table.Columns.Add("Code", null);
            foreach (string value in new[] { "10", "9", "-3", "100" })
            {
                Row row = table.CreateRow();
                row[amount] = value;
                row[code] = value;
                table.Rows.Add(row);
            }

            TextTypeDetector detector = new TextTypeDetector(CultureInfo.InvariantCulture);
            for (int row = 0; row < table.Rows.Count; row++)
            {
                detector.AddRow(table, row);
            }
            amount.ColumnType = detector.FetchResult(amount);
            Assert.Equal(TextType.Integer, amount.ColumnType);

            table.Rows.SortRegion = CultureInfo.InvariantCulture;
            table.Rows.Sort = RowSort.Empty % amount;
            table.Rows.ApplySort(false);
            Assert.Equal(new[] { "-3", "9", "10", "100" }, table.Rows.Select(row => row[amount]));

            table.Rows.Sort = RowSort.Empty % code;
            table.Rows.ApplySort(false);
            Assert.Equal(new[] { "-3", "10", "100", "9" }, table.Rows.Select(row => row[code]));
        }
    }
}
