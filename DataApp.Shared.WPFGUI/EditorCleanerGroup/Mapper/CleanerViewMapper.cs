using System;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Model;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper
{
    /// <summary>
    /// Makes the editor view model of a Cleaner rule, shown in the centre panel of an editor. The
    /// parent is what holds the rule: a tool panel's rule host or a Cleaner editor, which each
    /// edit marks changed.
    /// </summary>
    public static class CleanerViewMapper
    {
        /// <summary>The editor of the rule as a TViewModel, or the default when it is not one (or no rule).</summary>
        public static TViewModel CreateEditorViewModel<TRule, TViewModel>(object parent, TRule rule) where TRule : CleanRule_Base
        {
            if (rule == null)
            {
                return default(TViewModel);
            }

            Action<Action> applyEdit = null;
            if (parent is DataCleanCellRuleHost ruleHost)
            {
                applyEdit = edit => { edit(); ruleHost.MarkChanged(); };
            }
            else if (parent is EditorCleanerModel cleanerEditor)
            {
                applyEdit = cleanerEditor.EditRule;
            }

            return new CleanerRuleEditorModel(rule, applyEdit) is TViewModel viewModel ? viewModel : default(TViewModel);
        }
    }
}
