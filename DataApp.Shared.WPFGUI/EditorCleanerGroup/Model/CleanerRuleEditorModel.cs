using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Model
{
    /// <summary>
    /// The editor of one Cleaner rule: the rule whose settings the panel binds to, and whether the
    /// replace part of a find-and-replace rule is shown.
    /// </summary>
    public class CleanerRuleEditorModel : NotificationObject, IEditorPanelReplace
    {
        private bool _showReplace = true;

        public CleanerRuleEditorModel(CleanRule_Base rule)
        {
            Rule = rule;
        }

        public CleanRule_Base Rule { get; }

        public bool ShowReplace
        {
            get { return _showReplace; }
            set { SetAndNotify(ref _showReplace, value); }
        }
    }
}
