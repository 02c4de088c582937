/*
 * Editor model for several output rules edited together; it adds nothing of its own and forwards
 * the zone and the rule array to the multi-rule base.
 */
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    public class JobEditorModel_Output_Multi : JobEditorModel_BaseMulti<RuleOutput_Base>
    {
        #region Constructor

        public JobEditorModel_Output_Multi(ZoneBase modelZone, RuleOutput_Base[] rulesEdit) : base(modelZone, rulesEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        #endregion
    }
}
