/*
 * Edits a SQLite output-format rule that may write only to directory containers. Two lazily cached
 * commands are enabled only while a rule is present. One sends a save-file message over the
 * application mediator to pick the database file, and the other edits the template. A chosen file
 * name is written straight into the rule.
 */
using System.Linq;
using System.Windows.Input;

using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.WPFGUI.WindowView.Main.Interface;

using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditorModel_FormatSQLiteDb : JobEditorModel_BaseFormat<RuleFormat_SQLiteDb>,
        IEditorPanelJobOutputFormat
    {
        public JobEditorModel_FormatSQLiteDb(ZoneBase modelZone, RuleFormat_SQLiteDb ruleEdit) : base(modelZone, ruleEdit)
        {
            UpdateContainers(JobRules.OutputContainers.Where(cont => cont as RuleOutput_Directory != null));
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        private RelayCommand _relayCmdBrowseDirectory;
        public RelayCommand CommandBrowseDirectory
        {
            get { return _relayCmdBrowseDirectory ?? (_relayCmdBrowseDirectory = new RelayCommand(ActionBrowseDirectory, ActionCanBrowseDirectory)); }
        }

        private RelayCommand _cmdEditTemplate;
        public ICommand CommandEditTemplate
        {
            get { return _cmdEditTemplate ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate)); }
        }

        private void ActionBrowseDirectory(object objParams)
        {
            // The dialog is seeded with the rule's current file name. The filter pairs a label
            // with semicolon-separated patterns, so one entry matches both .db and .sqlite files.
            var message = new MsgShowSaveFile
            {
                Title = "Open Data File",
                Filter = "SQLite Files (*.db, *.sqlite)|*.db;*.sqlite|All Files (*.*)|*.*",
                FileName = Rule.FileName
            };

            // The rule changes only when the mediator reports that the message was handled and the
            // user chose to proceed; otherwise FileName keeps its old value.
            if (ZoneApplication.Current.Mediator.SendOne(this, message))
            {
                if (message.Proceed)
                {
                    Rule.FileName = message.FileName;
                }
            }
        }
        private bool ActionCanBrowseDirectory(object objParam)
        {
            return Rule != null;
        }

        private bool CanEditTemplate(object objParam)
        {
            return Rule != null;
        }
    }
}
