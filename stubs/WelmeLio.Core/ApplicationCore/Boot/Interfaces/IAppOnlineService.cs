// Replacement for the framework's online-services contract (WelmeLio.ApplicationCore.Boot); called members only.
namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>The product's online services (updates, licence server), registered by the programs.</summary>
    public interface IAppOnlineService : IService
    {
    }
}
