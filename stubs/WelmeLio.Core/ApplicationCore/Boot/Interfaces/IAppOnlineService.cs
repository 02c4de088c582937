// Replacement for the framework's online-services contract (WelmeLio.ApplicationCore.Boot); called members only.
using System;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>Whether the product's online services (updates, licence server) can be reached.</summary>
    public interface IAppOnlineService : IService
    {
        Boolean IsOnline { get; }
    }
}
