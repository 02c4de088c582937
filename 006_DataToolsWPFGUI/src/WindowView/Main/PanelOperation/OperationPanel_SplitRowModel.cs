/*
 * Binds the operation panel base model to the split-row operation definition. The constructor and
 * DisposeObject only pass through to the base class, apart from a design-mode check.
 */
using DataTools.Engine.Operation.Definition;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelOperation
{
    public class OperationPanel_SplitRowModel : OperationPanel_BaseModel<OperationDefinition_SplitRow>
    {
        public OperationPanel_SplitRowModel(IViewModel zoneParent, OperationDefinition_SplitRow operationDefinition)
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
