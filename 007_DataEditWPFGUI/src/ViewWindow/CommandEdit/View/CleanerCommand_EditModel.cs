/*
 * View model for editing one cleaner command, which pairs a data cleaner file name with a keyboard
 * gesture. Assigning Command subscribes to PropertyChanged on the command and on its Gesture. Each
 * change reruns CheckChanged, which rebuilds the warning text in CommandMessage, and
 * UpdateCleanerPreview, which reopens the cleaner through the resource service's cache when the
 * file name differs and passes the handle to CleanerViewer. The add, delete and clear shortcut
 * actions edit the gesture in place. Disposal sets Command and CleanerHandle to null, which
 * detaches the handlers and disposes the open handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.Model;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit.View
{
	#region CleanerCommand_EditModel
	public class CleanerCommand_EditModel : Command_BaseModel
	{
		#region Fields

		private CleanerCommand _commandEdit;
		private string _strCommandMessage = null;
		private readonly ListEntryCollection<CommandScope> _listCommandScopes;
		private List<ListEntry<Key>> _listKeys = null;
		/// <summary>
		/// Owned by this model: the CleanerHandle setter disposes it when it is replaced or
		/// cleared.
		/// </summary>
		private OpenCleanerHandle _cleanerHandle = null;
		private readonly ViewerCleanerModel _viewerCleanerModel;
		private RelayCommand _relayCmdBrowseCleaner = null;
		private RelayCommand _relayCmdClearShortcut = null;

		#endregion Fields


		#region Constructors

		public CleanerCommand_EditModel(IGestureContainer parentModel) :
				base(parentModel)
		{
			Title = "Edit Cleaner Command";

			_listCommandScopes = new ListEntryCollection<CommandScope>();
			_viewerCleanerModel = new ViewerCleanerModel();
		}

		#endregion Constructors


		#region DisposableObject

		protected override void DisposeObject()
		{
			Command = null;
			CleanerHandle = null;

			base.DisposeObject();
		}

		#endregion DisposableObject


		#region Properties

		public CleanerCommand Command
		{
			get { return _commandEdit; }
			set
			{
				// Handlers are removed from the outgoing command and its gesture before the swap,
				// so edits to an old command no longer trigger validation here.
				if (!Equals(_commandEdit, value))
				{
					if (_commandEdit != null)
					{
						_commandEdit.PropertyChanged -= _commandEdit_PropertyChanged;
						_commandEdit.Gesture.PropertyChanged -= _commandEdit_PropertyChanged;
					}
					_commandEdit = value;
					if (_commandEdit != null)
					{
						_commandEdit.Gesture.PropertyChanged += _commandEdit_PropertyChanged;
						_commandEdit.PropertyChanged += _commandEdit_PropertyChanged;
					}

					this.RaisePropertyChanged("Command");

					// Validation and preview run on every assignment, including null, so the
					// message and the preview always describe the current command.
					CheckChanged();
					UpdateCleanerPreview();
				}
			}
		}

		public string CommandMessage
		{
			get { return _strCommandMessage; }
			private set
			{
				// ShowCommandMessage is re-announced only when SetAndNotify reports that the text
				// actually changed.
				if (SetAndNotify(ref _strCommandMessage, value, nameof(CommandMessage)))
				{
					this.RaisePropertyChanged("ShowCommandMessage");
				}
			}
		}

		public bool ShowCommandMessage
		{
			get { return (!string.IsNullOrEmpty(_strCommandMessage)); }
		}

		public ListEntryCollection<CommandScope> CommandScopes
		{
			get { return _listCommandScopes; }
		}

		public List<ListEntry<Key>> CommandKeys
		{
			get
			{
				if (_listKeys == null)
				{
					// Built on first use from the Key values that GestureHelper.IsUsable accepts,
					// then sorted by display text with culture-sensitive string.Compare and cached
					// for later reads.
					_listKeys = Enum<Key>.GetDisplayList(GestureHelper.IsUsable).ToList();
					_listKeys.Sort((ListEntry<Key> left, ListEntry<Key> right) =>
							{
								return string.Compare(left.Display, right.Display);
							});
				}
				return _listKeys;
			}
		}

		public OpenCleanerHandle CleanerHandle
		{
			get { return _cleanerHandle; }
			set
			{
				if (!Equals(_cleanerHandle, value))
				{
					if (_cleanerHandle != null)
					{
						// The previous handle is disposed before the new one is stored; assigning
						// the same handle is a no-op, so it is never disposed while still in use.
						_cleanerHandle.Dispose();
						_cleanerHandle = null;
					}

					_cleanerHandle = value;

					// The viewer is kept in step with the handle, so a null handle also clears the
					// preview.
					_viewerCleanerModel.CleanerHandle = _cleanerHandle;

					this.RaisePropertyChanged("CleanerHandle");
				}
			}
		}

		public ViewerCleanerModel CleanerViewer
		{
			get { return _viewerCleanerModel; }
		}

		#region CommandBrowseCleaner

		public ICommand CommandBrowseCleaner
		{
			get
			{
				return (_relayCmdBrowseCleaner ?? (_relayCmdBrowseCleaner =
						new RelayCommand(p => ActionBrowseCleaner(p), p => ActionCanBrowseCleaner(p))));
			}
		}

		#endregion CommandBrowseCleaner

		#region CommandClearShortcut

		public ICommand CommandClearShortcut
		{
			get
			{
				return (_relayCmdClearShortcut ?? (_relayCmdClearShortcut =
						new RelayCommand(p => ActionClearShortcut(p), p => ActionCanClearShortcut(p))));
			}
		}

		#endregion CommandClearShortcut

		#endregion Properties


		#region Methods

		#region Private Methods

		protected override void ActionAddShortcut(object objParam)
		{
			GestureItem item = objParam.GetParameter<GestureItem>(null);
			// When the parameter yields no GestureItem, the gesture stays unchanged; otherwise
			// only its key and modifiers are copied.
			if (item != null)
			{
				_commandEdit.Gesture.Key = item.Key;
				_commandEdit.Gesture.Modifiers = item.Modifiers;
			}
		}

		protected override bool ActionCanAddShortcut(object objParam)
		{
			return true;
		}

		protected override void ActionDeleteShortcut(object objParam)
		{
			// Resetting the gesture raises change events through the gesture subscription, which
			// reruns validation.
			_commandEdit.Gesture.Reset();
		}

		protected override bool ActionCanDeleteShortcut(object objParam)
		{
			if (_commandEdit == null)
			{
				return false;
			}

			return (!_commandEdit.Gesture.IsEmpty);
		}

		/// <summary>
		/// Shows an open-file dialog through the mediator, starting in the folder last stored under
		/// "Application/LastUtilityOpened" and falling back to the Personal folder.
		/// </summary>
		protected virtual void ActionBrowseCleaner(object objParam)
		{
			MsgShowOpenFile openFile = new MsgShowOpenFile()
			{
				Title = "Open Data Cleaner",
				Filter = "Data Cleaner (*.dataclean)|*.dataclean|All Files (*.*)|*.*",
				InitialDirectory = ParentModel.AppFacilities.GetLastLocation("Application/LastUtilityOpened",
						Environment.SpecialFolder.Personal),
				Multiselect = false
			};

			// The path is stored only when the mediator handled the message and the user confirmed
			// the dialog; a cancelled dialog leaves both the last location and the file name
			// unchanged.
			if (ApplicationInstance.Current.Mediator.SendOne(this, openFile) && (openFile.Proceed))
			{
				// Persist the last location
				ParentModel.AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", openFile.FileName);

				// Assign the filename
				_commandEdit.FileName = openFile.FileName;
			}
		}

		protected virtual bool ActionCanBrowseCleaner(object objParam)
		{
			if (_commandEdit == null)
			{
				return false;
			}

			return true;
		}

		protected virtual void ActionClearShortcut(object objParam)
		{
			_commandEdit.Gesture.Reset();
		}

		protected virtual bool ActionCanClearShortcut(object objParam)
		{
			if (_commandEdit == null)
			{
				return false;
			}

			return (!_commandEdit.Gesture.IsEmpty);
		}

		#endregion Private Methods

		#region Helpers

		private void _commandEdit_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			CheckChanged();
			UpdateCleanerPreview();
		}

		/// <summary>
		/// Collects at most two messages, one about the file and one about the gesture, joined by
		/// line breaks. For example, an empty file name plus a gesture that is usable but claimed
		/// by the application gives two lines. A null command yields an empty message, which hides
		/// the message area.
		/// </summary>
		private void CheckChanged()
		{
			System.Text.StringBuilder sbMessage = new System.Text.StringBuilder();

			if (_commandEdit != null)
			{
				// Missing name and missing file are exclusive checks, so only one file message
				// appears.
				if (string.IsNullOrEmpty(_commandEdit.FileName))
				{
					sbMessage.Append("A Cleaner file name needs to be set.");
				}
				else if (!File.Exists(_commandEdit.FileName))
				{
					if (sbMessage.Length > 0) sbMessage.AppendLine();
					sbMessage.Append("Cleaner '");
					sbMessage.Append(_commandEdit.FileName);
					sbMessage.Append("' cannot be found.");
				}

				if (!_commandEdit.Gesture.IsEmpty)
				{
					// Unusable gestures are reported by KeyName; only usable ones are then checked
					// for clashes with application commands, which are reported by DisplayName.
					if (!ParentModel.IsUsableGesture(_commandEdit.Gesture))
					{
						if (sbMessage.Length > 0) sbMessage.AppendLine();
						sbMessage.Append("'");
						sbMessage.Append(_commandEdit.Gesture.KeyName);
						sbMessage.Append("' is not a usable shortcut.");
					}
					else if (ParentModel.IsApplicationGesture(_commandEdit.Gesture))
					{
						if (sbMessage.Length > 0) sbMessage.AppendLine();
						sbMessage.Append("'");
						sbMessage.Append(_commandEdit.Gesture.DisplayName);
						sbMessage.Append("' is being used by an application command.");
					}
				}
			}

			CommandMessage = sbMessage.ToString();
		}

		private void UpdateCleanerPreview()
		{
			string strCurrentFileName = CleanerHandle?.DataCleaner?.FileName;
			string strNewFileName = _commandEdit?.FileName;

			// File names are compared ignoring case under the current culture, so changing
			// "A.dataclean" to "a.DATACLEAN" keeps the open handle and reloads nothing.
			if (!string.Equals(strCurrentFileName, strNewFileName, StringComparison.CurrentCultureIgnoreCase))
			{
				if (File.Exists(strNewFileName))
				{
					IDataEditResourceService appResourceService =
							ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
					// The cache receives the path and a factory that loads DataCleanRules from
					// that file; if the service or its cache is missing, the null-conditional
					// chain stores a null handle.
					CleanerHandle = appResourceService?.OpenCleanerCache?.Open(strNewFileName,
							() => DataApp.Shared.Engine.DataClean.DataCleanRules.FromFile(strNewFileName));
				}
				else
				{
					// A null or non-existent path clears the handle, which disposes the previous
					// one.
					CleanerHandle = null;
				}
			}
		}

		#endregion Helpers

		#endregion Methods
	}
	#endregion CleanerCommand_EditModel
}
