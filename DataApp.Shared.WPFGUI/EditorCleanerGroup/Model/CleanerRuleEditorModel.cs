using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Model
{
    /// <summary>
    /// The editor of one Cleaner rule: every setting the rule holds, that the panel binds to, and
    /// whether the replace part of a find-and-replace rule is shown. Each edit runs through
    /// applyEdit, so the rule's holder marks it changed.
    /// </summary>
    public class CleanerRuleEditorModel : NotificationObject, IEditorPanelReplace
    {
        private bool _showReplace = true;

        public CleanerRuleEditorModel(CleanRule_Base rule, Action<Action> applyEdit)
        {
            Rule = rule;
            Settings = CleanerRuleSettingItem.Create(rule, applyEdit ?? (edit => edit()));
        }

        public CleanRule_Base Rule { get; }

        public IReadOnlyList<CleanerRuleSettingItem> Settings { get; }

        public bool ShowReplace
        {
            get { return _showReplace; }
            set { SetAndNotify(ref _showReplace, value); }
        }
    }
}
