/*
 * View model behind the main window's message bar. It holds at most one current bar item, and
 * HaveMessage is true while one is set. Replacing or clearing the item disposes the previous one.
 * Bar items reach application services through this host, which resolves and caches each service
 * on first use. Disposing the host clears the current item.
 */
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Main.Notification.Interface;
using DataStream.WPFGUI.WindowView.Main.Notification.MessageBarItems;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;

namespace DataStream.WPFGUI.WindowView.Main.Notification.MessageBar
{
    public class MessageBarHostModel : BaseViewModel, IMessageBarHost
    {
        private IDocumentContainer _documentContainer;

        private IAppEnvironmentService _appEnvironmentService;
        private IAppFacilitiesService _facilitiesService;
        private IAppProductService _appProductService;
        private IAppLicenseService _appLicenseService;
        private Contract.ICleanerResourceService _resourceService;

        /// <summary>
        /// The item currently shown. This host owns it and disposes it when it is replaced or
        /// cleared.
        /// </summary>
        private IMessageBarItem _barItemCurrent;
         
        public MessageBarHostModel(IDocumentContainer documentContainer)
        {
            _documentContainer = documentContainer;
        }

        protected override void DisposeObject()
        {
            // Going through the property rather than the field ensures the current item is
            // disposed and the bindings are notified.
            CurrentBarItem = null;
            _documentContainer = null;

            base.DisposeObject();
        }

        public IMessageBarItem CurrentBarItem { 
            get => _barItemCurrent; 
            set
            {
                // Setting the same item again does nothing, so an item shown twice is not disposed
                // while it is still on display.
                if (!Equals(_barItemCurrent, value))
                {
                    // Before the new item is stored, the old one is disposed. Because
                    // CloseMessageBar lands here, an item that closes the bar disposes itself.
                    if (_barItemCurrent != null)
                    {
                        _barItemCurrent.Dispose();
                        _barItemCurrent = null;

                        // The cached services are dropped only when an old item existed. Each one
                        // is located again on its next access.
                        _appEnvironmentService = null;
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
        }

        /// <summary>
        /// The view shows or hides the bar from this value. It is raised together with
        /// CurrentBarItem whenever that changes.
        /// </summary>
        public bool HaveMessage => _barItemCurrent != null;

        /// <summary>
        /// Each service is located in the application's service registry on first access and kept
        /// until the current bar item changes.
        /// </summary>
        public IAppEnvironmentService AppEnvironment => _appEnvironmentService ?? (_appEnvironmentService = ZoneApplication.Current.Services.Locate<IAppEnvironmentService>());
        public IAppFacilitiesService AppFacilities => _facilitiesService ?? (_facilitiesService = ZoneApplication.Current.Services.Locate<IAppFacilitiesService>());
        public IAppProductService AppProduct => _appProductService ?? (_appProductService = ZoneApplication.Current.Services.Locate<IAppProductService>());
        public IAppLicenseService AppLicenses => _appLicenseService ?? (_appLicenseService = ZoneApplication.Current.Services.Locate<IAppLicenseService>());
        public Contract.ICleanerResourceService ResourceService
        {
            get
            {
                if (_resourceService == null)
                {
                    _resourceService = ZoneApplication.Current.Services.Locate<Contract.ICleanerResourceService>();
                }
                return _resourceService;
            }
        }

        /// <summary>
        /// Replaces any message already shown with a new-version item that reads the update
        /// service's state.
        /// </summary>
        public void ShowNewVersionMessage()
        {
            this.CurrentBarItem = new MessageBarItem_NewVersionModel(this);
        }

        public void CloseMessageBar()
        {
            this.CurrentBarItem = null;
        }
    }
}
