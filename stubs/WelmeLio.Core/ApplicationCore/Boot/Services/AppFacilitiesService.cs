// Replacement for the framework's facilities service (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using System.IO;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>
    /// The program's settings and remembered locations (members added as callers need them). The
    /// user settings live in the environment's user data folder, the application settings in its
    /// application data folder; both are read on first use and saved when the application closes.
    /// </summary>
    public class AppFacilitiesService : IAppFacilitiesService, IScopeApplication
    {
        private Setting _userSettings;
        private Setting _appSettings;

        public Setting UserSettings => _userSettings ?? (_userSettings = Open(env => env.UserDataPath, "UserSettings.json"));

        public Setting AppSettings => _appSettings ?? (_appSettings = Open(env => env.AppDataPath, "AppSettings.json"));

        public void SaveSettings()
        {
            _userSettings?.Save();
            _appSettings?.Save();
        }

        public string GetLastLocation(string key, Environment.SpecialFolder defaultFolder)
        {
            string folder = UserSettings.GetValue(key, string.Empty);
            return !string.IsNullOrEmpty(folder) && Directory.Exists(folder) ? folder : Environment.GetFolderPath(defaultFolder);
        }

        public void UpdateLastLocation(string key, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            string folder = Directory.Exists(fileName) ? fileName : Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
            {
                UserSettings.SetValue(key, folder);
            }
        }

        public string CheckLocation(string path, string key, Environment.SpecialFolder defaultFolder)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? path : GetLastLocation(key, defaultFolder);
        }

        void IScopeApplication.InitialiseApplication()
        {
        }

        void IScopeApplication.StartApplication()
        {
        }

        void IScopeApplication.CloseApplication(Exception expError)
        {
            SaveSettings();
        }

        /// <summary>A store in the environment's folder; kept in memory when there is no environment service.</summary>
        private static Setting Open(Func<IAppEnvironmentService, string> folder, string fileName)
        {
            var environment = ApplicationInstance.Current.Services.TryLocate<IAppEnvironmentService>();
            return environment == null ? new Setting() : new Setting(Path.Combine(folder(environment), fileName));
        }
    }
}
