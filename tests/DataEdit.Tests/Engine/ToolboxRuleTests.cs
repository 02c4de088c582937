/*
 * Covers two uses of the text-replace cell rule. First, a toolbox rule is copied into a Cleaner
 * with its own row and column selectors, and that Cleaner is applied to a document. Second, the
 * rule builds the regular expression the search highlight matches with, in its part-of-cell and
 * whole-cell forms.
 */
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Macro;
using DataEdit.Engine.Document;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using Xunit;

namespace DataEdit.Tests.Engine
{
    /// <summary>
    /// The toolbox and search panels' rules: a rule added to the Cleaner being edited, and what the
    /// search highlights.
    /// </summary>
    public class ToolboxRuleTests
    {
        [Fact]
        public void ToolboxRuleAddedToCleanerIsACopyLimitedToTheSelectedColumns()
        {
            var toolboxRule = new RuleOperationCell_TextReplace() { Find = "a", Replace = "o" };
            DataCleanRules cleaner = new DataCleanRules();

            // The Cleaner gets a clone, so later edits to the toolbox rule must not reach it. The
            // differing IDs asserted below are part of that.
            RuleOperationCell_Base added = toolboxRule.Clone();
            // These selectors are set on the copy within this cleaner: every row, but only the
            // city column.
            CleanerRuleCreation.CheckRowSelectorAll(cleaner, added);
            CleanerRuleCreation.CheckColumnSelectorList(cleaner, added, new[] { "city" });
            cleaner.CellOperators.Add(added);
            // This edit comes after the copy is added. The result below still shows o, not u,
            // which proves the copy is separate.
            toolboxRule.Replace = "u";

            Assert.NotEqual(toolboxRule.ID, added.ID);
            DataDocument document = TestData.Document(new[] { "name", "city" }, new[] { "ann", "bath" });
            // Only city is selected, so ann keeps its a while bath becomes both.
            TestData.RunAsync(new CmdActionApplyCleaner(EditScopeMulti.Document), TestData.Context(document, CellSelection.AllRange()), new DataCleanExecutor(cleaner));
            Assert.Equal("ann,both", TestData.Text(document.MainView.DataView));
        }

        [Fact]
        public void SearchHighlightFindsTheTextLiterallyAndWholeCellOnlyWhenAsked()
        {
            var rule = new RuleOperationCell_TextReplace() { Find = "1.5" };
            // The dot is taken literally rather than as a regex wildcard, which is why 125 is not
            // a hit.
            Assert.Matches(rule.CreateMatchExpression(), "x 1.5 y");
            Assert.DoesNotMatch(rule.CreateMatchExpression(), "125");

            // With WholeCell the text must be the entire cell, so the same text inside a longer
            // cell no longer matches.
            rule.WholeCell = true;
            Assert.DoesNotMatch(rule.CreateMatchExpression(), "x 1.5 y");
            Assert.Matches(rule.CreateMatchExpression(), "1.5");

            // An empty Find gives no expression at all rather than one that matches everything.
            rule.Find = string.Empty;
            Assert.Null(rule.CreateMatchExpression());
        }
    }
}
