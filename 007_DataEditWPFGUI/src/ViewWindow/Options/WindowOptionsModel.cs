using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;

namespace DataEdit.WPFGUI.ViewWindow.Options
{
    /// <summary>
    /// This acts as the settings container for the option pages: each page reads and writes through
    /// ApplicationSettings and UserSettings, and those throw if Parameters is null.
    /// </summary>
    public class WindowOptionsModel : BaseWindowViewModel, Interface.IOptionsHost, Interface.ISettingsContainer
    {
        #region Fields

        /// <summary>Storage area for the options interface object</summary>
        private Params.OptionsParams _optionsParams;

        /// <summary>Storage area for the change count when the object was loaded</summary>
        private int _intChangeCount;

        /// <summary>Storage area for the PanelItem value</summary>
        private Pages.Shared.OptionPageBase _objPanelModel;

        /// <summary>Storage area for the command to show the format options actions</summary>
        private RelayCommand _relayCmdShowFormat;

        /// <summary>Storage area for the command to show the appearance options actions</summary>
        private RelayCommand _relayCmdShowAppearance;

        /// <summary>Storage area for the command to show the network options actions</summary>
        private RelayCommand _relayCmdShowNetwork;

        /// <summary>Storage area for the command to show the administration options actions</summary>
        private RelayCommand _relayCmdShowAdministration;

        /// <summary>Storage area for the command to save the settings</summary>
        private RelayCommand _relayCmdSave;

        #endregion

        #region Construction

        /// <summary>Creates an instance of this object</summary>
        public WindowOptionsModel() {
        }

        /// <summary>Clears the resources associated with this object</summary>
        protected override void DisposeObject() {
            // Clear the options
            Parameters = null;

            // Continue
            base.DisposeObject();
        }

        #endregion

        #region Public properties
		/// <summary>Indicates the options interface for this object</summary>
		public Params.OptionsParams Parameters {
			// Replacing Parameters always resets the panel to the format page and takes a new
			// baseline change count.
			get { return _optionsParams; }
			// Assigning the same instance does nothing, which also keeps the current page and the
			// baseline count.
			set {
				// Check for no change
				if (Equals(_optionsParams, value)) {
					// An early return here also avoids resetting the baseline, so edits in
					// progress stay counted.
					return;
				}

				// Accept the value
				_optionsParams = value;

				// Check for no value
				if (_optionsParams != null) {
					// Set a default view
					PanelItem = new Pages.OptionPageFormatModel(this);
				} else {
					// Clear the view
					PanelItem = null;
				}

				// Sync the change count
				SyncChangeCount();
			}
		}
		/// <summary>Indicates the item to be shown for the options panel</summary>
		public Pages.Shared.OptionPageBase PanelItem {
			// Exactly one page is open at a time: the old page is always closed before the new one
			// is opened.
			get { return _objPanelModel; }
			// Each Show command creates a new page instance, so the equality check only skips
			// reassigning the very same instance.
			set {
				// Check for no change
				if (Equals(_objPanelModel, value)) {
					// Nothing is closed or reopened when the same instance is assigned again.
					return;
				}

				// Check for existing model
				if (_objPanelModel != null) {
					// Close the model
					_objPanelModel.PageClose();
				}

				// Accept the value
				_objPanelModel = value;

				// Check for existing model
				if (_objPanelModel != null) {
					// Open the model
					_objPanelModel.PageOpen();
				}

				// Property has changed
				RaisePropertyChanged(nameof(PanelItem));
			}
		}
		/// <summary>Indicates the application settings</summary>
		public Interface.IOptionCache ApplicationSettings {
			// This throws a NullReferenceException when Parameters is null, for example after
			// DisposeObject.
			get { return _optionsParams.ApplicationSettings; }
		}

		/// <summary>Indicates the user settings</summary>
		public Interface.IOptionCache UserSettings {
			// This throws in the same way as ApplicationSettings when Parameters is null.
			get { return _optionsParams.UserSettings; }
		}
        #endregion

        #region Public methods

        /// <inheritdoc />
        public bool? CompleteOperation(string parameter) {
            // Check for save
            if (parameter == "Save") {
                // Save the settings
                Options_Save();
            }

            // Return the value as result
            return ( _optionsParams?.TotalChangeCount > 0 );
        }

        /// <inheritdoc />
        public bool CanCompleteOperation(string parameter) {
            // Check for save
            if (parameter == "Save") {
                // Count has changed
                return _intChangeCount < _optionsParams?.ChangeCount;
            }

            // Can't cancel
            return true;
        }

        #endregion

        #region Public methods

        /// <summary>Confirms the closing of this window</summary>
        public bool ConfirmClose() {
            // Default to confirmed
            bool confirmed = true;

            // Check for changes
            if (_optionsParams.ChangeCount > 0) {
                // Create the message
                MsgActionConfirmSingle message = new MsgActionConfirmSingle
                                                 {
                                                     Name = "Confirm Close",
                                                     Message = "The current settings have changed. " +
                                                               "Would you like to save them?",
                                                     ShowCancel = true
                                                 };

                // Show the confirmation
                ApplicationInstance.Current.Mediator.SendOne(this, message);

                // Check for proceed
                if (message.Proceed) {
                    // Save the changes
                    Options_Save();
                }
                else {
                    // Return the non cancelled value
                    confirmed = !message.Cancelled;
                }

                // Check for confirmed
                if (confirmed) {
                    // Revert the options
                    Options_Clear();
                }
            }

            // Return the confirmed value
            return confirmed;
        }

        #endregion

        #region Public commands

        /// <summary>A command to show the format options actions</summary>
        public RelayCommand CommandShowFormat {
            // Created lazily and cached, so bindings always get the same command instance.
            get {
                // The ??= pattern creates the command on first read; later reads reuse it.
                return _relayCmdShowFormat
                    ?? ( _relayCmdShowFormat = new RelayCommand(ActionShowFormat) );
            }
        }

        /// <summary>A command to show the appearance options actions</summary>
        public RelayCommand CommandShowAppearance {
            // Cached like the other page commands.
            get {
                return _relayCmdShowAppearance
                    ?? ( _relayCmdShowAppearance = new RelayCommand(ActionShowAppearance) );
            }
        }

        /// <summary>A command to show the network options actions</summary>
        public RelayCommand CommandShowNetwork {
            // Cached like the other page commands.
            get {
                return _relayCmdShowNetwork
                    ?? ( _relayCmdShowNetwork = new RelayCommand(ActionShowNetwork) );
            }
        }

        /// <summary>A command to show the administration options actions</summary>
        public RelayCommand CommandShowAdministration {
            // Cached like the other page commands.
            get {
                return _relayCmdShowAdministration
                    ?? ( _relayCmdShowAdministration = new RelayCommand(ActionShowAdministration) );
            }
        }

        /// <summary>A command to save the settings</summary>
        public RelayCommand CommandSave {
            // Save is enabled only while the current unsaved count is above the baseline taken in
            // SyncChangeCount.
            get {
                // If Parameters is null, the lifted comparison with null is false, so Save stays
                // disabled.
                return _relayCmdSave ?? ( _relayCmdSave = new RelayCommand(ActionSave, ActionCanSave) );
            }
        }

        #endregion

        #region Command actions

        /// <summary>Action implementation for the show format command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionShowFormat(object objParam) {
            // Show the format view
            PanelItem = new Pages.OptionPageFormatModel(this);
        }

        /// <summary>Action implementation for the show appearance command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionShowAppearance(object objParam) {
            // Show the custom view
            PanelItem = new Pages.OptionPageAppearanceModel(this);
        }

        /// <summary>Action implementation for the show network command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionShowNetwork(object objParam) {
            // Show the custom view
            PanelItem = new Pages.OptionPageNetworkModel(this);
        }

        /// <summary>Action implementation for the show administration command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionShowAdministration(object objParam) {
            // Show the custom view
            PanelItem = new Pages.OptionPageAdministrationModel(this);
        }

        /// <summary>Action implementation for the save command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private void ActionSave(object objParam) {
            // Save the settings
            Options_Save();
        }

        /// <summary>Availability implementation for the save command</summary>
        /// <param name="objParam">The optional object parameter</param>
        private bool ActionCanSave(object objParam) {
            // Determine if the value has changed
            return _intChangeCount < _optionsParams?.ChangeCount;
        }

        #endregion

        #region Private methods

        /// <summary>Saves the options</summary>
        private void Options_Save() {
            // Request the interface to save the options
            _optionsParams.Save();
        }

        /// <summary>Abandons changes to the options</summary>
        private void Options_Clear() {
            // Request the interface to clear the options
            _optionsParams.Clear();
        }

        /// <summary>Syncs the original change count with the parameters</summary>
        private void SyncChangeCount() {
            // Check for no parameters
            if (_optionsParams == null) {
                // A baseline of -1 marks the state with no parameters; comparisons against a null
                // ChangeCount are false anyway.
                _intChangeCount = -1;
                // Returning here keeps the dereference below from running when there are no
                // parameters.
                return;
            }

            // Sync the object
            _intChangeCount = _optionsParams.ChangeCount;
        }

        #endregion

        #region Interface implementation

        /// <inheritdoc />
        IAppFacilitiesService Interface.IOptionsHost.AppFacilities {
            // This is an explicit implementation, so pages reach the base AppFacilities only
            // through IOptionsHost.
            get { return base.AppFacilities; }
        }

        #endregion
    }
}
