using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Text.Helper;
namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputLogger
{
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataApp.Shared.WPFGUI.Helper;
    using DataStream.Engine.Job;
    using DataStream.Engine.Job.Rules.OutputContainer.Containers;
    using DataStream.Engine.Job.Rules.OutputContainer.Shared;
    using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
    using WelmeLio.Core.Architecture.ZoneManager;
    using WelmeLio.Core.MVVM.Helper;
    using WelmeLio.Core.Text.Serialisation.Scripting;
    using static WelmeLio.Core.Text.Helper.TextFile.TextFileEncoding;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;

    /// <summary>
    /// View model for a job ui to configure a logger with a concat properties
    /// </summary>
    /// <seealso cref="WelmeLio.ApplicationCore.WPF.ViewModel.BaseComponentViewModel" />
    /// <seealso cref="WelmeLio.Core.Extensions.ICleanableObject" />
    /// <seealso cref="IEditorPanelJobOutputLogger" />
    public partial class JobEditorModel_LoggerFile : JobEditorModel_BaseProcess<RuleLogger_File>, IEditorPanelJobOutputLogger
    {
        /// <summary>
        /// Both lists take a factory, so the entries come from it rather than being built here.
        /// </summary>
        private readonly ListEntryCollection<EncodingSupported> _listEndodings;
        private readonly ListEntryCollection<string> _listEndodingsSpecific;

        // command locals
        private RelayCommand _cmdEditTemplate;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobEditorModel_LoggerFile"/> class.
        /// </summary>
        /// <param name="modelZone">The root zone of the model.</param>
        /// <param name="ruleEdit">The logger instance to edit.</param>
        public JobEditorModel_LoggerFile(ZoneBase modelZone, RuleLogger_File ruleEdit) : base(modelZone, ruleEdit)
        {
            // The argument true is passed to the encoding list source as is.
            _listEndodings = new ListEntryCollection<EncodingSupported>(() => DropDownLists.GetTextFileEncoding(true));
            _listEndodingsSpecific = new ListEntryCollection<string>(GetEncodings);
            // Needs JobRules at construction; it throws if no container in the zone holds the
            // rule's root. Only directory output containers are offered.
            UpdateContainers(JobRules.OutputContainers.Where(cont => cont is RuleOutput_Directory));
        }

        /// <summary>
        /// Method that is called when the instance becomes redundant in the given context,
        /// therefore removes all references to reduce memory overhead and potential memory leaks
        /// </summary>
        protected override void DisposeObject()
        {
            // Only the base cleanup runs; the encoding lists and command are not released here.
            base.DisposeObject();
        }

        /// <summary>
        /// Gets the encodomgs to select from
        /// </summary>
        public ListEntryCollection<EncodingSupported> EncodingsSupported
        {
            get { return _listEndodings; }
        }

        /// <summary>
        /// Gets the encodomgs to select from for the specific encoding
        /// </summary>
        public ListEntryCollection<string> EncodingsSpecific
        {
            get { return _listEndodingsSpecific; }
        }

        /// <summary>
        /// Gets the flag indicating whether to enable the specific encoding for selection (combobox)
        /// </summary>
        public bool EnableEncodingsSpecific
        {
            // The specific encoding is chosen only when Custom is selected; other choices fix the
            // encoding.
            get
            { return Rule.Encoding == EncodingSupported.Custom; }
        }

        /// <summary>
        /// Gets the command to edit the formats header template
        /// </summary>
        public ICommand CommandEditTemplate
        {
            // Built on first read and reused after that.
            get { return _cmdEditTemplate ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate)); }            
        }

        /// <summary>
        /// Determines whether this instance can edit template the specified object parameter.
        /// </summary>
        /// <param name="objParam">The object parameter.</param>
        /// <returns>
        ///   <c>true</c> if this instance can edit template the specified object parameter; otherwise, <c>false</c>.
        /// </returns>
        private bool CanEditTemplate(object objParam)
        {
            // False once the rule reference is cleared by disposal.
            return Rule != null;
        }

        /// <summary>
        /// Called when rule has propery changed
        /// and can be overriden in sub classes
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnRuleChanged(string propertyName)
        {
            // Raised on every rule change, since the name is not checked against Encoding.
            this.RaisePropertyChanged(nameof(EnableEncodingsSpecific));

            base.OnRuleChanged(propertyName);
        }

        /// <summary>
        /// Gets an ienumerable of string, which contains the encoding page (numeric), display name as well as encoding name
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ListEntry<string>> GetEncodings()
        {
            // Create/Edit List of System supported encoding
            foreach (var encoding in Encoding.GetEncodings().OrderBy(ei => ei.Name))
            {
                // Shows the upper-case name with the display name, and stores the plain name as
                // the value, e.g. "UTF-8 - Unicode (UTF-8)" with value "utf-8".
                yield return new ListEntry<string>(encoding.Name.ToUpper() + " - " + encoding.DisplayName, encoding.Name);
            }
        }
    }

}
