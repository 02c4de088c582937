// Replacement for the framework's internet-settings service (WelmeLio.Core.WEB.Service); called members only.
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WEB.Interface;
using WelmeLio.Core.WEB.Model;

namespace WelmeLio.Core.WEB.Service
{
    /// <summary>
    /// The proxy the application's settings name ("Proxy/Enabled", "Proxy/Address", "Proxy/Port"),
    /// read each time it is asked for; none when the proxy is off or no address is set.
    /// </summary>
    public class InternetEnvironmentService : IInternetEnvironmentService
    {
        public ProxyConfig ProxyConfig
        {
            get
            {
                Setting settings = ZoneApplication.Current.Services.TryLocate<IAppFacilitiesService>()?.AppSettings;
                string address = settings != null && settings.GetValue("Proxy/Enabled", false) ? settings.GetValue("Proxy/Address", string.Empty) : string.Empty;
                return new ProxyConfig { Address = string.IsNullOrEmpty(address) ? null : address + ":" + settings.GetValue("Proxy/Port", 8080) };
            }
        }
    }
}
