/*
 * Edits a text-template output-format rule limited to directory containers, and holds a preview
 * pipeline that runs a template over sample rows. PreviewInitialise must run before PreviewCreate.
 * It builds the sample table, a column presenter over that table, a string output compiler, and a
 * repeating page processor wired to the presenters. PreviewCreate then renders the text for a
 * given template and dialect. PreviewReset drops the pipeline, so it must be initialised again
 * before the next preview.
 */
using System.Linq;
using System.Windows.Input;

using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.WPFGUI.Component.ViewModel;
using DataStream.WPFGUI.WindowView.Main.Interface;

using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;

using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Scripting;
using DataApp.Shared.Engine.Scripting.Constant;
using DataApp.Shared.Engine.Scripting.Helper;
using DataApp.Shared.Engine.Scripting.Template;
using DataApp.Shared.Engine.Scripting.Token.Model;

using DataStream.WPFGUI.WindowView.EditorScript;
using DataStream.WPFGUI.WindowView.EditorScript.Parameters;

using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.Scripting;
using WelmeLio.Core.Text.Serialisation.Scripting.PageCompiler.OutputString;
using WelmeLio.Core.Text.Serialisation.Scripting.Parser;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditorModel_FormatTextTemplate : JobEditorModel_BaseFormat<RuleFormat_TextTemplate>,
        IEditorPanelJobOutputFormat
    {
        private readonly TextFileOutputModel _fileOutputModel;
        private PageProcessorRepeat _pageProcessorRepeat;
        private OutputCompilerString _outputCompiler;
        private StageTable _sourcetable;
        private Presenter<DataColumn> _dataPresenter;
        /// <summary>
        /// Dialect last applied to the data presenter; PreviewCreate compares against it so an
        /// unchanged dialect is not rebuilt.
        /// </summary>
        private ScriptDialect _previewDialect;

        public JobEditorModel_FormatTextTemplate(ZoneBase modelZone, RuleFormat_TextTemplate ruleEdit) : base(modelZone, ruleEdit)
        {
            _fileOutputModel = new TextFileOutputModel(ruleEdit.TextFile);

            UpdateContainers(JobRules.OutputContainers.Where(cont => cont as RuleOutput_Directory != null));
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
            get { return _cmdEditTemplate ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate)); }
        }

        private RelayCommand _cmdEditTextTemplate;
        public ICommand CommandEditTextTemplate
        {
            get { return _cmdEditTextTemplate ?? (_cmdEditTextTemplate = new RelayCommand(ActionEditTextTemplate, CanEditTextTemplate)); }
        }
        private bool CanEditTemplate(object objParam)
        {
            return Rule != null;
        }
        private bool CanEditTextTemplate(object objParam)
        {
            return Rule != null;
        }

        private void PreviewInitialise()
        {
            _sourcetable = TemplateMacro.CreateDataTable();

            // The presenter takes its columns from the sample table and is later fed that table's
            // rows one by one.
            _dataPresenter = new Presenter<DataColumn>(_sourcetable.Columns);
            _dataPresenter.TableName = "PreviewTable";

            _previewDialect = ScriptDialect.PageTemplate;
            _outputCompiler = new OutputCompilerString();
            _pageProcessorRepeat = new PageProcessorRepeat(new TokenParserDirectASP(), _outputCompiler, true);

            // Both presenters become token sources for the processor, and the system presenter is
            // registered under the key System.
            _pageProcessorRepeat.TokenSource.Add(_dataPresenter);
            _pageProcessorRepeat.TokenSource.Add("System", new SystemPresenter());
        }
        private string PreviewCreate(ScriptDialect scriptDialect, string textTemlpate)
        {
            // If the first call passes PageTemplate, no dialect is assigned here, because the
            // field already starts with that value.
            if (_previewDialect != scriptDialect)
            {
                _previewDialect = scriptDialect;
                _dataPresenter.Dialect = RuleHelper.CreateDialect(_previewDialect);
            }

            _pageProcessorRepeat.Initialise(textTemlpate);
            // Each row is loaded into the presenter before one processing pass. With three sample
            // rows, the template is processed three times, each time against the next row, and all
            // the output accumulates in the compiler.
            foreach (var row in _sourcetable.Rows)
            {
                _dataPresenter.MoveNext(row);
                _pageProcessorRepeat.ProcessNext();
            }
            _pageProcessorRepeat.Finalise(true);

            return _outputCompiler.Result;
        }
        private void PreviewReset()
        {
            // Clears the pipeline and restores the starting dialect. PreviewCreate would
            // dereference these null fields until PreviewInitialise runs again.
            _pageProcessorRepeat = null;
            _outputCompiler = null;
            _sourcetable = null;
            _dataPresenter = null;
            _previewDialect = ScriptDialect.PageTemplate;

        }
    }
}
