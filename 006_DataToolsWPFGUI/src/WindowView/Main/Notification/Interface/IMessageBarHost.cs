/*
 * Contract that a message bar item uses to reach application services and licensing through its
 * host, and to ask the host to close the bar.
 */
using WelmeLio.ApplicationCore.Boot.Interfaces;
using DataTools.WPFGUI.Contract;

namespace DataTools.WPFGUI.WindowView.Main.Notification.Interface
{
    public interface IMessageBarHost
    {

        IAppEnvironmentService AppEnvironment { get; }
        IAppFacilitiesService AppFacilities { get; }
        IAppProductService AppProduct { get; }
        IAppLicenseService AppLicenses { get; }
        IDataToolsResourceService ResourceService { get; }

        void CloseMessageBar();
    }
}
