/*
 * Backs the CSV output-format editor. It wraps the rule's text-file settings in a
 * TextFileOutputModel for the view to bind to, and narrows the offered output containers to
 * directory and Azure Blob targets. It also exposes a template-edit command that can run only
 * while a rule is set.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.WPFGUI.Component.ViewModel;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.Scripting;
using System.Linq;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditorModel_FormatCSV : JobEditorModel_BaseFormat<RuleFormat_CSV>, IEditorPanelJobOutputFormat
    {
        private readonly TextFileOutputModel _fileOutputModel;
        private RelayCommand _cmdEditTemplate;


        public JobEditorModel_FormatCSV(ZoneBase modelZone, RuleFormat_CSV ruleEdit)
            : base(modelZone, ruleEdit)
        {
            _fileOutputModel = new TextFileOutputModel(ruleEdit.TextFile);

            // Of the job's output containers, only directory and Azure Blob entries reach
            // UpdateContainers, so every other container kind is left out of this editor's
            // choices.
            this.UpdateContainers(JobRules.OutputContainers
                .Where(cont => (cont is RuleOutput_Directory || cont is RuleOutput_AzureBlob)));
        }

        protected override void DisposeObject()
            => base.DisposeObject();



        public TextFileOutputModel FileOutputModel => _fileOutputModel;

        /// <summary>
        /// The command is built on the first read and reused afterwards, so all bindings share one
        /// instance; its can-execute check is CanEditTemplate.
        /// </summary>
        public ICommand CommandEditTemplate => _cmdEditTemplate
            ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));

        private bool CanEditTemplate(object objParam) => Rule != null;
    }



}
