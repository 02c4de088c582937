/*
 * View model for the token source profile editor. It wraps the rule's TextFile and filters
 * containers to directory, Azure blob and HTTP request sources. It also derives two enable flags
 * from the rule's newline options and raises change notifications for them when OnRuleChanged
 * reports those rule properties.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.WPFGUI.Component.ViewModel;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using System.Linq;
using System.Windows.Controls;


namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    public class JobEditorModel_ProfileToken : JobEditorModel_BaseProcess<RuleProfile_Token>, IEditorPanelJobSourceProfile
    {

        private readonly TextFileSourceModel _fileSourceModel;


        public JobEditorModel_ProfileToken(ZoneBase modelZone, RuleProfile_Token ruleEdit) : base(modelZone, ruleEdit)
        {
            _fileSourceModel = new TextFileSourceModel(ruleEdit.TextFile);

            UpdateContainers(JobRules.SourceContainers.Where(
                cont => cont is RuleSource_Directory ||
                cont is RuleSource_AzureBlob ||
                cont is RuleSource_HTTPRequest));
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public TextFileSourceModel FileSourceModel => _fileSourceModel;

        /// <summary>
        /// Derived, not stored: RecordSeparateNewLine = true gives false, and false gives true.
        /// </summary>
        public bool EnableRecordSeperate => !Rule.RecordSeparateNewLine;

        public bool EnableFieldSeperate => !Rule.FieldSeparateNewLine;

        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                // The derived flags raise no notification of their own. Each newline option's
                // change is forwarded under the flag's name before the base handling runs.
                case nameof(RuleProfile_Token.RecordSeparateNewLine):
                    RaisePropertyChanged(nameof(EnableRecordSeperate));
                    break;
                case nameof(RuleProfile_Token.FieldSeparateNewLine):
                    RaisePropertyChanged(nameof(EnableFieldSeperate));
                    break;
            }

            base.OnRuleChanged(propertyName);
        }
    }
}
