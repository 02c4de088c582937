// Replacement for the framework's WPF bootstrap (WelmeLio.ApplicationCore.WPF); called members only.
using System;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.Boot.Services;
using WelmeLio.ApplicationCore.WPF.Areas;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.EntityRelationship.Service;

namespace WelmeLio.ApplicationCore.WPF
{
    /// <summary>
    /// The WPF programs' bootstrap base. Where the program has registered none of its own, it
    /// registers the framework's services: environment and facilities, and the licence, online
    /// and update stand-ins (which refuse: Lite mode, offline, no update); then the view manager
    /// and the dialogs that answer the framework's messages. It applies the visual theme once
    /// the program's services are in place.
    /// </summary>
    public class BootStrapWPF : BootStrapBase
    {
        public override void RegisterStartupServices()
        {
            var services = ApplicationInstance.Current.Services;
            if (!services.IsRegistered<IAppEnvironmentService>())
            {
                services.RegisterScopedService<IAppEnvironmentService, AppEnvironmentService>();
            }
            if (!services.IsRegistered<IAppFacilitiesService>())
            {
                services.RegisterScopedService<IAppFacilitiesService, AppFacilitiesService>();
            }
            if (!services.IsRegistered<IAppLicenseService>())
            {
                services.RegisterScopedService<IAppLicenseService, AppLicenseService>();
            }
            if (!services.IsRegistered<IAppOnlineService>())
            {
                services.RegisterScopedService<IAppOnlineService, AppOnlineService>();
            }

            base.RegisterStartupServices();
        }

        public override void RegisterServices()
        {
            var services = ApplicationInstance.Current.Services;
            if (!services.IsRegistered<IViewManagerService>())
            {
                services.RegisterService<IViewManagerService, ViewManagerService>(true);
            }

            if (!services.IsRegistered<IAppExternalProductService>())
            {
                services.RegisterService<IAppExternalProductService, AppExternalProductService>(false);
            }
            if (!services.IsRegistered<IAppUpdateService>())
            {
                services.RegisterService<IAppUpdateService, OfflineAppUpdateService>(false);
            }

            // The framework's dialogs answer its messages on the application mediator.
            AreaMessageHandlers.Register(ApplicationInstance.Current.Mediator);

            base.RegisterServices();
        }

        public override void InitialiseApplication()
        {
            base.InitialiseApplication();

            ApplicationInstance.Current.Services.TryLocate<IAppVisualService>()?.ApplyCurrentTheme();
        }

        public override void RegisterViews(IViewManagerService viewManager)
        {
            base.RegisterViews(viewManager);
        }

        public override void StartApplication(IViewManagerService viewManager, bool bFirstInstance, string[] astrArguments)
        {
            base.StartApplication(viewManager, bFirstInstance, astrArguments);
        }

        public override void CloseApplication(Exception expError, bool slaveExit)
        {
            base.CloseApplication(expError, slaveExit);
        }
    }
}
