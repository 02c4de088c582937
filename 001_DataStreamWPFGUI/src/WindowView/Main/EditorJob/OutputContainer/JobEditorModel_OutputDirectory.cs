/*
 * Edits a directory output rule and lets the user pick its target folder through a folder dialog
 * requested from the application mediator.
 */
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    public class JobEditorModel_OutputDirectory : JobEditorModel_Base<RuleOutput_Directory>, IEditorPanelJobOutputContainer
    {
        #region Constructor / DeConstructor

        public JobEditorModel_OutputDirectory(ZoneBase modelZone, RuleOutput_Directory ruleEdit) : base(modelZone, ruleEdit)
        { }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        #endregion

        #region Command Properties

        /// <summary>
        /// Built lazily by CommandBrowseDirectory and then reused.
        /// </summary>
        RelayCommand _relayCmdBrowseDirectory;

        public RelayCommand CommandBrowseDirectory
        {
            get { return _relayCmdBrowseDirectory ?? (_relayCmdBrowseDirectory = new RelayCommand(ActionBrowseDirectory, ActionCanBrowseDirectory)); }
        }

        /// <summary>
        /// Seeds the dialog with the rule's current path so it opens there. The path is written
        /// back only when SendOne reports the message was handled and the dialog set Proceed. A
        /// cancelled or unhandled request leaves DirectoryPath unchanged.
        /// </summary>
        private void ActionBrowseDirectory(object objParams)
        {
            var message = new MsgShowOpenFolder()
            {
                Description = "Select a Folder in which to place Cleaned Files",
                SelectedPath = Rule.DirectoryPath,
                ShowNewFolderButton = true
            };

            if (ZoneApplication.Current.Mediator.SendOne(this, message))
            {
                if (message.Proceed)
                {
                    Rule.DirectoryPath = message.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Browsing needs a rule to read and write the path; with none the command is disabled.
        /// </summary>
        private bool ActionCanBrowseDirectory(object objParam)
        {
            return Rule != null;
        }

        #endregion
    }
}
