/*
 * View model for the CSV source profile editor. The base class keeps the zone and rule, and a
 * TextFileSourceModel wraps the rule's TextFile settings for the view. The selectable containers
 * are narrowed from the job's SourceContainers to directory, Azure blob and HTTP request sources.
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
    public class JobEditorModel_ProfileCSV : JobEditorModel_BaseProcess<RuleProfile_CSV>, IEditorPanelJobSourceProfile
    {
        private readonly TextFileSourceModel _fileSourceModel;

        public JobEditorModel_ProfileCSV(ZoneBase modelZone, RuleProfile_CSV ruleEdit) : base(modelZone, ruleEdit)
        {
            _fileSourceModel = new TextFileSourceModel(ruleEdit.TextFile);

            // Any container of another type, such as an SQL server source, is not passed to
            // UpdateContainers.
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
