/*
 * Backs the HTML output-format editor. The rule's TextFile settings are wrapped once in a
 * TextFileOutputModel for binding, and the container choices are filtered to directory and Azure
 * Blob outputs. A lazily built command runs ActionEditTemplate and is enabled only while Rule is
 * non-null.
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
    public partial class JobEditorModel_FormatHTML : JobEditorModel_BaseFormat<RuleFormat_HTML>, IEditorPanelJobOutputFormat
    {
        private readonly TextFileOutputModel _fileOutputModel;
        private RelayCommand _cmdEditTemplate;


        public JobEditorModel_FormatHTML(ZoneBase modelZone, RuleFormat_HTML ruleEdit)
            : base(modelZone, ruleEdit)
        {
            _fileOutputModel = new TextFileOutputModel(ruleEdit.TextFile);

            // The filter passes only RuleOutput_Directory and RuleOutput_AzureBlob entries, so an
            // HTML rule is offered no other container type here.
            this.UpdateContainers(JobRules.OutputContainers
                .Where(cont => (cont is RuleOutput_Directory || cont is RuleOutput_AzureBlob)));
        }

        protected override void DisposeObject()
            => base.DisposeObject();



        public TextFileOutputModel FileOutputModel => _fileOutputModel;

        /// <summary>
        /// Created once on first access through the null-coalescing assignment; later reads return
        /// the same RelayCommand, with CanEditTemplate deciding whether it can execute.
        /// </summary>
        public ICommand CommandEditTemplate => _cmdEditTemplate
            ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));

        private bool CanEditTemplate(object objParam) => Rule != null;
    }



}
