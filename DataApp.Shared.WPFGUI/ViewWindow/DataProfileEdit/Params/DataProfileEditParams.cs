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

        public DataProfileCollection DataProfiles { get; }

        public Action<DataProfileCollection> ActionSave { get; }
    }
}
