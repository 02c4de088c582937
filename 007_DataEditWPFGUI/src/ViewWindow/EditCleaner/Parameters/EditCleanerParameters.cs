using System;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.WPFGUI.Model;
using DataEdit.Engine.Actions.Constant.Activity;

namespace DataEdit.WPFGUI.ViewWindow.EditCleaner.Parameters
{
    /// <summary>
    /// What the cleaner editor window edits (the handle on the cleaner) and how it runs a cleaner
    /// on the documents of the main window that opened it.
    /// </summary>
    public class EditCleanerParameters
    {
        private readonly Func<DataCleanRules, EditScopeMulti, bool> _runCleaner;

        public EditCleanerParameters(Func<DataCleanRules, EditScopeMulti, bool> runCleaner)
        {
            _runCleaner = runCleaner;
        }

        /// <summary>The cleaner edited.</summary>
        public OpenCleanerHandle CleanerHandle { get; set; }

        /// <summary>True when the window closes without asking to save its changes.</summary>
        public bool SilentClose { get; set; }

        /// <summary>Runs the cleaner on the main window's documents; true when it was started.</summary>
        public bool RunCleaner(DataCleanRules dataCleaner, EditScopeMulti editScope)
        {
            return _runCleaner != null && _runCleaner(dataCleaner, editScope);
        }
    }
}
