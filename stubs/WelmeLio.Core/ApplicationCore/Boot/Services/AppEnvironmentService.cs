// Replacement for the framework's environment service (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace WelmeLio.ApplicationCore.Boot.Services
{
    /// <summary>
    /// Where the program runs from and where it keeps its data: application, user and temporary
    /// data under the user's folders, by company and product. Products override the Initialise*
    /// methods to place them elsewhere.
    /// </summary>
    public class AppEnvironmentService : IAppEnvironmentService
    {
        private const String COMPANY_PATH_NAME = "DataApps";

        private readonly String _exePath;
        private String _appDataPath;
        private String _userDataPath;
        private String _tempDataPath;

        public AppEnvironmentService()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            _exePath = entry?.Location;
            if (String.IsNullOrEmpty(_exePath))
            {
                _exePath = Environment.ProcessPath ?? "program";
            }
        }

        public virtual String ExePath => _exePath;

        public virtual String ExeName => Path.GetFileNameWithoutExtension(ExePath);

        public virtual String ExeDirectory => Path.GetDirectoryName(ExePath);

        public virtual String ProductName => ExeName;

        public String AppDataPath => _appDataPath ?? (_appDataPath = MakeDirectory(InitialiseAppDataPath()));

        public String UserDataPath => _userDataPath ?? (_userDataPath = MakeDirectory(InitialiseUserDataPath()));

        public String TempDataPath => _tempDataPath ?? (_tempDataPath = MakeDirectory(InitialiseTempDataPath()));

        public String MakeUserSubDirectory(String name)
        {
            return MakeDirectory(Path.Combine(UserDataPath, name));
        }

        public String MakeApplicationTempDirectory(String name)
        {
            return MakeDirectory(Path.Combine(TempDataPath, CleanNameForPath(name) + "_" + Guid.NewGuid().ToString("N")));
        }

        public void StartMemoryCleanup()
        {
            System.Threading.Tasks.Task.Run(() => GC.Collect(GC.MaxGeneration, GCCollectionMode.Optimized, false));
        }

        /// <summary>The paths are fixed for the run, so there is nothing to read again.</summary>
        public virtual void RefreshSettings()
        {
        }

        protected virtual String InitialiseAppDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetCompanyPathName(), CleanNameForPath(ProductName));
        }

        protected virtual String InitialiseUserDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetCompanyPathName(), CleanNameForPath(ProductName), "User");
        }

        protected virtual String InitialiseTempDataPath()
        {
            return Path.Combine(Path.GetTempPath(), GetCompanyPathName(), CleanNameForPath(ProductName));
        }

        /// <summary>True when the program runs from the system's program files folder.</summary>
        protected Boolean IsInstalledSystem()
        {
            String programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return !String.IsNullOrEmpty(programFiles) && ExePath.StartsWith(programFiles, StringComparison.OrdinalIgnoreCase);
        }

        public String GetCompanyPathName()
        {
            return COMPANY_PATH_NAME;
        }

        protected static String CleanNameForPath(String name)
        {
            Char[] invalid = Path.GetInvalidFileNameChars();
            return new String((name ?? String.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        private static String MakeDirectory(String path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
