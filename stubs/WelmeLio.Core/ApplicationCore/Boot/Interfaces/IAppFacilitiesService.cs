// Replacement for the framework's facilities contract (WelmeLio.ApplicationCore.Boot); called members only.
using System;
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

        /// <summary>The folder last used for the key, else the special folder.</summary>
        string GetLastLocation(string key, Environment.SpecialFolder defaultFolder);

        /// <summary>Remembers the folder of the file (or the folder itself) under the key.</summary>
        void UpdateLastLocation(string key, string fileName);

        /// <summary>The path when it exists, else the folder last used for the key, else the special folder.</summary>
        string CheckLocation(string path, string key, Environment.SpecialFolder defaultFolder);
    }
}
