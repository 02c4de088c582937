/*
 * Runs the reshaping commands on small documents through TestData.RunAsync, with an ActionContext
 * over the whole range. Each test compares column names and cell text (cells joined by ',' and
 * rows by '|') before and after ActionCapture.Undo. The merge test also runs with a monitor that
 * cancels at a set progress position; there RunAsync returns null and the document stays as it
 * was.
 */
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Text.Parsing.Splitter;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The reshaping commands: column pivot, row pivot, row split and merge of duplicate rows, each undone.
    /// </summary>
    public class PivotAndMergeTests
    {
        [Fact]
        public void ColumnPivotTurnsAColumnSetIntoRowsSkippingEmptyOnes()
        {
            // Row b has an empty Q1. The pivot is expected to skip it, so b gives only one output
            // row.
            DataDocument document = TestData.Document(new[] { "Id", "Q1", "Q2" }, new[] { "a", "1", "2" }, new[] { "b", "", "3" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            CmdActionColumnsPivot command = new CmdActionColumnsPivot()
            {
                Groups = new[]
                {
                    new ColumnPivotGroup()
                    {
                        // The group's Name becomes the one column that replaces the two source
                        // columns, which gives the names "Id,Value".
                        Name = "Value",
                        Sources = new[] { new ColumnPivotSource() { Column = view.Columns[1] }, new ColumnPivotSource() { Column = view.Columns[2] } }
                    }
                }
            };

            ActionCapture capture = TestData.RunAsync(command, context, null);
            Assert.Equal("Id,Value", TestData.Names(view));
            // Row a gives two rows, one each for Q1 and Q2; row b gives one row because its Q1 is
            // empty. That is three rows from the four source cells.
            Assert.Equal("a,1|a,2|b,3", TestData.Text(view));

            // Undo brings back both source columns and the empty Q1 of row b.
            capture.Undo();
            Assert.Equal("Id,Q1,Q2", TestData.Names(view));
            Assert.Equal("a,1,2|b,,3", TestData.Text(view));
        }

        [Fact]
        public void RowPivotMakesHeaderColumnValuesTheNewColumns()
        {
            DataDocument document = TestData.Document(new[] { "Name", "Value" }, new[] { "A", "1" }, new[] { "B", "2" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());

            // The values A and B of the header column become the column names, and the Value
            // column's values become a single row "1,2". The Name column itself does not remain.
            ActionCapture capture = TestData.RunAsync(new CmdActionRowPivot() { HeaderColumn = view.Columns[0] }, context, null);
            Assert.Equal("A,B", TestData.Names(view));
            Assert.Equal("1,2", TestData.Text(view));

            capture.Undo();
            Assert.Equal("Name,Value", TestData.Names(view));
            Assert.Equal("A,1|B,2", TestData.Text(view));
        }

        [Fact]
        public void RowSplitPutsEachPartOnItsOwnRowCopyingTheOtherColumns()
        {
            DataDocument document = TestData.Document(new[] { "Name", "City" }, new[] { "Ann", "Leeds;York" }, new[] { "Bob", "Hull" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            // CopyNew is set, so each new row gets a copy of the cells outside the split column;
            // the Name cell is copied here.
            CmdActionRowSplit command = new CmdActionRowSplit()
            {
                SplitColumns = new[] { view.Columns[1] },
                SplitOn = new StringSplitter(";"),
                CopyNew = true
            };

            ActionCapture capture = TestData.RunAsync(command, context, null);
            // "Leeds;York" splits on ';' into two rows, each with Ann copied; Hull has no
            // separator and stays one row.
            Assert.Equal("Ann,Leeds|Ann,York|Bob,Hull", TestData.Text(view));

            capture.Undo();
            Assert.Equal("Ann,Leeds;York|Bob,Hull", TestData.Text(view));
        }

        [Fact]
        public void MergeDuplicateRowsJoinsTheOtherColumnsValues()
        {
            // Rows 0 and 3 are identical, and row 2 differs from row 0 only in the case of its
            // name.
            DataDocument document = TestData.Document(new[] { "Name", "City" },
                new[] { "Ann", "Leeds" }, new[] { "Bob", "Hull" }, new[] { "ann", "York" }, new[] { "Ann", "Leeds" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());

            // Name, the column passed as the third argument, decides which rows are duplicates.
            // Ann, ann and Ann merge into the first row, which keeps its spelling. Their City
            // values are joined with ';' as "Leeds;York", with the repeated Leeds appearing once.
            // Bob keeps his row.
            ActionCapture capture = TestData.RunAsync(new CmdActionRowsMergeDuplicate() { Separator = ";" }, context, new Column[] { view.Columns[0] });
            Assert.Equal("Ann,Leeds;York|Bob,Hull", TestData.Text(view));

            capture.Undo();
            // Undo restores all four rows in their first order, including the lowercase ann and
            // the duplicate last row.
            Assert.Equal("Ann,Leeds|Bob,Hull|ann,York|Ann,Leeds", TestData.Text(view));

            // cancelled once the scan has queued the second "ann": nothing is merged
            Assert.Null(TestData.RunAsync(new CmdActionRowsMergeDuplicate() { Separator = ";" }, context, new Column[] { view.Columns[0] }, new CancelAtProgress(4)));
            // The cancelled run leaves the four rows as they were, so no partial merge is written.
            Assert.Equal("Ann,Leeds|Bob,Hull|ann,York|Ann,Leeds", TestData.Text(view));
        }

        /// <summary>A monitor whose user cancels once progress reaches the given position.</summary>
        private class CancelAtProgress : Monitor<object, object>, IMonitor
        {
            /// <summary>
            /// The exact progress value at which Cancel is called; a progress report that skips
            /// past it does not cancel.
            /// </summary>
            private readonly int _position;

            /// <summary>
            /// Monitor gets null as its parameters, because this monitor only watches progress.
            /// </summary>
            public CancelAtProgress(int position) : base(null) => _position = position;

            /// <summary>
            /// This explicit interface implementation replaces IMonitor.UpdateProgress for callers
            /// that hold the monitor as IMonitor.
            /// </summary>
            void IMonitor.UpdateProgress(int taskPosition)
            {
                // The unqualified call binds to Monitor's own UpdateProgress and not to this
                // explicit implementation, so there is no recursion, and progress is recorded
                // before any cancel.
                UpdateProgress(taskPosition);
                if (taskPosition == _position)
                    Cancel();
            }
        }
    }
}
