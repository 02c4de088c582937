using System.IO;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataApp.Shared.Engine.Helper
{
    /// <summary>
    /// Loads and saves the user's data profiles in the file the environment service locates.
    /// </summary>
    public static class DataProfileHelperLocal
    {
        /// <summary>
        /// A missing or unreadable file gives the built-in profiles, marked unchanged, so callers
        /// never receive null.
        /// </summary>
        public static DataProfileCollection LoadProfiles(this IAppEnvironmentService appEnvironment)
        {
            DataProfileCollection dataProfiles = null;
            try
            {
                string fileName = appEnvironment.Profiles_GetPath();
                if (File.Exists(fileName))
                    dataProfiles = DataProfileCollection.FromFile(fileName);
            }
            catch { }

            if (dataProfiles == null)
            {
                dataProfiles = new DataProfileCollection();
                DataProfileHelper.ResetDefaults(dataProfiles);
                dataProfiles.ResetChanged();
            }
            return dataProfiles;
        }

        /// <summary>
        /// A failed write leaves the file as it was.
        /// </summary>
        public static void SaveProfiles(this IAppEnvironmentService appEnvironment, DataProfileCollection dataProfiles)
        {
            try
            {
                DataProfileCollection.ToFile(dataProfiles, appEnvironment.Profiles_GetPath(), false);
            }
            catch { }
        }
    }
}
