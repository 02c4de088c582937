using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Model;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The column and row commands of the editor's menus and tool panels, each on the first column
    /// or the first row of a table with an empty column and an empty row, then undone.
    /// </summary>
    public class ColumnRowCommandTests
    {
        private static ActionCapture Execute(string command, DataDocument document, View view)
        {
            Column[] columns = { view.Columns[0], view.Columns[2] };
            ActionContext column = TestData.Context(document, CellSelection.ColumnRange(0, 1));
            ActionContext row = TestData.Context(document, CellSelection.RowRange(0, 1));
            switch (command)
            {
                case "ColumnsDeleteEmpty": return TestData.RunAsync(new CmdActionColumnsDeleteEmpty(), column, null);
                case "ColumnsDuplicate": return new CmdActionColumnsDuplicate().Execute(column, CellPlacement.AfterPosition);
                case "ColumnMove": return new CmdActionColumnMove().Execute(column, MovementHorizontal.Last);
                case "ColumnSplitPos":
                    return TestData.RunAsync(new CmdActionColumnSplitPos()
                    {
                        SplitColumn = view.Columns[0],
                        SplitPositions = new[] { new ColumnSplitPosition() { TargetName = "Letters", StartPosition = 0, EndPosition = 1 }, new ColumnSplitPosition() { TargetName = "Digits", StartPosition = 2 } }
                    }, column, new[] { view.Columns[0] });
                case "ColumnsMerge": return TestData.RunAsync(new CmdActionColumnsMerge() { Separator = "-", TargetColumnName = "Both" }, column, columns);
                case "RowAdd": return new CmdActionRowAdd().Execute(row, CellPlacement.AfterPosition);
                case "RowsDeleteEmpty": return TestData.RunAsync(new CmdActionRowsDeleteEmpty(), row, new[] { view.Columns[0], view.Columns[1], view.Columns[2] });
                case "RowMove": return new CmdActionRowMoveView().Execute(row, MovementVertical.Bottom);
                case "RowsDeleteAll": return new CmdActionRowsDeleteAll().Execute(row, null);
                default: return null;
            }
        }

        [Theory]
        [InlineData("ColumnsDeleteEmpty", "Name,Code/ab12,x|,|cd34,y")]
        [InlineData("ColumnsDuplicate", "Name,Name_1,Empty,Code/ab12,ab12,,x|,,,|cd34,cd34,,y")]
        [InlineData("ColumnMove", "Empty,Code,Name/,x,ab12|,,|,y,cd34")]
        [InlineData("ColumnSplitPos", "Name,Letters,Digits,Empty,Code/ab12,ab,12,,x|,,,,|cd34,cd,34,,y")]
        [InlineData("ColumnsMerge", "Name,Empty,Code,Both/ab12,,x,ab12-x|,,,|cd34,,y,cd34-y")]
        [InlineData("RowAdd", "Name,Empty,Code/ab12,,x|,,|,,|cd34,,y")]
        [InlineData("RowsDeleteEmpty", "Name,Empty,Code/ab12,,x|cd34,,y")]
        [InlineData("RowMove", "Name,Empty,Code/,,|cd34,,y|ab12,,x")]
        [InlineData("RowsDeleteAll", "Name,Empty,Code/")]
        public void ColumnAndRowCommandsReshapeTheTableAndUndo(string command, string expected)
        {
            DataDocument document = TestData.Document(new[] { "Name", "Empty", "Code" }, new[] { "ab12", "", "x" }, new[] { "", "", "" }, new[] { "cd34", "", "y" });
            View view = document.MainView.DataView;

            ActionCapture capture = Execute(command, document, view);
            Assert.Equal(expected, TestData.Names(view) + "/" + TestData.Text(view));

            capture.Undo();
            Assert.Equal("Name,Empty,Code/ab12,,x|,,|cd34,,y", TestData.Names(view) + "/" + TestData.Text(view));
        }

        [Fact]
        public void SchemaEditRenamesMovesAddsFilledAndDeletesColumnsAndUndoes()
        {
            DataDocument document = TestData.Document(new[] { "Name", "City", "Age" }, new[] { "Ann", "Leeds", "3" }, new[] { "Bob", "York", "4" });
            View view = document.MainView.DataView;
            Table table = document.DocumentTable;
            CmdActionColumnsUpdate command = new CmdActionColumnsUpdate()
            {
                NewColumns = new List<ColumnSchemaEdit>()
                {
                    new ColumnSchemaEdit() { ColumnID = table.Columns[1].ID, Ordinal = 0, Name = "Town", StorageType = TextType.Text },
                    new ColumnSchemaEdit() { ColumnID = table.Columns[0].ID, Ordinal = 1, Name = "Name", StorageType = TextType.Text },
                    new ColumnSchemaEdit() { Ordinal = 2, Name = "Copy", StorageType = TextType.Text, FillColumnID = table.Columns[0].ID },
                }
            };

            ActionCapture capture = command.Execute(TestData.Context(document, CellSelection.AllRange()), null);
            Assert.Equal("Town,Name,Copy/Leeds,Ann,Ann|York,Bob,Bob", TestData.Names(view) + "/" + TestData.Text(view));

            capture.Undo();
            Assert.Equal("Name,City,Age/Ann,Leeds,3|Bob,York,4", TestData.Names(view) + "/" + TestData.Text(view));
        }
    }
}
