/*
 * Drives the rule editor view model without WPF. It edits settings by name as text, checks the
 * typed values on the rule, and counts the CleanerChanged events raised by the host. A second test
 * edits through the Cleaner editor and walks back through its undo history.
 */
using System.Linq;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Model;
using DataApp.Shared.WPFGUI.Model;
using Xunit;

namespace DataEdit.Tests.GUI
{
    /// <summary>
    /// The rule editor of the toolbox, search panel and Cleaner editor: every setting a rule holds,
    /// each edit told to what holds the rule.
    /// </summary>
    public class CleanerRuleEditorTests
    {
        /// <summary>
        /// Single throws unless exactly one setting has the name, so a renamed or duplicated
        /// setting fails the test here.
        /// </summary>
        private static CleanerRuleSettingItem Setting(CleanerRuleEditorModel editor, string name)
        {
            return editor.Settings.Single(setting => setting.Name == name);
        }

        [Fact]
        public void ToolboxRuleEditorSetsNullableAndListSettingsAndMarksTheHostChanged()
        {
            DataCleanCellRuleHost host = new DataCleanCellRuleHost();
            var numbers = new RuleOperationCell_NumbersReplace();
            host.HostedCleanerRule = numbers;
            // Counts every CleanerChanged event the host raises. The count carries across both
            // editors below.
            int changes = 0;
            host.CleanerChanged += (sender, args) => changes++;
            var editor = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(host, numbers) as CleanerRuleEditorModel;

            // Text 5 is parsed to the decimal 5, and x does not parse, so Maximum stays null.
            Setting(editor, "Minimum").Text = "5";
            Setting(editor, "Maximum").Text = "x";
            Assert.Equal(5m, numbers.Minimum);
            Assert.Null(numbers.Maximum);
            // Clearing the text sets the nullable back to null rather than zero.
            Setting(editor, "Minimum").Text = "";
            Assert.Null(numbers.Minimum);
            // Multi-line text is split on its line breaks into the list, one entry per line.
            Setting(editor, "Columns").Text = "Amount\r\nCode";
            Assert.Equal(new[] { "Amount", "Code" }, numbers.Columns);
            // Four edits gave three change events, so one of them did not mark the host changed.
            Assert.Equal(3, changes);

            var lookup = new RuleOperationCell_LookupReplace();
            editor = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(host, lookup) as CleanerRuleEditorModel;
            CleanerRuleSettingItem table = Setting(editor, "LookupItems");
            // A list setting exposes add and remove commands and one row of settings per item.
            Assert.True(table.IsList);
            // Two adds, one Find edit and one remove take the count from 3 to 7. Removing the
            // first row leaves the edited Leeds item as the only entry.
            table.CommandAdd.Execute(null);
            table.CommandAdd.Execute(null);
            table.Rows[1].Single(setting => setting.Name == "Find").Text = "Leeds";
            table.CommandRemove.Execute(table.Rows[0]);
            Assert.Equal("Leeds", lookup.LookupItems.Single().Find);
            Assert.Equal(7, changes);
        }

        [Fact]
        public void CleanerEditorTracksARuleTheToolboxAddsAndSettingEditsForUndo()
        {
            DataCleanRules cleaner = DataCleanRules.CreateNew(true);
            // The editor sees the cleaner only through the handle from the cache. Adding to
            // cleaner below is not done through the editor.
            EditorCleanerModel editor = new EditorCleanerModel(null) { CleanerHandle = new OpenCleanerCache().Wrap(cleaner) };

            var added = new RuleOperationCell_TextReplace() { Find = "a" };
            cleaner.CellOperators.Add(added);
            // MarkChanged is what tells the editor. The editor then lists the rule, selects it and
            // reports the document as changed.
            cleaner.MarkChanged(added);
            Assert.Same(added, editor.Rules.Single());
            Assert.Same(added, editor.SelectedRule);
            Assert.True(editor.Document_HasChanged());

            ((CleanerRuleEditorModel)editor.SelectedRuleEditor).Settings.Single(setting => setting.Name == "Find").Text = "b";
            Assert.Equal("b", added.Find);
            // Undo runs in reverse order. The first undo restores Find to a, and the second
            // removes the added rule.
            editor.CommandUndo.Execute(null);
            Assert.Equal("a", ((RuleOperationCell_TextReplace)editor.Rules.Single()).Find);
            editor.CommandUndo.Execute(null);
            Assert.Empty(editor.Rules);
        }
    }
}
