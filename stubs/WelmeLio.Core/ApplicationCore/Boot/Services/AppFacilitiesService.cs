// Replacement for the framework's facilities service (WelmeLio.ApplicationCore.Boot); called members only.
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>The program's settings and remembered locations (members added as callers need them).</summary>
    public class AppFacilitiesService : IAppFacilitiesService
    {
    }
}
