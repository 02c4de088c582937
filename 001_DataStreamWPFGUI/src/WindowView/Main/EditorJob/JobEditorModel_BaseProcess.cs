using System.Collections.Generic;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.Engine.Job.Rules;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob
{
    /// <summary>
    /// Adds a list of container rules that subclasses fill through UpdateContainers.
    /// </summary>
    public class JobEditorModel_BaseProcess<TRule> : JobEditorModel_Base<TRule> where TRule : JobRule_Base
    {
        private readonly BoundCollection<JobRule_Base> _listContainers = new BoundCollection<JobRule_Base>();

        protected JobEditorModel_BaseProcess(ZoneBase modelZone, TRule ruleEdit) : base(modelZone, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public BoundCollection<JobRule_Base> Containers => _listContainers;

        /// <summary>
        /// Each call reloads the list from enumSource.
        /// </summary>
        protected void UpdateContainers(IEnumerable<JobRule_Base> enumSource)
        {
            _listContainers.Load(enumSource);
        }

    }
}
