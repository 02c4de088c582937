/*
 * Edits several output-format rules at once through two shared fields, ContainerID and LoggerID.
 * The constructor fills the container and logger pick lists from the job's rules and seeds each
 * field from the rules' current values. Afterwards each setter writes a changed value back to
 * every rule in Rules by property name. Assigning a field its current value writes nothing,
 * because the write-back runs only when SetAndNotify reports a change.
 */
using DataApp.Shared.WPFGUI.ViewWindow;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputFormat.Shared;
using DataStream.WPFGUI.Component.ViewModel;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputFormat
{
    public class JobEditorModel_Format_Multi : JobEditorModel_BaseMulti<RuleFormat_Base>
    {
        private Guid _containerID;
        private Guid? _loggerID;

        /// <summary>
        /// These are the pick lists the view binds to; each is loaded once in the constructor from
        /// JobRules.
        /// </summary>
        private readonly BoundCollection<JobRule_Base> _listContainers
            = new BoundCollection<JobRule_Base>();
        private readonly BoundCollection<JobRule_Base> _listLoggers
            = new BoundCollection<JobRule_Base>();


        public JobEditorModel_Format_Multi(ZoneBase modelZone, RuleFormat_Base[] rulesEdit)
            : base(modelZone, rulesEdit)
        {
            _listContainers.Load(JobRules.OutputContainers);
            _listLoggers.Load(JobRules.OutputLoggers);

            // If the rules disagree on the container, or have none, the field shows Guid.Empty. No
            // rule is changed until the user picks a value.
            this.UpdateMultiField(this, nameof(_containerID), Rules.Select(r => r.ContainerID ?? Guid.Empty), Guid.Empty);
            // LoggerID stays nullable all the way through: rules without a logger contribute null,
            // and null is passed as the fallback value.
            this.UpdateMultiField(this, nameof(_loggerID), Rules.Select(r => r.LoggerID), null);
        }

        protected override void DisposeObject()
            => base.DisposeObject();



        public Guid ContainerID
        {
            get => _containerID;
            set
            {
                // When the value changes, it is copied into the ContainerID property of each rule
                // in Rules. For example, picking container A while three rules are selected sets A
                // on all three.
                if (this.SetAndNotify(ref _containerID, value, nameof(ContainerID)))
                    this.UpdateMultiFieldSource(Rules, nameof(RuleFormat_Base.ContainerID), value);
            }
        }

        public Guid? LoggerID
        {
            get => _loggerID;
            set
            {
                // A changed value, including null, is written into LoggerID on every selected
                // rule, so setting null detaches the logger from all of them.
                if (this.SetAndNotify(ref _loggerID, value, nameof(LoggerID)))
                    this.UpdateMultiFieldSource(Rules, nameof(RuleFormat_Base.LoggerID), value);
            }
        }



        public BoundCollection<JobRule_Base> Containers
            => _listContainers;

        public BoundCollection<JobRule_Base> Loggers
            => _listLoggers;



        private RelayCommand _cmdLoggerClear;
        public ICommand CommandLoggerClear => _cmdLoggerClear
            ?? (_cmdLoggerClear = new RelayCommand(ActionLoggerClear, CanLoggerClear));

        /// <summary>
        /// This goes through the LoggerID setter, so clearing also writes null into each rule
        /// rather than only into the field.
        /// </summary>
        private void ActionLoggerClear(object objParam) => LoggerID = null;
        /// <summary>
        /// The command is enabled only while the shown LoggerID is non-null.
        /// </summary>
        private bool CanLoggerClear(object objParam) => LoggerID != null;
    }
}
