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
    /// <summary>The toolbox's split rules applied through its command, as its Apply button runs them.</summary>
    public class ToolboxSplitRuleTests
    {
        [Fact]
        public void ToolboxSplitNameAddsAndFillsItsColumnsForTheSelectedColumnAndUndoes()
        {
            DataDocument document = TestData.Document(new[] { "Name", "Site" }, new[] { "Dr Ann May Lee", "http://a.org/x" }, new[] { "Lee, Bob", "" });
            View view = document.MainView.DataView;
            var processor = (ProcessorOperationCell_Base)new RuleOperationCell_SplitName().CreateProcessor();

            ActionCapture capture = TestData.RunAsync(new CmdActionApplyRule() { ApplyScope = EditScopeMulti.Selection }, TestData.Context(document, CellSelection.ColumnRange(0, 1)), processor);
            Assert.Equal("Name,Site,Name Title,Name First,Name Middle,Name Last,Name Suffix/Dr Ann May Lee,http://a.org/x,Dr,Ann,May,Lee,|Lee, Bob,,,Bob,,Lee,",
                TestData.Names(view) + "/" + TestData.Text(view));

            capture.Undo();
            Assert.Equal("Name,Site/Dr Ann May Lee,http://a.org/x|Lee, Bob,", TestData.Names(view) + "/" + TestData.Text(view));
        }
    }
}
