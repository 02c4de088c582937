/*
 * Edits a token output-format rule. The rule's text-file settings are wrapped in a model exposed
 * for binding. The base class receives only the job's directory and Azure Blob output containers.
 * A lazily created template-editing command is enabled whenever a rule is present.
 */
using System.Linq;
using System.Windows.Input;

using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.WPFGUI.Component.ViewModel;
using DataStream.WPFGUI.WindowView.Main.Interface;

using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;

using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditorModel_FormatToken : JobEditorModel_BaseFormat<RuleFormat_Token>,
        IEditorPanelJobOutputFormat
    {
        private readonly TextFileOutputModel _fileOutputModel;

        public JobEditorModel_FormatToken(ZoneBase modelZone, RuleFormat_Token ruleEdit) : base(modelZone, ruleEdit)
        {
            _fileOutputModel = new TextFileOutputModel(ruleEdit.TextFile);

            // Each as-cast serves as a type test, so containers of any other kind never reach
            // UpdateContainers.
            UpdateContainers(JobRules.OutputContainers.Where(cont => cont as RuleOutput_Directory != null || cont as RuleOutput_AzureBlob != null ));
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public TextFileOutputModel FileOutputModel
        {
            get { return _fileOutputModel; }
        }

        private RelayCommand _cmdEditTemplate;
        public ICommand CommandEditTemplate
        {
            // Created once on first access and then reused, so every binding shares one command.
            get { return _cmdEditTemplate ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate)); }
        }

        private bool CanEditTemplate(object objParam)
        {
            return Rule != null;
        }
    }
}
