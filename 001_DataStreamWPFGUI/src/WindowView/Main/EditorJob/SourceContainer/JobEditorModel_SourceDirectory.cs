/*
 * Lets the user pick the folder that a directory source rule reads from. The browse command sends
 * an open-folder request through the application mediator, seeded with the rule's current path. It
 * writes the chosen path back to the rule only when the request was handled and the user
 * confirmed.
 */
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using System;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    public class JobEditorModel_SourceDirectory : JobEditorModel_Base<RuleSource_Directory>, Main.Interface.IEditorPanelJobSourceContainer
    {
        private RelayCommand _relayCmdBrowseDirectory;

        // ============================================================================================================================




        /// <summary>
        /// Constructor
        /// </summary>
        public JobEditorModel_SourceDirectory(ZoneBase modelZone, RuleSource_Directory ruleEdit) : base(modelZone, ruleEdit)
        {
        }




        protected override void DisposeObject()
        {
            base.DisposeObject();
        }




        /// <summary>
        /// Command: Browse for a Directory
        /// </summary>
        public RelayCommand CommandBrowseDirectory { get { return _relayCmdBrowseDirectory ?? (_relayCmdBrowseDirectory = new RelayCommand(ActionBrowseDirectory, ActionCanBrowseDirectory)); } }
        private void ActionBrowseDirectory(object objParams)
        {
            MsgShowOpenFolder msgShow = new MsgShowOpenFolder()
            {
                Description = "Select a Folder containing Source Files",
                SelectedPath = Rule.DirectoryPath,
                ShowNewFolderButton = false
            };

            Boolean? success = ZoneApplication.Current.Mediator.SendOne(this, msgShow);
            // A null reply from the mediator counts as not handled. The path changes only if the
            // request was handled and Proceed is true, so cancelling the dialog leaves
            // Rule.DirectoryPath as it was.
            if ((success ?? false) == true)
            {
                if (msgShow.Proceed == true)
                {
                    Rule.DirectoryPath = msgShow.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Browsing is enabled only while a rule is loaded.
        /// </summary>
        private Boolean ActionCanBrowseDirectory(object objParam)
        {
            return Rule != null;
        }
    }
}
