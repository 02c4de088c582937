// Replacement for the framework's facilities contract (WelmeLio.ApplicationCore.Boot); called members only.
using WelmeLio.Core.Architecture.Settings;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>The program's settings and remembered locations (members added as callers need them).</summary>
    public interface IAppFacilitiesService : IService
    {
        /// <summary>The settings of the current user.</summary>
        Setting UserSettings { get; }

        /// <summary>The settings of the installation (shared by its users).</summary>
        Setting AppSettings { get; }

        /// <summary>Writes both settings stores.</summary>
        void SaveSettings();
    }
}
