using System;
using System.Windows;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Options.Pages
{
    /// <summary>The View Model for administration settings</summary>
    public class OptionPageAdministrationModel : Shared.OptionPageBase
    {
        #region Fields

        /// <summary>Storage area for the Merge Mode collection</summary>
        private readonly ListEntryCollection<ImportMergeMode> _listMergeModes;

        /// <summary>
        /// Storage area for the command that resets the administration settings to their defaults.
        /// </summary>
        private RelayCommand _relayCmdReset;

        /// <summary>Storage area for the command to browse to a folder</summary>
        private RelayCommand _relayCmdBrowseFolder;

        /// <summary>Storage area for the command to check that the profile exists</summary>
        private RelayCommand _relayCmdCheckProfile;

        /// <summary>Storage area for the command to check that the command exists</summary>
        private RelayCommand _relayCmdCheckCommand;

        #endregion

        #region Construction

        /// <inheritdoc />
        public OptionPageAdministrationModel(WindowOptionsModel settingsContainer)
                : base(settingsContainer) {
            // Create the instances
            _listMergeModes = new ListEntryCollection<ImportMergeMode>();
        }

        #endregion

        #region Public properties

        /// <inheritdoc />
        public override string Title {
            // Fixed title shown for this page.
            get { return "Administration Settings"; }
        }

        #endregion

        #region Base overrides

        /// <inheritdoc />
        protected internal override void PageOpen() { }

        /// <inheritdoc />
        protected internal override void PageClose() {
            // Call the base
            base.PageClose();
        }
        #endregion

        #region Public Properties
        /// <summary>Indicates the final value for update enable</summary>
        public bool UpdatesEnable {
            // The value is read through the settings cache, so pending unsaved edits are visible
            // here.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/Enable", false);
            }
            // SetValue returning false means nothing changed, so no notification is raised.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/Enable", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesEnable));
                }
            }
        }

        /// <summary>Indicates the final value for root path</summary>
        public string UpdatesRootPath {
            // An empty string default means no folder is set, which makes both Available flags
            // false.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/RootPath", string.Empty);
            }
            // Changing the folder affects whether both files can be found, so both Available flags
            // are refreshed.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/RootPath", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesRootPath));
                    // The file-existence flags have no setters, so they only refresh through these
                    // notifications.
                    RaisePropertyChanged(nameof(UpdatesProfilesAvailable));
                    // The commands flag also depends on the root path.
                    RaisePropertyChanged(nameof(UpdatesCommandsAvailable));
                }
            }
        }

        /// <summary>Indicates the final value for the profiles name</summary>
        public string UpdatesProfilesName {
            // This default must match the one in ActionReset, so a reset matches a fresh install.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/ProfileName", "Profiles.editprof");
            }
            // Only the profiles flag depends on this name.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/ProfileName", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesProfilesName));
                    // This keeps CommandCheckProfile's enabled state in step with the name.
                    RaisePropertyChanged(nameof(UpdatesProfilesAvailable));
                }
            }
        }

        /// <summary>Indicates the final value for the profiles merge mode</summary>
        public ImportMergeMode UpdatesProfilesMode {
            // This default matches the value ActionReset writes.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/ProfileMode",
                                                  ImportMergeMode.OverwriteSame);
            }
            // The merge mode does not affect whether the file exists, so only this property is
            // raised.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/ProfileMode", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesProfilesMode));
                }
            }
        }

        /// <summary>Indicates the profiles file is available</summary>
        public InvertableBool UpdatesProfilesAvailable {
            // Determine if the file exists
            get {
                // Check for no available
                if (SettingsContainer == null) {
                    // Returning here avoids reading through a missing container.
                    return false;
                }

                // Forward the request
                return UpdateAvailable(UpdatesProfilesName);
            }
        }

        /// <summary>Indicates the final value for the commands name</summary>
        public string UpdatesCommandsName {
            // This default must match the one in ActionReset.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/CommandName", "Commands.editcmd");
            }
            // Only the commands flag depends on this name.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/CommandName", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesCommandsName));
                    // This keeps CommandCheckCommand's enabled state in step with the name.
                    RaisePropertyChanged(nameof(UpdatesCommandsAvailable));
                }
            }
        }

        /// <summary>Indicates the final value for the commands merge mode</summary>
        public ImportMergeMode UpdatesCommandsMode {
            // This default matches the value ActionReset writes.
            get {
                return SettingsContainer.ApplicationSettings
                                        .GetValue("Administration/ResourceUpdates/CommandMode",
                                                  ImportMergeMode.OverwriteSame);
            }
            // Only this property is raised, for the same reason as the profiles mode.
            set {
                // Set the value
                if (SettingsContainer.ApplicationSettings
                                     .SetValue("Administration/ResourceUpdates/CommandMode", value)) {
                    // Property has changed
                    RaisePropertyChanged(nameof(UpdatesCommandsMode));
                }
            }
        }

        /// <summary>Indicates the commands file is available</summary>
        public InvertableBool UpdatesCommandsAvailable {
            // Determine if the file exists
            get {
                // Check for no available
                if (SettingsContainer == null) {
                    // Returning here avoids reading through a missing container.
                    return false;
                }

                // Forward the request
                return UpdateAvailable(UpdatesCommandsName);
            }
        }

        /// <summary>Indicates the merge modes that are available</summary>
        public ListEntryCollection<ImportMergeMode> MergeModes {
            // The collection is created empty in the constructor; nothing on this page fills it.
            get { return _listMergeModes; }
        }

        #endregion

        #region Public commands

        /// <summary>A command to reset the administration settings</summary>
        public RelayCommand CommandReset {
            // Cached like the other page commands.
            get { return _relayCmdReset ?? ( _relayCmdReset = new RelayCommand(ActionReset) ); }
        }

        /// <summary>A command to select a folder for updates</summary>
        public RelayCommand CommandBrowseFolder {
            // Cached like the other page commands.
            get {
                return _relayCmdBrowseFolder
                    ?? ( _relayCmdBrowseFolder = new RelayCommand(ActionBrowseFolder) );
            }
        }

        /// <summary>A command to check the validity of the profiles file</summary>
        public RelayCommand CommandCheckProfile {
            // CanCheckProfile checks the disk each time it is queried, so a file created outside
            // the app enables the command on the next requery.
            get {
                return _relayCmdCheckProfile
                    ?? ( _relayCmdCheckProfile = new RelayCommand(ActionCheckProfile, CanCheckProfile) );
            }
        }

        /// <summary>A command to check the validity of the commands file</summary>
        public RelayCommand CommandCheckCommand {
            // The enabled state likewise tracks whether the commands file exists.
            get {
                return _relayCmdCheckCommand
                    ?? ( _relayCmdCheckCommand = new RelayCommand(ActionCheckCommand, CanCheckCommand) );
            }
        }

        #endregion

        #region Command actions

        /// <summary>Action implementation for the reset values command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionReset(object objParam) {
            // Set the settings to the defaults
            UpdatesEnable = false;
            // Each setter counts as a change only if the value differs, so resetting settings that
            // are already at their defaults leaves Save disabled.
            UpdatesRootPath = string.Empty;
            // These literals must stay equal to the getter defaults.
            UpdatesProfilesName = "Profiles.editprof";
            // Both merge modes reset to OverwriteSame, matching their getter defaults.
            UpdatesProfilesMode = ImportMergeMode.OverwriteSame;
            // These literals must stay equal to the getter defaults.
            UpdatesCommandsName = "Commands.editcmd";
            // This matches the getter default.
            UpdatesCommandsMode = ImportMergeMode.OverwriteSame;
        }

        /// <summary>Action implementation for the browse folder command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionBrowseFolder(object objParam) {
            // Create the request
            MsgShowOpenFolder message = new MsgShowOpenFolder
                                        {
                                            Description = "Open Update Folder",
                                            SelectedPath =
                                                    ( SettingsContainer as Interface.IOptionsHost )
                                                    ?.AppFacilities
                                                    .GetLastLocation("Application/LastFolderOpened",
                                                                     Environment.SpecialFolder.Personal)
                                        };

            // Send a message to the UI for a folder request
            if (ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed) {
                // Store the last location
                (SettingsContainer as Interface.IOptionsHost)?.AppFacilities
                                                             .UpdateLastLocation("Application/" +
                                                                                 "LastFolderOpened",
                                                                                 message.SelectedPath);

                // Accept the folder path
                UpdatesRootPath = message.SelectedPath;
            }
        }

        /// <summary>Action implementation for the check profile command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionCheckProfile(object objParam) {
            // Check for the file
            if (!UpdatesProfilesAvailable) {
                // The file can disappear between the enable check and execution, so existence is
                // checked again.
                return;
            }

            // Load the collection
            try {
                // Any read or parse failure is caught below and shown to the user instead of being
                // thrown.
                DataProfileCollection collection =
                        DataProfileCollection
                                  .FromFile(System.IO.Path.Combine(UpdatesRootPath, UpdatesProfilesName));

                // Create the message
                MsgShowMessage success = new MsgShowMessage
                                         {
                                             IconType = MessageIconType.Information,
                                             Name = "Check Success",
                                             Message = $"File read and '{collection.Count}' Profiles found."
                                         };

                // Show the result
                ApplicationInstance.Current.Mediator.SendOne(this, success);
            }
            catch (Exception ex) {
                // Create the message
                MsgShowMessage error = new MsgShowMessage
                                       {
                                           IconType = MessageIconType.Error,
                                           Name = "Check Error",
                                           Message = "The following error occurred checking the Profiles: '"
                                                   + ex.Message + "'."
                                       };

                // Show the result
                ApplicationInstance.Current.Mediator.SendOne(this, error);
            }
        }

        /// <summary>Availability implementation for the check profile command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private bool CanCheckProfile(object objParam) {
            // Determine if the file exists
            return UpdatesProfilesAvailable;
        }

        /// <summary>Action implementation for the check command command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionCheckCommand(object objParam) {
            // Check for the file
            if (!UpdatesCommandsAvailable) {
                // The file is checked again here, for the same reason as the profile check.
                return;
            }

            // Load the collection
            try {
                // Failures are reported through the message box below.
                GestureItemSet collection =
                        GestureItemSet
                                      .FromFile(System.IO.Path.Combine(UpdatesRootPath, UpdatesCommandsName));

                // Create the message
                MsgShowMessage success = new MsgShowMessage
                                         {
                                             IconType = MessageIconType.Information,
                                             Name = "Check Success",
                                             Message = $"File read and '{collection.Count}' Commands found."
                                         };

                // Show the result
                ApplicationInstance.Current.Mediator.SendOne(this, success);
            }
            catch (Exception ex) {
                // Create the message
                MsgShowMessage error = new MsgShowMessage
                                       {
                                           IconType = MessageIconType.Error,
                                           Name = "Check Error",
                                           Message = "The following error occurred checking the Commands: '"
                                                   + ex.Message + "'."
                                       };

                // Show the result
                ApplicationInstance.Current.Mediator.SendOne(this, error);
            }
        }

        /// <summary>Availability implementation for the check command command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private bool CanCheckCommand(object objParam) {
            // Determine if the file exists
            return UpdatesCommandsAvailable;
        }
        /// <summary>
        /// This returns false when there is no container, no file name, or no root folder;
        /// otherwise it returns whether the combined path exists right now.
        /// </summary>
        private bool UpdateAvailable(string fileName) {
            // Check for no container
            if (SettingsContainer == null) {
                // This guard is repeated here because the method is reached from several places.
                return false;
            }

            // Check for no file name
            if (string.IsNullOrEmpty(fileName)) {
                // An empty name would make Combine return only the folder path.
                return false;
            }

            // Check for no path
            string path = UpdatesRootPath;
            // With no root folder, a bare file name would be resolved against the working
            // directory, so it is rejected.
            if (string.IsNullOrEmpty(path)) {
                // An unset folder means nothing is available.
                return false;
            }

            // Determine if the path current exists
            return System.IO.File.Exists(System.IO.Path.Combine(path, fileName));
        }
        #endregion
    }
}
