/*
 * Runs each grid and cell-menu command named in the theory on a five-row, two-column document with
 * rows 1 to 3 of column 0 selected. It checks the text the command leaves, then undoes the
 * returned capture and checks the document is back as it started. TestData renders a view as rows
 * joined by "|" and cells joined by ",", the form every expected string uses.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Auto;
using DataEdit.Engine.Actions.Direct.Edit;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The cell commands of the grid and its cell menu, each on cells b|c|c of the first column
    /// a|b|c|c|d, then undone.
    /// </summary>
    public class CellCommandTests
    {
        /// <summary>
        /// Maps a command name to its command and runs it on the context. Each command that takes a
        /// direction moves down, and a name not listed gives null.
        /// </summary>
        private static ActionCapture Execute(string command, ActionContext context)
        {
            switch (command)
            {
                case "Clear": return new CmdActionCellsClear().Execute(context, SelectionScope.Cell);
                case "Insert": return new CmdActionCellsInsert().Execute(context, MovementCell.Down);
                case "DuplicateFrom": return new CmdActionCellsDuplicateFrom().Execute(context, MovementCell.Down);
                case "DuplicateTo": return new CmdActionCellsDuplicateTo().Execute(context, MovementCell.Down);
                case "MoveOver": return new CmdActionCellsMoveOver().Execute(context, MovementCell.Down);
                case "MoveThrough": return new CmdActionCellsMoveThrough().Execute(context, MovementCell.Down);
                case "Rotate": return new CmdActionCellsRotate().Execute(context, MovementCell.Down);
                case "Shift": return new CmdActionCellsShift().Execute(context, MovementCell.Down);
                case "RemoveDuplicate": return new CmdActionCellsRemoveDuplicate().Execute(context, MovementCell.Down);
                // EditCell writes "x" into every selected cell, while EditRow replaces row 1 with
                // x and y.
                case "EditCell": return new CmdActionEditCellCommit().Execute(context, "x");
                case "EditRow": return new CmdActionEditRowCommit() { RowNumber = 1 }.Execute(context, new[] { "x", "y" });
                // DragFill repeats source rows 0 and 1 of column 0 (a, b) over rows 0 to 4, giving
                // a, b, a, b, a.
                case "DragFill": return new CmdActionDragFillCommit() { Source = new CellRect(0, 1, 0, 0), Target = new CellRect(0, 4, 0, 0) }.Execute(context, null);
                default: return null;
            }
        }

        /// <summary>
        /// Traced from the selection b, c, c: Clear empties those cells, Insert pushes b, c, c, d
        /// down three rows, Rotate brings the last c to the top, and RemoveDuplicate empties the
        /// second c. Shift moves b and c down inside the selection and drops the last c, while
        /// MoveThrough moves all three down over d.
        /// </summary>
        [Theory]
        [InlineData("Clear", "a,1|,2|,3|,4|d,5")]
        [InlineData("Insert", "a,1|,2|,3|,4|b,5|c,|c,|d,")]
        [InlineData("DuplicateFrom", "a,1|d,2|c,3|c,4|d,5")]
        [InlineData("DuplicateTo", "a,1|b,2|c,3|c,4|b,5|c,|c,")]
        [InlineData("MoveOver", "a,1|d,2|b,3|c,4|c,5")]
        [InlineData("MoveThrough", "a,1|,2|b,3|c,4|c,5")]
        [InlineData("Rotate", "a,1|c,2|b,3|c,4|d,5")]
        [InlineData("Shift", "a,1|,2|b,3|c,4|d,5")]
        [InlineData("RemoveDuplicate", "a,1|b,2|c,3|,4|d,5")]
        [InlineData("EditCell", "a,1|x,2|x,3|x,4|d,5")]
        [InlineData("EditRow", "a,1|x,y|c,3|c,4|d,5")]
        [InlineData("DragFill", "a,1|b,2|a,3|b,4|a,5")]
        public void CellCommandsChangeTheSelectedCellsAndUndo(string command, string expected)
        {
            DataDocument document = TestData.Document(new[] { "A", "B" }, new[] { "a", "1" }, new[] { "b", "2" }, new[] { "c", "3" }, new[] { "c", "4" }, new[] { "d", "5" });
            View view = document.MainView.DataView;
            // CellRect(1, 3, 0, 0) covers rows 1 to 3 of column 0, the cells b, c, c.
            ActionContext context = TestData.Context(document, CellSelection.CellRange(new CellRect(1, 3, 0, 0)));

            ActionCapture capture = Execute(command, context);
            Assert.Equal(expected, TestData.Text(view));

            // One undo has to restore every row, including the rows that Insert and DuplicateTo
            // added.
            capture.Undo();
            Assert.Equal("a,1|b,2|c,3|c,4|d,5", TestData.Text(view));
        }
    }
}
