/*
 * Backs the XML output-format editor. It wraps the rule's TextFile in a TextFileOutputModel for
 * the view, and restricts the container choices to directory and Azure Blob targets. It also
 * provides a lazily created template-edit command gated on a rule being present.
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
    public partial class JobEditorModel_FormatXML : JobEditorModel_BaseFormat<RuleFormat_XML>, IEditorPanelJobOutputFormat
    {
        private readonly TextFileOutputModel _fileOutputModel;
        private RelayCommand _cmdEditTemplate;


        public JobEditorModel_FormatXML(ZoneBase modelZone, RuleFormat_XML ruleEdit)
            : base(modelZone, ruleEdit)
        {
            _fileOutputModel = new TextFileOutputModel(ruleEdit.TextFile);

            // The Where clause keeps only directory and Azure Blob containers from JobRules, so
            // any other container kind is hidden from the XML editor.
            this.UpdateContainers(JobRules.OutputContainers
                .Where(cont => (cont is RuleOutput_Directory || cont is RuleOutput_AzureBlob)));
        }

        protected override void DisposeObject()
            => base.DisposeObject();



        public TextFileOutputModel FileOutputModel => _fileOutputModel;

        /// <summary>
        /// On the first read this creates the RelayCommand and stores it in _cmdEditTemplate; every
        /// later read returns that same instance.
        /// </summary>
        public ICommand CommandEditTemplate => _cmdEditTemplate
            ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));

        private bool CanEditTemplate(object objParam) => Rule != null;
    }



}
