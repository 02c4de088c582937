using System.IO;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataApp.Shared.Engine.Constant
{
    /// <summary>
    /// Where the programs keep their files: under the user data folder of the environment
    /// service (data profiles, command gestures, cleaner commands, locations), and the staged
    /// copies a resource update writes beside them.
    /// </summary>
    public static class FilePath
    {
        /// <summary>The user data folder; made when missing.</summary>
        public static string Root_GetPath(this IAppEnvironmentService environment)
        {
            var root = environment.UserDataPath;
            Directory.CreateDirectory(root);
            return root;
        }

        public static string Profiles_GetPath(this IAppEnvironmentService environment)
        {
            return Path.Combine(Root_GetPath(environment), "DataProfiles.json");
        }

        public static string Profiles_GetUpdatePath(string targetPath)
        {
            return Path.Combine(targetPath, "DataProfiles.update.json");
        }

        public static string Gestures_GetPath(this IAppEnvironmentService environment)
        {
            return Path.Combine(Root_GetPath(environment), "Gestures.json");
        }

        public static string Gestures_GetUpdatePath(string targetPath)
        {
            return Path.Combine(targetPath, "Gestures.update.json");
        }

        public static string Gestures_CleanerCommands(this IAppEnvironmentService environment)
        {
            return Path.Combine(Root_GetPath(environment), "CleanerCommands.json");
        }

        public static string Location_GetPath(this IAppEnvironmentService environment)
        {
            return Path.Combine(Root_GetPath(environment), "Locations.json");
        }
    }
}
