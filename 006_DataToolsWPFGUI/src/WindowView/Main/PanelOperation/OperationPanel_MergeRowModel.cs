/*
 * Binds the operation panel base model to the merge-row operation definition. The constructor and
 * DisposeObject only pass through to the base class, apart from a design-mode check.
 */
using DataTools.Engine.Operation.Definition;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelOperation
{
    public class OperationPanel_MergeRowModel : OperationPanel_BaseModel<OperationDefinition_MergeRow>
    {
        public OperationPanel_MergeRowModel(IViewModel zoneParent, OperationDefinition_MergeRow operationDefinition)
            : base(zoneParent, operationDefinition)
        {
            EnvironmentHelper.InDesignMode();
        }
        protected override void DisposeObject()
        {
            // All teardown happens in the base class.
            base.DisposeObject();
        }
    }
}
