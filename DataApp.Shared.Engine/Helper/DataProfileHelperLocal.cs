using System;
using System.IO;
using System.Linq;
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
        /// Takes the profiles of an update file into the local ones per the merge mode (profiles are
        /// matched by name), saves the result as the local profiles and returns it.
        /// </summary>
        public static DataProfileCollection LoadProfilesMerge(this IAppEnvironmentService appEnvironment, string updateFileName, ImportMergeMode mergeMode)
        {
            DataProfileCollection dataProfiles = appEnvironment.LoadProfiles();

            DataProfileCollection updateProfiles = null;
            try
            {
                if (File.Exists(updateFileName))
                    updateProfiles = DataProfileCollection.FromFile(updateFileName);
            }
            catch { }

            if (updateProfiles == null || updateProfiles.Count == 0)
                return dataProfiles;

            if (mergeMode == ImportMergeMode.TrustFile)
            {
                dataProfiles.SetFromCopy(updateProfiles.ToList());
            }
            else
            {
                foreach (DataProfile update in updateProfiles.ToList())
                {
                    int index = dataProfiles.IndexOf(profile => string.Equals(profile.Name, update.Name, StringComparison.CurrentCultureIgnoreCase));
                    if (index < 0)
                    {
                        if (mergeMode != ImportMergeMode.OverwriteSame)
                            dataProfiles.Add(update);
                    }
                    else if (mergeMode == ImportMergeMode.Merge || mergeMode == ImportMergeMode.OverwriteSame)
                    {
                        dataProfiles[index] = update;
                    }
                }
            }

            appEnvironment.SaveProfiles(dataProfiles);
            dataProfiles.ResetChanged();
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
