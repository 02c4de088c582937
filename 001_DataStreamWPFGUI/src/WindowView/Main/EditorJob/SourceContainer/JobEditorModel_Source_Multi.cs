/*
 * Edits several source rules together by passing the RuleSource_Base array to
 * JobEditorModel_BaseMulti; its disposal override only defers to the base.
 */
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    public class JobEditorModel_Source_Multi : JobEditorModel_BaseMulti<RuleSource_Base>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobEditorModel_Source_Multi(ZoneBase modelZone, RuleSource_Base[] rulesEdit) : base(modelZone, rulesEdit) { }




        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
