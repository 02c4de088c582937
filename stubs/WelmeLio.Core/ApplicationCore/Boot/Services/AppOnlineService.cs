// Plain stand-in for the framework's online service (WelmeLio.ApplicationCore.Boot): registered, offers nothing.
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    public class AppOnlineService : IAppOnlineService
    {
    }
}
