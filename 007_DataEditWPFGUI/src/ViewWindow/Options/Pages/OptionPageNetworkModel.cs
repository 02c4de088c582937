/*
 * Backs the network options page with the proxy settings. Each property reads one key of the
 * options window's application settings, passing a default for that key. Each setter writes the
 * same key and raises a property change only when SetValue returns true. The page holds no state
 * of its own, so the store is the only place the values live.
 */
using DataEdit.WPFGUI.ViewWindow.Options.Pages.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    /// <summary>
    /// The network page of the options: the proxy the program reaches the network through, kept
    /// in the application settings the product service reads the proxy from.
    /// </summary>
    public class OptionPageNetworkModel : OptionPageBase
    {
        /// <summary>
        /// The settings are reached through the container handed to the base class; this page keeps
        /// no fields.
        /// </summary>
        public OptionPageNetworkModel(WindowOptionsModel settingsContainer) : base(settingsContainer)
        {
        }

        public override string Title
        {
            get { return "Network Settings"; }
        }

        public bool UseProxy
        {
            // false is the default passed for this key.
            get { return SettingsContainer.ApplicationSettings.GetValue("Proxy/Enabled", false); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Enabled", value))
                {
                    RaisePropertyChanged(nameof(UseProxy));
                }
            }
        }

        public string ProxyAddress
        {
            get { return SettingsContainer.ApplicationSettings.GetValue("Proxy/Address", string.Empty); }
            set
            {
                // A null from the binding is stored as an empty string, the same value the getter
                // passes as default.
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Address", value ?? string.Empty))
                {
                    RaisePropertyChanged(nameof(ProxyAddress));
                }
            }
        }

        public int ProxyPort
        {
            // 8080 is the default passed for this key.
            get { return SettingsContainer.ApplicationSettings.GetValue("Proxy/Port", 8080); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/Port", value))
                {
                    RaisePropertyChanged(nameof(ProxyPort));
                }
            }
        }

        /// <summary>True when local addresses do not go through the proxy.</summary>
        public bool ProxyBypassLocal
        {
            // true is the default passed for this key.
            get { return SettingsContainer.ApplicationSettings.GetValue("Proxy/BypassLocal", true); }
            set
            {
                if (SettingsContainer.ApplicationSettings.SetValue("Proxy/BypassLocal", value))
                {
                    RaisePropertyChanged(nameof(ProxyBypassLocal));
                }
            }
        }

        /// <summary>
        /// There is nothing to prepare on open: every property reads the settings store directly,
        /// so the page shows the current values without a load step.
        /// </summary>
        protected internal override void PageOpen()
        {
        }
    }
}
