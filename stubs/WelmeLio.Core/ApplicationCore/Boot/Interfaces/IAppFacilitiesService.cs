// Replacement for the framework's facilities contract (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>The program's settings and remembered locations (members added as callers need them).</summary>
    public interface IAppFacilitiesService : IService
    {
    }
}
