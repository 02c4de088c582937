// Replacement for the framework's local environment service (WelmeLio.ApplicationCore.Boot); called members only.
using System;
using System.IO;
using WelmeLio.ApplicationCore.Boot.Services;

namespace WelmeLio.ApplicationCore.Boot.Local
{
    /// <summary>
    /// The environment of a program that runs on this machine only (the command line): its user
    /// data sits under the local (not roaming) application data folder.
    /// </summary>
    public class AppEnvironmentLocalService : AppEnvironmentService
    {
        protected override String InitialiseUserDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetCompanyPathName(), CleanNameForPath(ProductName));
        }
    }
}
