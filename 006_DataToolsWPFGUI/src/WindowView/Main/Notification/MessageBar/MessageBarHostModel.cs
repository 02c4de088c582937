/*
 * Holds the single message bar item that is currently shown and gives that item the application
 * services it needs. Assigning CurrentBarItem disposes the previous item and clears the cached
 * services. It also raises change notifications for both CurrentBarItem and HaveMessage, so views
 * bound to either refresh together. Services are located through the application service locator
 * on first read and cached until the item changes. ShowNewVersionMessage installs a new-version
 * item built with this host, and CloseMessageBar assigns null.
 */
using DataTools.WPFGUI.Contract;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.Notification.Interface;
using DataTools.WPFGUI.WindowView.Main.Notification.MessageBarItems;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;

namespace DataTools.WPFGUI.WindowView.Main.Notification.MessageBar
{
    public class MessageBarHostModel : BaseViewModel, IMessageBarHost
    {

        // Internal State Info Only (Do Not Extract)
        private IDocumentContainer _documentContainer;

        // Local Properties
        private IAppEnvironmentService _appEnvironmentService;
        private IAppFacilitiesService _facilitiesService;
        private IAppProductService _appProductService;
        private IAppLicenseService _appLicenseService;
        private IDataToolsResourceService _resourceService;

        // State / Property
        private IMessageBarItem _barItemCurrent;

        #region Constructors

        /// <summary>
        /// Only stores the container; no service is located until a property is first read.
        /// </summary>
        public MessageBarHostModel(IDocumentContainer documentContainer)
        {
            _documentContainer = documentContainer;
        }

        protected override void DisposeObject()
        {
            // Goes through the property setter so the current item is disposed before the
            // container reference is dropped.
            CurrentBarItem = null;

            _documentContainer = null;
            base.DisposeObject();
        }

        #endregion

        #region Properties

        public IMessageBarItem CurrentBarItem
        {
            get => _barItemCurrent;
            set
            {
                // Reassigning the same item does nothing, so it is neither disposed nor announced
                // again.
                if (Equals(_barItemCurrent, value)) return;
                // The outgoing item is disposed here, so a replaced item must not be assigned
                // again.
                if (_barItemCurrent != null)
                {
                    _barItemCurrent.Dispose();
                    _barItemCurrent = null;

                    // Unload Services
                    _appEnvironmentService = null;
                    // Cached services are cleared only when an existing item is replaced;
                    // assigning the first item keeps whatever was already cached.
                    _facilitiesService = null;
                    _appProductService = null;
                    _appLicenseService = null;
                    _resourceService = null;

                }
                _barItemCurrent = value;

                RaisePropertyChanged(nameof(CurrentBarItem));
                RaisePropertyChanged(nameof(HaveMessage));
            }
        }
        /// <summary>
        /// True exactly when an item is assigned; its change notification comes from the
        /// CurrentBarItem setter.
        /// </summary>
        public bool HaveMessage => _barItemCurrent != null;

        #endregion

        #region Service Handlers

        /// <summary>
        /// Each service is located on first read and cached; after an item change, the next read
        /// locates it again.
        /// </summary>
        public IAppEnvironmentService AppEnvironment =>
            _appEnvironmentService ?? (_appEnvironmentService = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>());
        public IAppFacilitiesService AppFacilities =>
            _facilitiesService ?? (_facilitiesService = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>());
        public IAppProductService AppProduct =>
            _appProductService ?? (_appProductService = ApplicationInstance.Current.Services.Locate<IAppProductService>());
        public IAppLicenseService AppLicenses =>
            _appLicenseService ?? (_appLicenseService = ApplicationInstance.Current.Services.Locate<IAppLicenseService>());
        public IDataToolsResourceService ResourceService
        {
            get
            {
                if (_resourceService == null)
                    _resourceService = ApplicationInstance.Current.Services.Locate<IDataToolsResourceService>();

                return _resourceService;
            }
        }

        #endregion

        #region Contract

        /// <summary>
        /// Replaces any current item, disposing it, with a new-version item that receives this host
        /// as its IMessageBarHost.
        /// </summary>
        public void ShowNewVersionMessage()
        {
            CurrentBarItem = new MessageBarItem_NewVersionModel(this);
        }

        /// <summary>
        /// Assigning null disposes the current item and makes HaveMessage false.
        /// </summary>
        public void CloseMessageBar()
        {
            CurrentBarItem = null;
        }

        #endregion

    }
}
