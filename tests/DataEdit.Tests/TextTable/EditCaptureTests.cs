using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.TextTable
{
    /// <summary>
    /// The edit capture of the text-table store: every DataEdit edit is undone and redone through
    /// ReverseChanges, including edits made through a filtered view and column edits.
    /// </summary>
    public class EditCaptureTests
    {
        private static Table MakeTable()
        {
            Table table = new Table();
            table.Columns.Add("Name", null);
            table.Columns.Add("City", null);
            foreach (string[] values in new[] { new[] { "Ann", "Leeds" }, new[] { "Bob", "York" }, new[] { "Cy", "Hull" }, new[] { "Di", "Bath" } })
            {
                Row row = table.CreateRow();
                row[0] = values[0];
                row[1] = values[1];
                table.Rows.Add(row);
            }
            return table;
        }

        private static string Text(View view)
        {
            return string.Join("|", Enumerable.Range(0, view.Rows.Count)
                .Select(row => string.Join(",", Enumerable.Range(0, view.Columns.Count).Select(column => view[row, column]))));
        }

        [Fact]
        public void RowsDeletedThroughAFilteredViewComeBackInTableAndViewOnUndo()
        {
            Table table = MakeTable();
            ViewTable main = new ViewTable(table);
            ViewManual filtered = new ViewManual(table, new[] { table.Rows[1], table.Rows[3] });

            table.BeginCapture();
            filtered.RowsDelete(new CellIteratorSource(filtered, CellSelection.RowRange(0, 1).Bounds));
            IEditCapture capture = table.EndCapture();

            Assert.Equal("Ann,Leeds|Cy,Hull|Di,Bath", Text(main));
            Assert.Equal("Di,Bath", Text(filtered));

            IEditCapture redo = capture.ReverseChanges();
            Assert.Equal("Ann,Leeds|Bob,York|Cy,Hull|Di,Bath", Text(main));
            Assert.Equal("Bob,York|Di,Bath", Text(filtered));

            redo.ReverseChanges();
            Assert.Equal("Ann,Leeds|Cy,Hull|Di,Bath", Text(main));
            Assert.Equal("Di,Bath", Text(filtered));
        }

        [Fact]
        public void DeletedAndRenamedColumnsComeBackWithTheirCellsOnUndo()
        {
            Table table = MakeTable();
            ViewTable main = new ViewTable(table);

            table.BeginCapture();
            main.ColumnsRename(new CellIteratorSource(main, CellSelection.ColumnRange(1, 1).Bounds), "Town");
            main.ColumnsDelete(new CellIteratorSource(main, CellSelection.ColumnRange(0, 1).Bounds));
            main.ColumnAdd(0);
            IEditCapture capture = table.EndCapture();

            Assert.Equal(",Leeds|,York|,Hull|,Bath", Text(main));
            capture.ReverseChanges();

            Assert.Equal("Ann,Leeds|Bob,York|Cy,Hull|Di,Bath", Text(main));
            Assert.Equal(new[] { "Name", "City" }, main.Columns.Select(column => column.Name));
        }
    }
}
