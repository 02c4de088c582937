/*
 * View model for the JSON source profile editor, which JobEditor_ProfileJSON reads back from its
 * DataContext. It exposes the rule's TextFile settings through a TextFileSourceModel. It restricts
 * the container list to directory, Azure blob and HTTP request sources taken from
 * JobRules.SourceContainers.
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
    public class JobEditorModel_ProfileJSON : JobEditorModel_BaseProcess<RuleProfile_JSON>, IEditorPanelJobSourceProfile
    {
        private readonly TextFileSourceModel _fileSourceModel;

        public JobEditorModel_ProfileJSON(ZoneBase modelZone, RuleProfile_JSON ruleEdit) : base(modelZone, ruleEdit)
        {
            _fileSourceModel = new TextFileSourceModel(ruleEdit.TextFile);

            // The is-checks drop every container of any other type, for instance a
            // RuleSource_SQLServer entry.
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
    }
}
