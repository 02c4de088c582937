using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Model.Interface
{
    /// <summary>
    /// Supplies the active configuration. Call RefreshConfiguration so that later reads pick up
    /// changes.
    /// </summary>
    public interface IConfigSupplier
    {
        /// <summary>
        /// Retrieve the active configuration
        /// </summary>
        IConfiguration GetConfiguration();

        /// <summary>
        /// Refresh the current confiuration instance with any changes.
        /// </summary>
        void RefreshConfiguration();
    }
}
