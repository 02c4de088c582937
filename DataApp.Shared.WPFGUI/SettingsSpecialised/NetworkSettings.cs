using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.WEB.Model;

namespace DataApp.Shared.WPFGUI.SettingsSpecialised
{
    /// <summary>
    /// The network settings that the options' network page writes to the application settings.
    /// </summary>
    public static class NetworkSettings
    {
        /// <summary>
        /// The proxy that web calls go through: none unless the proxy is enabled and has an address.
        /// </summary>
        public static ProxyConfig LoadProxyConfig(Setting appSettings)
        {
            if (appSettings == null || !appSettings.GetValue("Proxy/Enabled", false))
            {
                return null;
            }

            string address = appSettings.GetValue("Proxy/Address", string.Empty);
            if (string.IsNullOrWhiteSpace(address))
            {
                return null;
            }

            return new ProxyConfig { Address = address.Trim() + ":" + appSettings.GetValue("Proxy/Port", 8080) };
        }
    }
}
