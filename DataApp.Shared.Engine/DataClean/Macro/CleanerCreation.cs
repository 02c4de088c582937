using System;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    /// <summary>Sets up new Cleaners.</summary>
    public static class CleanerCreation
    {
        public const String NEW_CLEANER_NAME = "New Cleaner";

        /// <summary>A new Cleaner gets its default name and starts unchanged.</summary>
        public static void InitialiseNew(DataCleanRules dataCleaner)
        {
            dataCleaner.Name = NEW_CLEANER_NAME;
            dataCleaner.ResetChanges();
        }
    }
}
