/*
 * Holds one operation definition of type T, received with the parent view model at construction
 * and kept for the panel's lifetime, and exposes it typed as T through the read-only Operation
 * property, so panel bindings reach the operation's settings without casting.
 */
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelOperation
{
    public class OperationPanel_BaseModel<T> : BaseComponentViewModel, IPanelOperation where T : OperationDefinition_Base
    {
        private readonly T _operationDefinition;

        public OperationPanel_BaseModel(IViewModel zoneParent, T operationDefinition) : base(zoneParent)
        {
            _operationDefinition = operationDefinition;

            bool inDesignMode = EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public T Operation
        {
            get
            {
                return _operationDefinition;
            }
        }
    }
}
