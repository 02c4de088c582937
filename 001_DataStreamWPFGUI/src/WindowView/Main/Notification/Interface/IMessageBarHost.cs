using DataStream.WPFGUI.Contract;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataStream.WPFGUI.WindowView.Main.Notification.Interface
{
    /// <summary>
    /// The message bar of the main window as its items see it: the services they use and a way to
    /// close the bar.
    /// </summary>
    public interface IMessageBarHost
    {
        IAppEnvironmentService AppEnvironment { get; }

        IAppFacilitiesService AppFacilities { get; }

        IAppProductService AppProduct { get; }

        IAppLicenseService AppLicenses { get; }

        ICleanerResourceService ResourceService { get; }

        /// <summary>
        /// Closes the bar and disposes its item.
        /// </summary>
        void CloseMessageBar();
    }
}
