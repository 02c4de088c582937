using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Services;

namespace DataStream.WPFGUI.Services
{
    /// <summary>
    /// The update service the bootstrap registers: the framework's offline stand-in, which finds
    /// no update.
    /// </summary>
    public class AppUpdateService : OfflineAppUpdateService, IService
    {
    }
}
