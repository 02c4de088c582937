/*
 * Backs a window that edits keyboard shortcuts for the application's routed commands and maintains
 * a second, editable list of cleaner commands. Assigning Parameters builds both lists. The
 * application list is filtered by the search text. The cleaner list is copied from the parameters
 * into a working collection, which an adaptor mirrors into a view collection. A 50 ms dispatcher
 * timer polls the edit panel's change count, and every detected edit reruns a duplicate-gesture
 * scan that drives highlighting, the warning message and the window title. PageIndex switches
 * between the two lists, while CheckSelection and SyncCurrentPanel keep one item selected and a
 * matching panel shown. Saving needs pending changes and no duplicates, and writes both the
 * gestures and the cleaner commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind;
using DataEdit.WPFGUI.Commands;
using DataEdit.WPFGUI.Commands.Macro;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Helper;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Interface;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Model;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.Params;
using DataEdit.WPFGUI.ViewWindow.CommandEdit.View;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using WelmeLio.Core.MVVM.ListSync;
using System.Collections;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Model;
using WelmeLio.Core.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Helper;
using WelmeLio.Core.WPFGUI.Command.Helper;
using System.Windows.Controls;
using System.Globalization;
using WelmeLio.Core.Text.Extensions;
using System.Xml.Linq;
using WelmeLio.ApplicationCore.Boot.Interfaces;

namespace DataEdit.WPFGUI.ViewWindow.CommandEdit
{
   public class WindowEditCommandsModel : BaseWindowViewModel, IGestureContainer
   {
      #region Private members

      /// <summary>
      /// Default title, replaced by Command_UpdateTitle once both edit collections exist.
      /// </summary>
      private String _strInstanceTitle = "Edit Application Commands";
      private CommandEditParams _commandParams;
      /// <summary>
      /// Counts gesture edits since the last save or reset; HasChanged only compares it with zero,
      /// so the exact value matters only as non-zero.
      /// </summary>
      private int _changeCount;
      /// <summary>
      /// Last ChangeCount read from the edit panel by the timer; a different reading means the
      /// panel made an edit.
      /// </summary>
      private int _lastChangeCount;
      private CommandPage _currentPage = CommandPage.Application;
      private string _strCommandMessage;
      /// <summary>
      /// Full, unfiltered command list used for filtering, duplicate scanning and the HTML copy.
      /// </summary>
      private readonly IList<RoutedCommand> _applicationCommands;
      private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
      /// <summary>
      /// Names of every command that shares at least one gesture with another command; rebuilt by
      /// CheckForDuplicates, and while non-empty saving is blocked.
      /// </summary>
      private readonly HashSet<string> _setDuplicates = new HashSet<string>();
      /// <summary>
      /// Every gesture assigned to any application command at the last duplicate scan.
      /// </summary>
      private readonly HashSet<GestureItem> _setApplicationGestures = new HashSet<GestureItem>();

      private CommandEditItemCollection _commandsEdit;
      /// <summary>
      /// Working copy of the cleaner commands; edits are made here and its change tracking feeds
      /// HasChanged.
      /// </summary>
      CleanerCommandCollection _cleanerCommandsEdit;
      private CommandEditItem _commandCurrent;

      /// <summary>
      /// Mirrors _cleanerCommandsEdit into _viewCleanerCommands, so additions and removals go to
      /// the working collection and the view follows.
      /// </summary>
      private ObservableToBoundAdaptor<
         CleanerCommand,
         CleanerCommandEditItem> _viewSyncAdaptor;
      private CleanerCommandEditItemCollection _viewCleanerCommands;
      private CleanerCommandEditItem _cleanerCommandCurrent;

      /// <summary>
      /// Right-hand panel: a home, command edit or cleaner edit model. The setter disposes the
      /// panel it replaces.
      /// </summary>
      private Command_BaseModel _objPanelModel;

      private string _searchText;
      private GestureItem _gestureDirect;

      private RelayCommand _relayCmdAddCleanerCommand;
      private RelayCommand _relayCmdDeleteCleanerCommand;
      private RelayCommand _relayCmdMove;
      private RelayCommand _relayCmdClearFilter;
      private RelayCommand _relayCmdReset;
      private RelayCommand _relayCmdSave;
      private RelayCommand _relayCmdCopyHTML;
      private RelayCommand _relayCmdShowOption;
      private RelayCommand _relayCmdImportCommands;
      private RelayCommand _relayCmdExportCommands;
      #endregion Private members

      public WindowEditCommandsModel()
      {
         // Kept by reference rather than copied, so the filter and scans see the current list.
         _applicationCommands = CommandMacros.CommandList;

         _cleanerCommandsEdit = new CleanerCommandCollection();
         _cleanerCommandsEdit.CollectionChanged += _cleanerCommandsEdit_CollectionChanged;

         // The timer is only started outside the designer; DisposeObject uses the same check to
         // unhook it.
         if (!EnvironmentHelper.InDesignMode())
         {
            _timerUpdate.Tick += _timerUpdate_Tick;
            _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
            _timerUpdate.IsEnabled = true;
         }
      }

      protected override void DisposeObject()
      {
         if (!EnvironmentHelper.InDesignMode())
         {
            _timerUpdate.Tick -= _timerUpdate_Tick;
            _timerUpdate.IsEnabled = false;
         }

         // Clearing Parameters runs the setter's teardown branch, which clears
         // _cleanerCommandsEdit, so it must happen before that field is released below.
         Parameters = null;

         if (_cleanerCommandsEdit != null)
         {
            _cleanerCommandsEdit.CollectionChanged -= _cleanerCommandsEdit_CollectionChanged;
            _cleanerCommandsEdit = null;
         }

         base.DisposeObject();
      }

      #region Properties

      public string InstanceTitle
      {
         get { return _strInstanceTitle; }
         set { SetAndNotify(ref _strInstanceTitle, value); }
      }

      /// <summary>
      /// Swapping parameters tears down the old collections and adaptor, then builds new ones from
      /// the new value; assigning an equal value does nothing.
      /// </summary>
      public CommandEditParams Parameters
      {
         get { return _commandParams; }
         set
         {
            if (!object.Equals(_commandParams, value))
            {
               // Remove the existing Command Params
               if (_commandParams != null)
               {
                  if (_commandsEdit != null)
                  { 
                     _commandsEdit.Clear();
                     _commandsEdit = null;
                  }

                  if (_viewSyncAdaptor != null)
                  { 
                     _viewSyncAdaptor.Dispose();
                     _viewSyncAdaptor = null;
                  }

                  // The working collection object is reused across parameter sets and only
                  // emptied; its CollectionChanged handler stays attached.
                  _cleanerCommandsEdit?.Clear();
                  _viewCleanerCommands = null;
               }

               _commandParams = value;

               if (_commandParams != null)
               {
                  _commandsEdit = new CommandEditItemCollection(this,
                     (command) =>
                        {
                           return new CommandEditItem(command);
                        });

                  // The copied cleaner commands are marked unchanged, so loading alone does not
                  // count as an edit.
                  _cleanerCommandsEdit?.SetFromCopy(_commandParams.CleanerCommands);
                  _cleanerCommandsEdit?.ResetChanged();
                  _viewCleanerCommands = new CleanerCommandEditItemCollection(this,
                     (cleaner_cmd) =>
                        {
                           return new CleanerCommandEditItem(cleaner_cmd);
                        });

                  _viewSyncAdaptor = new ObservableToBoundAdaptor<
                     CleanerCommand,
                     CleanerCommandEditItem>(
                     _cleanerCommandsEdit,
                     _viewCleanerCommands,
                     true);


                  // The search starts as a wildcard built from the name of the initial command. It
                  // is written to the field rather than the property, so the property's
                  // refresh-and-clear-selection path is skipped, and the list is loaded once just
                  // below.
                  this._searchText = _commandParams.Command?.Name.MakeOpenWildcard();
                  this.RefreshCommandList(false);

                  // Selects the command the editor was opened for, if it survived the filter.
                  _commandsEdit.SetSelectedItems(cmd => cmd == _commandParams.Command);
               }

               // Falls back to the first item when nothing was selected.
               CheckSelection(0);

               // Rescans duplicates for the new source and zeroes both counters, so a freshly
               // loaded source starts as unchanged.
               _lastChangeCount = 0;
               this.Command_CheckChanged();
               this.ResetChangeCount();
               // ViewCommands has no notifying setter, so its change is raised by hand after
               // _commandsEdit is replaced.
               this.RaisePropertyChanged("ViewCommands");
            }
         }
      }

      /// <summary>
      /// Out-of-range values are clamped rather than rejected, for example 5 becomes 1 (Cleaner)
      /// and -2 becomes 0 (Application).
      /// </summary>
      public int PageIndex
      {
         get { return (int)_currentPage; }
         set
         {
            value = Math.Max(value, 0);
            value = Math.Min(value, 1);

            var new_page_value = (CommandPage)value;
            if (_currentPage != new_page_value)
            {
               _currentPage = new_page_value;

               // Ensures the newly shown list has a selection before the panel is matched to it.
               this.CheckSelection(0);
               this.SyncCurrentPanel();
               RaisePropertyChanged("PageIndex");
            }
         }
      }

      public int ChangeCount { get { return _changeCount; } }

      /// <summary>
      /// True when gesture edits were counted or the working cleaner collection reports its own
      /// changes.
      /// </summary>
      public bool HasChanged()
      { 
         return _changeCount > 0 ||
             _cleanerCommandsEdit.HasChanged();
      }

      public void ResetChangeCount()
      { 
         _changeCount = 0;
      }

      /// <summary>
      /// The previous panel is disposed on replacement, so a reference to an old panel must not be
      /// used after a new one is assigned.
      /// </summary>
      public Command_BaseModel PanelItem
      {
         get { return _objPanelModel; }
         set
         {
            if (!object.Equals(_objPanelModel, value))
            {
               if (_objPanelModel != null)
               { 
                  _objPanelModel.Dispose();
               }

               _objPanelModel = value;
               _ = _objPanelModel;

               RaisePropertyChanged("PanelItem");
            }
         }
      }

      /// <summary>
      /// Null unless the current panel is a command edit model; the timer reads its change count
      /// through this.
      /// </summary>
      public Command_EditModel PanelItemEdit => _objPanelModel as Command_EditModel;

      public CommandEditItemCollection ViewCommands { get { return _commandsEdit; } }

      /// <summary>
      /// A new selection immediately rebuilds or retargets the right-hand panel.
      /// </summary>
      public CommandEditItem CommandSelected
      {
         get { return _commandCurrent; }
         set
         {
            if (!object.Equals(_commandCurrent, value))
            {
               this._commandCurrent = value;

               this.RaisePropertyChanged("CommandSelected");
               this.SyncCurrentPanel();
            }
         }
      }

      public CleanerCommandEditItemCollection ViewCleanerCommands { get { return _viewCleanerCommands; } }

      public CleanerCommandEditItem CleanerCommandSelected
      {
         get { return _cleanerCommandCurrent; }
         set
         {
            if (!object.Equals(_cleanerCommandCurrent, value))
            {
               _cleanerCommandCurrent = value;

               this.RaisePropertyChanged("CleanerCommandSelected");
               this.SyncCurrentPanel();
            }
         }
      }

      /// <summary>
      /// A changed filter reloads the command list and clears the current selection.
      /// </summary>
      public string SearchText
      {
         get { return _searchText; }
         set
         {
            if (SetAndNotify(ref _searchText, value))
            {
               this.RefreshCommandList(true);
            }
         }
      }

      public GestureItem GestureDirect
      {
         get { return _gestureDirect; }
         set
         {
            SetAndNotify(ref _gestureDirect, value);
         }
      }

      /// <summary>
      /// ShowCommandMessage is computed from this field, so it is raised whenever the message
      /// changes.
      /// </summary>
      public string CommandMessage
      {
         get { return _strCommandMessage; }
         set
         {
            if (SetAndNotify(ref _strCommandMessage, value))
            {
               this.RaisePropertyChanged("ShowCommandMessage");
            }
         }
      }

      #endregion Properties

      #region Properties - computed
      public bool ShowCommandMessage
      { 
         get { return !string.IsNullOrEmpty(_strCommandMessage); }
      }

      public bool HaveDuplicates 
      { 
         get { return _setDuplicates.Count > 0; }
      }

      #endregion Properties - computed

      #region Public methods

      /// <summary>
      /// Command_Save runs into a local first, so the cleaner save still runs when it fails. "save"
      /// returns true only if both succeed; any other parameter returns false.
      /// </summary>
      public bool? CompleteOperation(string parameter)
      {
         if (parameter == "save")
         { 
            bool saved = this.Command_Save();
            return this.CleanerCommand_Save() && saved;
         }

         return false;
      }

      /// <summary>
      /// Only "save" is gated; every other operation may complete.
      /// </summary>
      public bool CanCompleteOperation(string parameter)
      {
         if (parameter == "save")
         {
            return this.CanSave();
         }

         return true;
      }

      /// <summary>
      /// Returns whether the window may close; with no pending changes it returns true without
      /// asking.
      /// </summary>
      public bool ConfirmClose()
      {
         bool result = true;
         if (HasChanged())
         {
            // With duplicates the changes cannot be saved, so the dialog only asks whether to
            // discard them and the answer decides the close.
            if (_setDuplicates.Count > 0)
            {
               // Confirm with an approve action and be aware it's unsaved & in conflict.
               var msgEdit = new MsgActionConfirmSingle()
               {
                  IconType = MessageIconType.Warning,
                  Name = "Confirm Close",
                  Message = "The current Commands have changed, but there is a conflict. " +
                     "Closing will lose your changes. Do you wish to proceed?",
                  ShowCancel = false,
               };

               ApplicationInstance.Current.Mediator.SendOne(this, msgEdit);
               result = msgEdit.Proceed;
            }
            else
            {
               // Confirm with a discard action to save
               var msgEdit = new MsgActionConfirmSingle()
               {
                  Name = "Confirm Close",
                  Message = "The current Commands have changed. Would you like to save them?",
                  ShowCancel = true,
               };

               ApplicationInstance.Current.Mediator.SendOne(this, msgEdit);
               if (msgEdit.Proceed)
               { 
                  // Both saves must succeed for the close to go ahead; if the gesture save fails,
                  // the cleaner save is skipped by the && short-circuit.
                  result = this.Command_Save() && this.CleanerCommand_Save();
               }
               else
               { 
                  // Declining to save still closes unless the dialog was cancelled.
                  result = !msgEdit.Cancelled;
               }
            }
         }

         return result;
      }

      #endregion Public methods

      #region Commands

      /// <summary>
      /// Each command object below is created on first read and cached for later bindings.
      /// </summary>
      public ICommand CommandAddCleanerCommand
      {
         get
         {
            if (_relayCmdAddCleanerCommand == null)
               _relayCmdAddCleanerCommand = new RelayCommand(ActionAddCleanerCommand, ActionCanAddCleanerCommand);
            return _relayCmdAddCleanerCommand;
         }
      }

      public ICommand CommandDeleteCleanerCommand
      {
         get
         {
            if (_relayCmdDeleteCleanerCommand == null)
               _relayCmdDeleteCleanerCommand = new RelayCommand(ActionDeleteCleanerCommand, ActionCanDeleteCleanerCommand);
            return _relayCmdDeleteCleanerCommand;
         }
      }

      public ICommand CommandMove
      {
         get
         {
            if (_relayCmdMove == null)
               _relayCmdMove = new RelayCommand(ActionMove, ActionCanMove);
            return _relayCmdMove;
         }
      }

      public ICommand CommandClearFilter
      {
         get
         {
            if (_relayCmdClearFilter == null)
               _relayCmdClearFilter = new RelayCommand(ActionClearFilter, ActionCanClearFilter);
            return _relayCmdClearFilter;
         }
      }

      public ICommand CommandReset
      {
         get
         {
            if (_relayCmdReset == null)
               _relayCmdReset = new RelayCommand(ActionReset, ActionCanReset);
            return _relayCmdReset;
         }
      }

      public ICommand CommandSave
      {
         get
         {
            if (_relayCmdSave == null)
               _relayCmdSave = new RelayCommand(ActionSave, ActionCanSave);
            return _relayCmdSave;
         }
      }

      public ICommand CommandCopyHTML
      {
         get
         {
            if (_relayCmdCopyHTML == null)
               _relayCmdCopyHTML = new RelayCommand(ActionCopyHTML, ActionCanCopyHTML);
            return _relayCmdCopyHTML;
         }
      }

      public ICommand CommandImportCommands
      {
         get
         {
            if (_relayCmdImportCommands == null)
               _relayCmdImportCommands = new RelayCommand(ActionImportCommands, ActionCanImportCommands);
            return _relayCmdImportCommands;
         }
      }

      public ICommand CommandExportCommands
      {
         get
         {
            if (_relayCmdExportCommands == null)
               _relayCmdExportCommands = new RelayCommand(ActionExportCommands, ActionCanExportCommands);
            return _relayCmdExportCommands;
         }
      }

      public ICommand CommandShowOption
      {
         get
         {
            if (_relayCmdShowOption == null)
               _relayCmdShowOption = new RelayCommand(ActionShowOption);
            return _relayCmdShowOption;
         }
      }

      #endregion Commands

      #region Command methods
      //--------------------------------------------------------------------

      void ActionAddCleanerCommand(object objParam)
      {
         // Appends a blank cleaner command to the working collection, selects it at the returned
         // index in the mirrored view, then switches to the cleaner page.
         var model = new global::DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind.CleanerCommand();
         var added = _cleanerCommandsEdit.Add(model);
         _viewCleanerCommands.SetSelectedIndex(added);

         this.PageIndex = 1;
      }

      bool ActionCanAddCleanerCommand(object objParam)
      {
         if (_cleanerCommandsEdit == null)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// With a CleanerCommand parameter only that item is removed, using its view index on the
      /// working collection, which relies on both collections keeping the same order. Otherwise
      /// every selected item is removed.
      /// </summary>
      void ActionDeleteCleanerCommand(object objParam)
      {
         int postion;
         var remove = objParam as CleanerCommand;
         if (remove != null)
         {
            postion = _viewCleanerCommands.IndexOf(remove);
            _cleanerCommandsEdit.RemoveAt(postion);
         }
         else
         {
            var delete_list = _viewCleanerCommands.GetSelectedItems().ToList();
            // The first selected index is kept so the item that moves into that slot gets
            // selected. For example, deleting indices 2 and 3 of five items leaves three, and
            // CheckSelection(2) selects the new index 2.
            postion = _viewCleanerCommands.FirstSelectedIndex();
            for (int i = 0; i < delete_list.Count; i++)
            {
               _cleanerCommandsEdit.Remove(delete_list[i]);
            }
         }

         this.CheckSelection(postion);
      }

      bool ActionCanDeleteCleanerCommand(object objParam)
      {
         if (objParam is CleanerCommand)
         {
            return true;
         }

         if (_cleanerCommandsEdit == null)
         {
            return false;
         }

         return this._viewCleanerCommands.SelectedCount > 0;
      }

      /// <summary>
      /// On the application page the move is delegated to the panel; on the cleaner page only "up"
      /// and "down" move the selection, and other parameters are ignored.
      /// </summary>
      void ActionMove(object objParam)
      { 
         if (_currentPage == CommandPage.Application)
         { 
            this.PanelItem?.CommandMove.Execute(objParam);
         }
          else
         { 
            var direction = objParam as string;
            switch(direction)
            { 
               case "up":
                  this._viewCleanerCommands.SelectionMoveUp();
                  break;

               case "down":
                  this._viewCleanerCommands.SelectionMoveDown();
                  break;
            }
         }
      }

      bool ActionCanMove(object objParam)
      {
         if (_currentPage == CommandPage.Application)
         {
            // Disabled when there is no panel.
            return this.PanelItem?.CommandMove.CanExecute(objParam) ?? false;
         }
         else
         {
            if (_viewCleanerCommands == null)
               return false;

            var direction = objParam as string;
            switch (direction)
            {
               case "up":
                  return this._viewCleanerCommands.SelectionCanMoveUp();

               case "down":
                  return this._viewCleanerCommands.SelectionCanMoveDown();
            }
         }

         return false;
      }

      void ActionClearFilter(object objParam)
      {
         this.SearchText = string.Empty;
      }

      bool ActionCanClearFilter(object objParam)
      {
         return !string.IsNullOrEmpty(this.SearchText);
      }

      /// <summary>
      /// Restores default gestures on the source, which counts as an edit, then rescans duplicates
      /// and refreshes the shortcuts shown.
      /// </summary>
      void ActionReset(object objParam)
      {
         if (_commandParams?.CommandsSource == null)
         {
            return;
         }

         GestureMacros.SetDefault(_commandParams.CommandsSource);
         _changeCount++;
         this.Command_CheckChanged();
         _commandsEdit.RefreshShortcuts();
      }

      bool ActionCanReset(object objParam)
      {
         if (_currentPage != CommandPage.Application)
         {
            return false;
         }

         if (_commandParams?.CommandsSource == null)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Both saves run regardless of each other's result.
      /// </summary>
      void ActionSave(object objParam)
      {
         this.Command_Save();
         this.CleanerCommand_Save();
      }

      bool ActionCanSave(object obj)
      {
         return this.CanSave();
      }

      /// <summary>
      /// Writes every application command, unfiltered, through the HTML compiler into a string,
      /// then offers it as both Unicode text and HTML. An empty result still places an empty data
      /// object on the clipboard.
      /// </summary>
      void ActionCopyHTML(object objParam)
      {
         IDataObject data;

         string strData;
         using (var tw = new System.IO.StringWriter())
         {
            // html echo
            var bl = new CommandHTMLCompiler(tw);
            bl.Open();
            foreach (var cmd in _applicationCommands)
            {
               bl.WriteCommand(cmd);
            }
            bl.Close();

            strData = tw.ToString();
         }

         data = new DataObject();
         if (!string.IsNullOrEmpty(strData))
         {
            data.SetData(DataFormats.UnicodeText, strData, true);
            Functions.CopyHtmlToDataObject(data, strData);
         }

         ClipboardHelper.SetDataObjectSafe(data, true);
      }

      bool ActionCanCopyHTML(object objParam)
      {
         if (_currentPage != CommandPage.Application)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Shows an open-file dialog through the mediator. Only when the send succeeds and the user
      /// proceeds does it remember the folder, merge the file's gestures into the source, refresh
      /// the shortcuts, rescan duplicates, reload the filtered list and count one change.
      /// </summary>
      void ActionImportCommands(object objParam)
      {
         var mca = new MsgShowOpenFile()
         {
            Title = "Import Data Edit Commands",
            Filter = "Command Files (*.editcmd)|*.editcmd|All Files (*.*)|*.*",
            InitialDirectory = this.AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
         };

         var result = ApplicationInstance.Current.Mediator.SendOne(this, mca);
         if (result && mca.Proceed)
         {
            this.AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", mca.FileName);

            var itemSet = GestureItemSet.FromFile(mca.FileName);

            _commandParams.CommandsSource.UpdateFrom(itemSet, true);
            _commandsEdit.RefreshShortcuts();
            Command_CheckChanged();

            this.RefreshCommandList(false);
            _changeCount++;
         }
      }

      bool ActionCanImportCommands(object objParam)
      {
         if (_currentPage != CommandPage.Application)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Exports the current source, including unsaved edits, to the chosen file.
      /// </summary>
      void ActionExportCommands(object objParam)
      {
         var mca =
            new MsgShowSaveFile()
            {
               Title = "Export Data Edit Commands",
               Filter = "Command Files (*.editcmd)|*.editcmd|All Files (*.*)|*.*",
               InitialDirectory = this.AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
            };

         var result = ApplicationInstance.Current.Mediator.SendOne(this, mca);
         if (result && mca.Proceed)
         {
            this.AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", mca.FileName);

            GestureItemSet.ToFile(_commandParams.CommandsSource, mca.FileName, true);
         }
      }

      bool ActionCanExportCommands(object objParam)
      {
         if (_currentPage != CommandPage.Application)
         { 
            return false;
         }

         return true;
      }

      void ActionShowOption(object objParam)
      {
         // Clearing the selection first stops a later sync from re-opening the edit panel for the
         // old command.
         this.CommandSelected = null;
         this.PanelItem = new Command_HomeModel(this);
      }

      /// <summary>
      /// A command is highlighted when its name is in the duplicate set from the last scan.
      /// </summary>
      bool IGestureContainer.GetHighLight(RoutedCommand command)
      {
         if (_commandParams?.CommandsSource == null)
         {
            return false;
         }

         return _setDuplicates.Contains(command.Name);
      }

      /// <summary>
      /// Returns null, not an empty list, when there is no source.
      /// </summary>
      List<GestureItem> IGestureContainer.GetGestures(RoutedCommand command)
      {
         if (_commandParams?.CommandsSource == null)
         {
            return null;
         }

         return _commandParams.CommandsSource.GetGestures(command);
      }

      /// <summary>
      /// A change is counted and the title refreshed only when the source reports that the gestures
      /// actually changed; the duplicate scan is not run here.
      /// </summary>
      void IGestureContainer.SetGestures(RoutedCommand command, IEnumerable<GestureItem> gestures, bool filterUsable)
      {
         if (_commandParams?.CommandsSource == null)
         {
            return;
         }

         var result = _commandParams.CommandsSource.SetGestures(command, gestures, filterUsable);
         if (result)
         {
            _changeCount++;
            this.Command_UpdateTitle();
         }
      }

      /// <summary>
      /// A gesture is usable when its key and modifiers pass LocalCommandHelper and its key passes
      /// GestureHelper.
      /// </summary>
      bool IGestureContainer.IsUsableGesture(GestureItem gesture)
      {
         return  LocalCommandHelper.IsValid(gesture.Key, gesture.Modifiers) &&
            GestureHelper.IsUsable(gesture.Key);
      }

      /// <summary>
      /// Answers from the last duplicate scan, so gestures set since then are not seen until the
      /// next scan.
      /// </summary>
      bool IGestureContainer.IsApplicationGesture(GestureItem gesture)
      {
         return _setApplicationGestures.Contains(gesture);
      }

      #endregion Command methods

      #region Event handlers

      /// <summary>
      /// Detects panel edits by polling the panel's change count. For example, if the panel reports
      /// 3 while 2 was last seen, 3 is stored, one change is counted and duplicates are rescanned.
      /// A switch to a non-edit panel reads 0, which also differs from a non-zero last value and
      /// counts as a change.
      /// </summary>
      void _timerUpdate_Tick(object sender, EventArgs e)
      {
         int last_change_count = this.GetLastChangeCount();
         if (_lastChangeCount != last_change_count)
         {
            _lastChangeCount = last_change_count;

            // Touch the changed state
            _changeCount++;

            Command_CheckChanged();
         }
      }

      /// <summary>
      /// Cleaner edits only refresh the title; they do not affect the gesture counter.
      /// </summary>
      void _cleanerCommandsEdit_CollectionChanged(IObservableCollectionIndexed<CleanerCommand> sender, CollectionChangeEventIndexedEventArgs<CleanerCommand> args)
      {
         this.Command_UpdateTitle();
      }

      #endregion Event handlers

      #region Private methods

      /// <summary>
      /// Matches the right-hand panel to the current page and selection. An existing panel of the
      /// right type is reused and retargeted, otherwise a new one is created. A home panel is used
      /// when nothing is selected, and an existing home panel is not recreated.
      /// </summary>
      private void SyncCurrentPanel()
      {
         bool use_home = false;
         switch (_currentPage)
         {
            case CommandPage.Application:
               if (_commandCurrent == null)
               {
                  use_home = true;
               }
               else
               {
                  var panel_edit_current = this.PanelItem as Command_EditModel;
                  if (panel_edit_current == null)
                  {
                     panel_edit_current = new Command_EditModel(this);
                     this.PanelItem = panel_edit_current;
                  }

                  panel_edit_current.Command = _commandCurrent;
               }
               break;

            case CommandPage.Cleaner:
               if (_cleanerCommandCurrent == null)
               {
                  use_home = true;
               }
               else
               {
                  var panel_cleaner_current = this.PanelItem as CleanerCommand_EditModel;
                  if (panel_cleaner_current == null)
                  {
                     panel_cleaner_current = new CleanerCommand_EditModel(this);
                     this.PanelItem = panel_cleaner_current;
                  }

                  panel_cleaner_current.Command = _cleanerCommandCurrent.Model;
               }
               break;
         }

         if (use_home &&
            !(this.PanelItem is Command_HomeModel))
         {
            this.PanelItem = new Command_HomeModel(this);
         }
      }

      /// <summary>
      /// The first selected index is captured before the reload, so CheckSelection can select an
      /// item near the same position afterwards.
      /// </summary>
      private void RefreshCommandList(bool resetCurrent)
      {
         int position = _commandsEdit.FirstSelectedIndex();
         if (resetCurrent)
         {
            this.CommandSelected = null;
         }

         this._commandsEdit.Load(this.FilteredList());
         this.CheckSelection(position);
      }

      /// <summary>
      /// Lazily yields each command that matches the wildcard, at most once because of the matched
      /// flag. It tries a RoutedRPSCommand's ID or help text, then the command name, then the
      /// display strings of its key gestures in the current culture.
      /// </summary>
      private IEnumerable<RoutedCommand> FilteredList()
      {
         int index = 0;

         string wildCard = _searchText.MakeOpenWildcard();
         while (index < _applicationCommands.Count)
         {
            var command = _applicationCommands[index];
            var dev = command as RoutedRPSCommand;
            bool matched = false;

            if (dev != null)
            {
               if (!matched && dev.ID.IsWildcardMatch(wildCard) ||
                  dev.HelpText.IsWildcardMatch(wildCard))
               {
                  matched = true;
                  yield return _applicationCommands[index];
               }
            }

            if (!matched && 
                command.Name.IsWildcardMatch(wildCard))
            { 
               matched = true;
               yield return _applicationCommands[index];
            }

            if (!matched && command.InputGestures
               .OfType<KeyGesture>()
               .Select(g => g.GetDisplayStringForCulture(CultureInfo.CurrentCulture))
               .Any(g => g.IsWildcardMatch(wildCard)))
            {
               matched = true;
               yield return _applicationCommands[index];
            }

            index++;
         }
      }

      /// <summary>
      /// Does nothing until both edit collections exist. It rescans duplicates, refreshes the
      /// highlighting and sets the warning, whose count is the number of command names involved
      /// rather than gestures; for example, two commands sharing one key give 2.
      /// </summary>
      private void Command_CheckChanged()
      {
         if (_commandsEdit == null || _viewCleanerCommands == null)
         { 
            return;
         }

         this.CheckForDuplicates();
         this._commandsEdit.RefreshHighLight();

         if (this.HaveDuplicates)
         {
            this.CommandMessage = string.Format("{0} duplicate key mappings detected - please give each command a unique key.", _setDuplicates.Count);
         }
         else
         {
            this.CommandMessage = string.Empty;
         }

         this.Command_UpdateTitle();
      }

      /// <summary>
      /// The title's changed marker follows HasChanged, so it covers both gesture and cleaner
      /// edits.
      /// </summary>
      private void Command_UpdateTitle()
      {
         if (_commandsEdit == null || _viewCleanerCommands == null)
         {
            return;
         }

         this.InstanceTitle = TitleHelper.MakeWindowTitle("Edit Commands", this.HasChanged());
      }

      /// <summary>
      /// On a successful save the counter is zeroed and the title refreshed; a failed save leaves
      /// the pending count in place.
      /// </summary>
      private bool Command_Save()
      {
         bool result = false;
         if (_commandParams.Save())
         {
            this.ResetChangeCount();
            this.Command_UpdateTitle();
            result = true;
         }

         return result;
      }

      /// <summary>
      /// On success every mediator recipient is told to refresh its commands, and the working
      /// collection is marked unchanged.
      /// </summary>
      private bool CleanerCommand_Save()
      {
         bool result = false;
         if (_commandParams.Save(_cleanerCommandsEdit))
         {
            ApplicationInstance.Current.Mediator.SendAll(this, () => new MsgRefreshCommands());
            _cleanerCommandsEdit.ResetChanged();
            result = true;
         }

         return result;
      }

      /// <summary>
      /// Acts only when the current page's list has no selection, and then selects the item at the
      /// clamped position. With four items, position 7 selects index 3 and -1 selects index 0. An
      /// empty list shows the home panel instead.
      /// </summary>
      private void CheckSelection(int intPosition)
      {
         if (_commandsEdit == null || _viewCleanerCommands == null)
         {
            return;
         }

         bool use_home = false;
         switch (_currentPage)
         {
            case CommandPage.Application:
               if (_commandsEdit.SelectedCount == 0)
               {
                  if (_commandsEdit.Count > 0)
                  {
                     intPosition = Math.Max(intPosition, 0);
                     intPosition = Math.Min(intPosition, _commandsEdit.Count - 1);

                     _commandsEdit[intPosition].IsSelected = true;
                  }
                  else
                  {
                     use_home = true;
                  }
               }
               break;

            case CommandPage.Cleaner:
               if (_viewCleanerCommands.SelectedCount == 0)
               {
                  if (_viewCleanerCommands.Count > 0)
                  {
                     intPosition = Math.Max(intPosition, 0);
                     intPosition = Math.Min(intPosition, _viewCleanerCommands.Count - 1);

                     _viewCleanerCommands[intPosition].IsSelected = true;
                  }
                  else
                  {
                     use_home = true;
                  }
               }
               break;
         }

         if (use_home &&
            !(this.PanelItem is Command_HomeModel))
         {
            this.PanelItem = new Command_HomeModel(this);
         }
      }

      /// <summary>
      /// Saving needs a command source, no duplicate gestures and at least one pending change.
      /// </summary>
      private bool CanSave()
      {
         if (_commandParams?.CommandsSource == null)
         {
            return false;
         }

         if (_setDuplicates.Count > 0)
         {
            return false;
         }

         return this.HasChanged();
      }

      /// <summary>
      /// Reads 0 whenever the current panel is not a command edit model.
      /// </summary>
      private int GetLastChangeCount()
      {
         return this.PanelItemEdit?.ChangeCount ?? 0;
      }

      /// <summary>
      /// Rebuilds both gesture sets from scratch. A map from each gesture to the names using it
      /// flags every name once a second name appears. For example, if A and B both use one key,
      /// both are added, and a later C on the same key adds C as well. The same gesture listed
      /// twice for one command adds only one name, so it is not a duplicate.
      /// </summary>
      private void CheckForDuplicates()
      {
         if (_commandParams?.CommandsSource == null)
         { 
            return;
         }

         var dupMap = new Dictionary<GestureItem, HashSet<string>>();
         // The old state is captured so HaveDuplicates is raised only when it flips.
         var initialDuplicateCount = HaveDuplicates;
         HashSet<string> existing;

         _setDuplicates.Clear();
         _setApplicationGestures.Clear();
         foreach (var command in _applicationCommands)
         {
            var keys = _commandParams.CommandsSource.GetGestures(command);
            if (keys != null)
            {
               foreach (var gesture in keys)
               {
                  if (!dupMap.TryGetValue(gesture, out existing))
                  {
                     existing = new HashSet<string>();
                     dupMap.Add(gesture, existing);
                  }

                  existing.Add(command.Name);
                  if (existing.Count > 1)
                  {
                     _setDuplicates.UnionWith(existing);
                  }

                  _setApplicationGestures.Add(gesture);
               }
            }
         }

         if (initialDuplicateCount != this.HaveDuplicates)
         {
            this.RaisePropertyChanged("HaveDuplicates");
         }
      }

      #endregion Private methods

      /// <summary>
      /// Exposes the base class's AppFacilities through the gesture-container interface.
      /// </summary>
      IAppFacilitiesService IGestureContainer.AppFacilities => this.AppFacilities;

      /// <summary>
      /// The values match the integers PageIndex clamps to and casts from.
      /// </summary>
      private enum CommandPage
      { 
         Application = 0,
         Cleaner = 1,
      }
   }
}
