using DataApp.Shared.Engine.Constant;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.Settings;

namespace DataEdit.WPFGUI.Helper
    {
    /// <summary>Class that provides a set of cleaner command helper methods for instance of type local.</summary>
    public static class CleanerCommandHelperLocal
        {
        /// <summary>Loads a cleaner commands.</summary>
        /// <param name="appEnvironment">The application environment.</param>
        /// <returns>The cleaner command collection.</returns>
        public static CleanerCommandCollection LoadCleanerCommands(this IAppEnvironmentService appEnvironment)
            {
            // Any read failure, or a missing file, falls back to an empty collection instead of
            // surfacing an error.
            CleanerCommandCollection cccCommands = null;
            try
                {
                string strPath = FilePath.Gestures_CleanerCommands(appEnvironment);
                if (System.IO.File.Exists(strPath))
                    cccCommands = CleanerCommandCollection.FromFile(strPath);
                }
            catch
                {
                /* Suppress any error */
                }

            if (cccCommands == null)
                {
                cccCommands = new CleanerCommandCollection();
                // The fresh default collection is marked unchanged, so loading alone never counts
                // as an edit.
                cccCommands.ResetChanged();
                }
            return cccCommands;
            }

        /// <summary>Saves a cleaner commands.</summary>
        /// <param name="appEnvironment">The application environment.</param>
        /// <param name="cleanerCommands">The cleaner commands.</param>
        public static void SaveCleanerCommands(this IAppEnvironmentService appEnvironment, CleanerCommandCollection cleanerCommands)
            {
            try
                {
                // Write failures are swallowed; callers get no signal that the save did not
                // happen.
                CleanerCommandCollection.ToFile(cleanerCommands, FilePath.Gestures_CleanerCommands(appEnvironment), false);
                }
            catch
                {
                /* Suppress any error */
                }
            }
        }
    }
