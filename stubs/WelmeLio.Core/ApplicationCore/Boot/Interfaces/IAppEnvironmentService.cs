// Replacement for the framework's environment contract (WelmeLio.ApplicationCore.Boot); called members only.
using System;

namespace WelmeLio.ApplicationCore.Boot.Interfaces
{
    /// <summary>Where the program runs from and where it keeps its data.</summary>
    public interface IAppEnvironmentService : IService
    {
        String ExePath { get; }

        String ExeName { get; }

        String ExeDirectory { get; }

        String ProductName { get; }

        String AppDataPath { get; }

        String UserDataPath { get; }

        String TempDataPath { get; }

        /// <summary>Makes (if needed) and returns a directory of that name under UserDataPath.</summary>
        String MakeUserSubDirectory(String name);

        /// <summary>Makes (if needed) and returns a new empty directory under TempDataPath, its name starting with name.</summary>
        String MakeApplicationTempDirectory(String name);

        /// <summary>Reads again the settings the environment depends on (after the options changed).</summary>
        void RefreshSettings();

        /// <summary>The company folder name the data paths are made under.</summary>
        String GetCompanyPathName();

        /// <summary>Starts freeing the memory that large results left behind, without waiting for it.</summary>
        void StartMemoryCleanup();
    }
}
