/*
 * Loads and saves the data profile collection at a path that FilePath derives from the app
 * environment. Loading falls back to a new collection with defaults when the file is missing or
 * reading throws. Saving discards any exception.
 */
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Constant;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataEdit.WPFGUI.Helper
{
    public static class DataProfileHelperLocal
    {
        public static DataProfileCollection LoadProfiles(this IAppEnvironmentService appEnvironment)
        {
            DataProfileCollection dataProfiles = null;

            try
            {
                string filename = FilePath.Profiles_GetPath(appEnvironment);

                if (System.IO.File.Exists(filename))
                    dataProfiles = DataProfileCollection.FromFile(filename);
            }
            catch { }

            // Null here covers both an absent file and a read that threw, because the empty catch
            // discards the error.
            if (dataProfiles == null)
            {
                dataProfiles = new DataProfileCollection();
                DataProfileHelper.ResetDefaults(dataProfiles);
                // Runs after ResetDefaults, so the defaults are in place before the changed state
                // is reset.
                dataProfiles.ResetChanged();
            }

            return dataProfiles;
        }

        public static void SaveProfiles(this IAppEnvironmentService appEnvironment, DataProfileCollection dataProfiles)
        {
            try
            {
                DataProfileCollection.ToFile(dataProfiles, FilePath.Profiles_GetPath(appEnvironment), false);
            }
            catch { }
        }
    }
}
