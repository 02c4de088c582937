using System.IO;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataEdit.Extensions.WPFGUI.Helper;

/// <summary>
/// The data profile helper class
/// </summary>
public static class DataProfileHelper
{
    /// <summary>
    /// Loads the profiles.
    /// </summary>
    /// <param name="appEnvironment">The application environment service.</param>
    /// <returns></returns>
    public static DataProfileCollection LoadProfiles(this IAppEnvironmentService appEnvironment)
    {
        // Any failure while finding or reading the file is swallowed, and the built-in defaults
        // are used instead.
        DataProfileCollection? profilesFile = null;
        try
        {
            string filePath = FilePath.Profiles_GetPath(appEnvironment);
            if (File.Exists(filePath))
                profilesFile = DataProfileCollection.FromFile(filePath);
        }
        catch
        {

        }

        if (profilesFile == null)
        {
            // Defaults are only created when no file could be loaded; a file that loads but holds
            // no profiles is kept as it is.
            profilesFile = [];
            DataApp.Shared.Engine.FormatList.Helper.DataProfileHelper.ResetDefaults(profilesFile);
            // Marks the freshly built defaults as unchanged so they do not count as edits the user
            // needs to save.
            profilesFile.ResetChanged();
        }
        return profilesFile;
    }

    /// <summary>
    /// Saves the profiles.
    /// </summary>
    /// <param name="appEnvironment">The application environment service.</param>
    /// <param name="dataProfiles">The data profile collection.</param>
    public static void SaveProfiles(this IAppEnvironmentService appEnvironment, DataProfileCollection dataProfiles)
    {
        // Save errors are passed on to the caller, so it knows when the profiles were not
        // written.
        DataProfileCollection.ToFile(dataProfiles, FilePath.Profiles_GetPath(appEnvironment), false);
    }
}
