/*
 * View model for editing several source profiles at once. It loads the job's source containers
 * into a bound list and keeps one shared ContainerID. The constructor seeds that value from the
 * selected rules through UpdateMultiField, and the setter pushes a changed value back to the rules
 * through UpdateMultiFieldSource.
 */
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Linq;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceProfile
{
    public class JobEditorModel_Profile_Multi : JobEditorModel_BaseMulti<RuleProfile_Base>
    {
        private Guid _containerID;

        private readonly BoundCollection<JobRule_Base> _listContainers = new();

        public JobEditorModel_Profile_Multi(ZoneBase modelZone, RuleProfile_Base[] rulesEdit) : base(modelZone, rulesEdit)
        {
            // Unlike the single-profile models, no type filter is applied;
            // JobRules.SourceContainers is handed to Load as it stands.
            _listContainers.Load(JobRules.SourceContainers);

            // The field starts from the selected rules' ContainerIDs, with Guid.Empty as the
            // fallback value given for the call and for a rule with no container.
            UpdateMultiField(this, nameof(_containerID), Rules.Select(r => r.ContainerID ?? Guid.Empty), Guid.Empty);
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public Guid ContainerID
        {
            get => _containerID;
            set
            {
                if (SetAndNotify(ref _containerID, value))
                {
                    UpdateMultiFieldSource(Rules, nameof(ContainerID), value);
                }
            }
        }

        public BoundCollection<JobRule_Base> Containers => _listContainers;
    }
}
