/*
 * Applies cleaning rules from the DataClean library to a document and checks each result and its
 * undo. CmdActionApplyRule runs a single cell processor, either over the whole document including
 * the header or over a selection. CmdActionApplyCleaner runs every cell operator of a
 * DataCleanRules set through a DataCleanExecutor. One case checks that a rule that throws does not
 * leave the view's source capturing later edits.
 */
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Macro;
using DataEdit.Engine.Actions.Shared;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// A cell rule from the toolbox applied to the document, as the DataStream cleaners run it.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ChangeCaseRuleAppliesToItsColumnAndNamesAndUndoes()
        {
            DataDocument document = TestData.Document(new[] { "name", "city" }, new[] { "ann", "leeds" }, new[] { "Bob", "york" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            // The rule names the column "city" and uppercases only its cells; the name column
            // keeps its mixed case.
            ProcessorOperationCell_Base rule = new ProcessorOperationCell_Base(
                new RuleOperationCell_ChangeCase() { Case = TextCase.Upper, Columns = new List<string>() { "city" } });

            // With the header included, the column name itself is uppercased as well as the
            // values.
            CmdActionApplyRule command = new CmdActionApplyRule() { ApplyScope = EditScopeMulti.Document, IndlcudeHeader = true };
            ActionCapture capture = TestData.RunAsync(command, context, rule);

            Assert.Equal("name,CITY", TestData.Names(view));
            Assert.Equal("ann,LEEDS|Bob,YORK", TestData.Text(view));
            // Three cells change: the header city and the two values under it.
            Assert.Equal("3 cell(s) changed", command.ResultMessage);

            capture.Undo();
            // Undo restores the header name as well as the data cells.
            Assert.Equal("name,city", TestData.Names(view));
            Assert.Equal("ann,leeds|Bob,york", TestData.Text(view));

            // a rule that throws (an unfinished regular expression) leaves no capture open to
            // collect later edits
            ProcessorOperationCell_Base broken = new ProcessorOperationCell_Base(new RuleOperationCell_TextReplace() { Find = "(", UseRegularExpression = true });
            // ThrowsAny also accepts exception types that derive from ArgumentException.
            Assert.ThrowsAny<System.ArgumentException>(() => TestData.RunAsync(new CmdActionApplyRule(), context, broken));
            view[0, 0] = "Ann";
            // EndCapture closes whatever capture is open on the source; a change count of 0 shows
            // the edit above was not recorded.
            Assert.Equal(0, view.Source.EndCapture().ChangeCount);
        }

        /// <summary>A split rule from the toolbox adds and fills its own columns, as a Cleaner run does.</summary>
        [Fact]
        public void ToolboxSplitNameAddsAndFillsItsColumnsForTheSelectedColumnAndUndoes()
        {
            // Row 1 puts the last name first with a comma, and its Site is empty.
            DataDocument document = TestData.Document(new[] { "Name", "Site" }, new[] { "Dr Ann May Lee", "http://a.org/x" }, new[] { "Lee, Bob", "" });
            View view = document.MainView.DataView;
            // The cast fails if CreateProcessor returns another processor type.
            var processor = (ProcessorOperationCell_Base)new RuleOperationCell_SplitName().CreateProcessor();

            // The split rule names no columns, so the selection decides which column is split;
            // Site is not touched.
            ActionCapture capture = TestData.RunAsync(new CmdActionApplyRule() { ApplyScope = EditScopeMulti.Selection }, TestData.Context(document, CellSelection.ColumnRange(0, 1)), processor);
            // Five columns are added, named after the source column. "Dr Ann May Lee" fills title
            // Dr, first Ann, middle May and last Lee, with an empty suffix. "Lee, Bob" fills first
            // Bob and last Lee only.
            Assert.Equal("Name,Site,Name Title,Name First,Name Middle,Name Last,Name Suffix/Dr Ann May Lee,http://a.org/x,Dr,Ann,May,Lee,|Lee, Bob,,,Bob,,Lee,",
                TestData.Names(view) + "/" + TestData.Text(view));

            capture.Undo();
            // Undo removes the five added columns as well as their values.
            Assert.Equal("Name,Site/Dr Ann May Lee,http://a.org/x|Lee, Bob,", TestData.Names(view) + "/" + TestData.Text(view));
        }

        [Fact]
        public void CleanerRunsItsCellRulesOverTheViewAndUndoes()
        {
            DataDocument document = TestData.Document(new[] { "name", "city" }, new[] { "ann", "leeds" }, new[] { "Bob", "york" });
            View view = document.MainView.DataView;
            ActionContext context = TestData.Context(document, CellSelection.AllRange());
            DataCleanRules cleaner = new DataCleanRules();
            // The cleaner has one cell operator, which uppercases the name column.
            cleaner.CellOperators.Add(new RuleOperationCell_ChangeCase() { Case = TextCase.Upper, Columns = new List<string>() { "name" } });

            ActionCapture capture = TestData.RunAsync(new CmdActionApplyCleaner(EditScopeMulti.Document), context, new DataCleanExecutor(cleaner));
            // Only the name column changes (ann to ANN, Bob to BOB); the city values stay
            // lowercase.
            Assert.Equal("ANN,leeds|BOB,york", TestData.Text(view));

            capture.Undo();
            Assert.Equal("ann,leeds|Bob,york", TestData.Text(view));
        }
    }
}
