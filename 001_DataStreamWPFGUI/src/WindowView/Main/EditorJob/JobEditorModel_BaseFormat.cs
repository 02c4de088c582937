/*
 * Editor view model for format rules. It builds on the process-level editor and adds a
 * SplitOutputModel built from the edited rule. It exposes the job's output loggers as a bound list
 * for choosing the rule's LoggerID. The clear command resets LoggerID to null and is enabled only
 * while a logger is set.
 */
using System.Windows.Input;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.WPFGUI.Component.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    public class JobEditorModel_BaseFormat<TRule> : JobEditorModel_BaseProcess<TRule> where TRule : RuleFormat_Base
    {
        private readonly SplitOutputModel _splitOutputModel = null;
        private readonly BoundCollection<JobRule_Base> _listLoggers = new BoundCollection<JobRule_Base>();

        private RelayCommand _cmdLoggerClear = null;

        protected JobEditorModel_BaseFormat(ZoneBase modelZone, TRule ruleEdit) : base(modelZone, ruleEdit)
        {
            _splitOutputModel = new SplitOutputModel(ruleEdit);
            // Filled once from the job's OutputLoggers during construction; nothing in this class
            // reloads it if the job's logger list changes later.
            _listLoggers.Load(JobRules.OutputLoggers);
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public SplitOutputModel SplitOutputModel => _splitOutputModel;

        public BoundCollection<JobRule_Base> Loggers => _listLoggers;

        /// <summary>
        /// Created on first access and then cached, so every binding shares one command and its
        /// CanLoggerClear check.
        /// </summary>
        public ICommand CommandLoggerClear => _cmdLoggerClear ?? (_cmdLoggerClear = new RelayCommand(ActionLoggerClear, CanLoggerClear));

        private void ActionLoggerClear(object objParam)
        {
            Rule.LoggerID = null;
        }

        private bool CanLoggerClear(object objParam)
        {
            var rule = Rule as RuleFormat_Base;
            if (rule == null)
            {
                return false;
            }

            // The result turns false as soon as LoggerID is null, so after ActionLoggerClear runs
            // the command disables itself.
            return rule.LoggerID != null;
        }

    }
}
