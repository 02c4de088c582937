/*
 * Backs the SQL table output-format editor. Its container choices are limited to SQL Server
 * outputs, and it supplies display lists for the two table-action enums. It also exposes a
 * template-edit command that is enabled only while a rule is set.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.Scripting;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using WelmeLio.Core.Text.Helper;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public partial class JobEditorModel_FormatSQLTable : JobEditorModel_BaseFormat<RuleFormat_SQLTable>, IEditorPanelJobOutputFormat
    {
        private RelayCommand _cmdEditTemplate;


        public JobEditorModel_FormatSQLTable(ZoneBase modelZone, RuleFormat_SQLTable ruleEdit)
            : base(modelZone, ruleEdit)
        {
            // Only RuleOutput_SQLServer containers are handed to UpdateContainers, so file and
            // blob targets never appear as choices for this format.
            this.UpdateContainers(JobRules.OutputContainers
                .Where(cont => (cont is RuleOutput_SQLServer)));
        }

        protected override void DisposeObject()
            => base.DisposeObject();



        /// <summary>
        /// GetDisplayList is called on every read, not stored, and yields one ListEntry per
        /// TableMissingAction value for a selector to bind to.
        /// </summary>
        public IEnumerable<ListEntry<RuleFormat_SQLTable.TableMissingAction>> TableMissingActions
            => Enum<RuleFormat_SQLTable.TableMissingAction>.GetDisplayList();

        /// <summary>
        /// This is built the same way as TableMissingActions, but it lists TableExistsAction values
        /// instead.
        /// </summary>
        public IEnumerable<ListEntry<RuleFormat_SQLTable.TableExistsAction>> TableExistsActions
            => Enum<RuleFormat_SQLTable.TableExistsAction>.GetDisplayList();



        /// <summary>
        /// The command is built lazily and then reused; it can execute only when CanEditTemplate
        /// finds a rule.
        /// </summary>
        public ICommand CommandEditTemplate => _cmdEditTemplate
            ?? (_cmdEditTemplate = new RelayCommand(ActionEditTemplate, CanEditTemplate));

        private bool CanEditTemplate(object objParam) => Rule != null;
    }
}
