using System;
using DataApp.Shared.Engine.FormatList;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params
{
    /// <summary>
    /// What the data profile editor works on: the profiles to edit (the editor changes a copy) and
    /// the action that stores the edited copy when the user saves.
    /// </summary>
    public class DataProfileEditParams
    {
        public DataProfileEditParams(DataProfileCollection dataProfiles, Action<DataProfileCollection> actionSave)
        {
            DataProfiles = dataProfiles;
            ActionSave = actionSave;
        }

        /// <summary>The same, with an action run once the edited copy is stored (the editor shows the file associations then).</summary>
        public DataProfileEditParams(DataProfileCollection dataProfiles, Action<DataProfileCollection> actionSave, Action actionSaved)
            : this(dataProfiles, actionSave)
        {
            ActionSaved = actionSaved;
        }

        public DataProfileCollection DataProfiles { get; }

        public Action<DataProfileCollection> ActionSave { get; }

        public Action ActionSaved { get; }
    }
}
