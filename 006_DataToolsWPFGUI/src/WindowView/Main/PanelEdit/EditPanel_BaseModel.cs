/*
 * Generic view model base for edit panels, each tied to one operation definition. The constructor
 * subscribes to the definition's OperationChange event, and the private handler forwards every
 * raised change to the overridable OnOperationChange. DisposeObject removes that subscription and
 * drops the definition. The document container and the resource service are looked up on first
 * read and then cached, and _ResolveProfile searches the service's data profiles by file
 * extension.
 */
using DataApp.Shared.Engine.FormatList.Helper;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Events;
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.WindowView.Main.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit
{
    public class EditPanel_BaseModel<T> : BaseComponentViewModel, IPanelEdit where T : OperationDefinition_Base
    {
        private IDocumentContainer? _documentContainer;
        private T? _operationDefinition;
        private IDataToolsResourceService? _sharedResource;

        public EditPanel_BaseModel(IViewModel zoneAreaParent, T operationDefinition)
            : base(zoneAreaParent)
        {
            _operationDefinition = operationDefinition;
            // The definition's event list now holds a reference to this panel, so it stays
            // reachable until DisposeObject unsubscribes.
            _operationDefinition.OperationChange += _operationDefinition_OperationChange;

            EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            if (_operationDefinition != null)
            {
                _operationDefinition.OperationChange -= _operationDefinition_OperationChange;
                // After disposal, Operation returns null and OperationCanExecute returns false.
                _operationDefinition = null;
            }

            base.DisposeObject();
        }

        public IDocumentContainer? Document
        {
            get
            {
                // A null lookup result is not cached, so the parent search runs again on the next
                // read until a container is found.
                if (_documentContainer == null)
                {
                    // RELATIONSHIP:  Find the document container of this panel
                    _documentContainer = ModelHelper.FindParent<IDocumentContainer>(this);
                }
                return _documentContainer;
            }
        }

        public T? Operation
        {
            get 
            {
                return _operationDefinition;
            }
        }

        public bool OperationCanExecute
        {
            get
            {
                // Returns false for a disposed panel instead of dereferencing null.
                if (_operationDefinition == null)
                    return false;

                return _operationDefinition.CanExecute();
            }
        }

        public IDataToolsResourceService? SharedResources
        {
            get
            {
                // Same caching rule as Document: the service is located again on each read while
                // the lookup keeps returning null.
                if (_sharedResource == null)
                    _sharedResource = ApplicationInstance.Current.Services.Locate<IDataToolsResourceService>();
                return _sharedResource;
            }
        }

        /// <summary>
        /// Empty by default; derived panels override it to react to changes in their definition.
        /// </summary>
        protected virtual void OnOperationChange(OperationChangeEventArgs args)
        { }

        protected DataApp.Shared.Engine.FormatList.DataProfile? _ResolveProfile(string extension)
        {
            // The extension is passed unchanged to the profile search over the located service's
            // profile list.
            return DataProfileHelper.FindFromExtension(SharedResources.DataProfiles, extension);
        }

        private void _operationDefinition_OperationChange(OperationDefinition_Base sender, OperationChangeEventArgs args)
        {
            OnOperationChange(args);
        }
    }
}
