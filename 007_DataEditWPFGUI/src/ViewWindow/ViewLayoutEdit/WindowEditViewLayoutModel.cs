/*
 * Edits a view layout, which is an ordered list of column rules, inside a WPF window and turns the
 * edits back into a layout record. Setting Parameters loads the layout's columns into a selectable
 * collection. Selection changes flow through ColumnsSelected into a side panel that shows either a
 * home view or an editor for the chosen columns. Commands add, insert, delete, move and copy rows,
 * and each output path (save, save as, clipboard, apply) builds a fresh ViewLayoutRecord from the
 * current rows. Column type detection runs in the background. While its tracker is held in
 * TaskDetectTypes, saving and applying are disabled, and its result is handed back to the UI
 * thread before it touches the rows.
 */
using DataEdit.Engine.Actions.AsyncResult;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Model;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.View;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit.Params;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.ViewLayoutEdit
{
    /// <summary>
    /// Window view model whose dialogs, confirmations and scroll requests go out as messages
    /// through the application mediator. It does not call views directly.
    /// </summary>
    public class WindowEditViewLayoutModel : BaseWindowViewModel
    {
        /// <summary>
        /// Source of the layout being edited and the target of Apply. Null until Parameters is set,
        /// and cleared on dispose.
        /// </summary>
        private EditViewLayoutParams _layoutParams;
        // ReSharper disable PrivateFieldCanBeConvertedToLocalVariable
        private readonly List<ListEntry<Nullable<ColumnMatch>>> _columnMatches;
        /// <summary>
        /// Display lists for the enum choices a column row offers. They are built once in the
        /// constructor and exposed read-only below.
        /// </summary>
        private readonly List<ListEntry<Nullable<ColumnComparision>>> _columnComparisions;
        private readonly List<ListEntry<Nullable<ColumnPosition>>> _columnPositions;
        private readonly List<ListEntry<Nullable<TextType>>> _columnTypes;
        /// <summary>
        /// Current side panel, swapped between home and column-edit models by ColumnsSelected and
        /// CheckSelection.
        /// </summary>
        private ViewLayout_BaseModel _objPanelModel;
        /// <summary>
        /// Editable rows, each wrapped in a selectable ItemSelect. Set to null only in
        /// DisposeObject, which is why most uses go through the null-conditional operator.
        /// </summary>
        private LayoutEditItemCollection? _columnsEdit;
        /// <summary>
        /// Snapshot array of the selected rows. It is rebuilt on every selection change.
        /// </summary>
        private LayoutEditItem[]? _columnsCurrent;

        /// <summary>
        /// Command objects are created lazily on first access to their property and cached here, so
        /// bindings always get the same instance.
        /// </summary>
        private RelayCommand? _relayCmdAdd;
        private RelayCommand? _relayCmdInsert;
        private RelayCommand? _relayCmdDelete;
        private RelayCommand? _relayCmdMove;
        private RelayCommand? _relayCmdCopy;
        private RelayCommand? _relayCmdReset;
        private RelayCommand? _relayCmdDetectTypes;
        private RelayCommand? _relayCmdApply;
        private RelayCommand? _relayCmdSave;
        private RelayCommand? _relayCmdSaveAs;
        private RelayCommand? _relayCmdSaveClipboard;
        private RelayCommand? _relayCmdShowOption;

        /// <summary>
        /// Non-null only while a type detection run is pending. Save, save-as, clipboard, apply and
        /// a second detection all check it.
        /// </summary>
        private ITracker? _taskDetectTypes;

        public WindowEditViewLayoutModel()
        {
            _strInstanceTitle = "Edit Layout Template";
            _columnMatches = Enum<ColumnMatch?>.GetDisplayList().ToList();
            _columnComparisions = Enum<ColumnComparision?>.GetDisplayList().ToList();
            _columnPositions = Enum<ColumnPosition?>.GetDisplayList().ToList();
            _columnTypes = Enum<TextType?>.GetDisplayList().ToList();
            // The factory wraps each LayoutEditItem in an ItemSelect so every row carries its own
            // IsSelected flag. The handler subscribed here is detached in DisposeObject.
            _columnsEdit = new LayoutEditItemCollection(this, t => new ItemSelect<LayoutEditItem>(t));
            _columnsEdit.SelectionChanged += _columnsEdit_SelectionChanged;
        }

        private string _strInstanceTitle;

        protected override void DisposeObject()
        {
            // Clearing the tracker first cancels any detection still running, so its completion
            // cannot act on a disposed window. Clearing Parameters then empties the rows while the
            // collection still exists.
            TaskDetectTypes = null;
            Parameters = null;

            if (_columnsEdit != null)
            {
                _columnsEdit.SelectionChanged -= _columnsEdit_SelectionChanged;
                _columnsEdit = null;
            }

            base.DisposeObject();
        }


        public string InstanceTitle
        {
            get => _strInstanceTitle;
            set => SetAndNotify(ref _strInstanceTitle, value);
        }



        /// <summary>
        /// Assigning a different layout clears the old rows, loads the new layout's columns and
        /// resets change tracking so the freshly loaded state counts as unchanged. It then selects
        /// the first row if nothing is selected and refreshes the title.
        /// </summary>
        public EditViewLayoutParams Parameters
        {
            get => _layoutParams;
            set
            {
                if (!Equals(_layoutParams, value))
                {
                    if (_layoutParams != null)
                    {
                        // Only cleared when a previous layout exists. The first assignment loads
                        // into the empty collection created by the constructor.
                        _columnsEdit?.Clear();
                    }

                    _layoutParams = value;

                    if (_layoutParams != null)
                    {
                        _columnsEdit?.Load(_layoutParams.Layout.Columns.Select(col => new LayoutEditItem(col)));
                        _columnsEdit?.ResetChanged();
                    }

                    CheckSelection(0);
                    Layout_UpdateTitle();

                    // The collection instance itself does not change, so the property notification
                    // is raised explicitly to make bindings re-read its contents.
                    RaisePropertyChanged(nameof(ViewColumns));
                }
            }
        }

        public ViewLayout_BaseModel PanelItem
        {
            get => _objPanelModel;
            set => SetAndNotify(ref _objPanelModel, value);
        }

        public LayoutEditItemCollection? ViewColumns
        {
            get => _columnsEdit;
        }
        /// <summary>
        /// Equals on arrays compares references, so each new snapshot from the selection handler
        /// counts as a change even when it holds the same rows.
        /// </summary>
        public LayoutEditItem[]? ColumnsSelected
        {
            get => _columnsCurrent;
            set
            {
                if (!Equals(_columnsCurrent, value))
                {
                    _columnsCurrent = value;
                    RaisePropertyChanged(nameof(ColumnsSelected));

                    if (_columnsCurrent == null)
                    {
                        // An existing home panel is kept instead of being replaced, so clearing
                        // the selection twice does not rebuild it.
                        if (PanelItem is not ViewLayout_HomeModel)
                        {
                            PanelItem = new ViewLayout_HomeModel();
                        }
                    }
                    else
                    {
                        // When the edit panel is already shown, the pattern variable binds to it
                        // and only its Columns are replaced. Otherwise a new edit panel is created
                        // first.
                        if (PanelItem is not ViewLayout_EditModel panelModel)
                        {
                            panelModel = new ViewLayout_EditModel();
                            PanelItem = panelModel;
                        }
                        panelModel.Columns = _columnsCurrent;
                    }
                }
            }
        }

        public IEnumerable<ListEntry<Nullable<ColumnMatch>>> ColumnMatches => _columnMatches;
        public IEnumerable<ListEntry<Nullable<ColumnComparision>>> ColumnComparisions => _columnComparisions;
        public IEnumerable<ListEntry<Nullable<ColumnPosition>>> ColumnPositions => _columnPositions;
        public IEnumerable<ListEntry<Nullable<TextType>>> ColumnTypes => _columnTypes;

        public ITracker? TaskDetectTypes
        {
            get => _taskDetectTypes;
            // Replacing the tracker cancels the previous one before storing the new value.
            // Assigning null therefore cancels a run that is still pending.
            private set
            {
                if (!Equals(_taskDetectTypes, value))
                {
                    if (_taskDetectTypes != null)
                    {
                        _taskDetectTypes.Cancel();
                        _taskDetectTypes = null;
                    }

                    _taskDetectTypes = value;

                    RaisePropertyChanged(nameof(TaskDetectTypes));
                }
            }
        }

        /// <summary>
        /// Only "save" performs work, and it returns whether the save succeeded. Any other
        /// operation name returns false without doing anything.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "save")
            {
                return Layout_Save();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// "save" is allowed only when there are unsaved edits and no detection is running. Any
        /// other operation name is always allowed.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "save")
            {
                return _columnsEdit?.HasChanged() == true && TaskDetectTypes == null;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns whether the window may close. It asks only when there are unsaved edits. "Yes"
        /// closes only if the save succeeds, so a failed or abandoned save keeps the window open.
        /// "No" closes without saving, and "Cancel" keeps it open.
        /// </summary>
        public bool ConfirmClose()
        {
            bool blnProceed = true;

            if (_columnsEdit?.HasChanged() == true)
            {
                MsgActionConfirmSingle msg = new MsgActionConfirmSingle()
                {
                    Name = "Confirm Close",
                    Message = $"The current View Layout has changed. Would you like to save it?",
                    ShowCancel = true,
                };
                // The reply is read back from msg after SendOne returns, so the handler must fill
                // Proceed and Cancelled before returning.
                ApplicationInstance.Current.Mediator.SendOne(this, msg);

                if (msg.Proceed)
                {
                    blnProceed = Layout_Save();
                }
                else
                {
                    blnProceed = !msg.Cancelled;
                }
            }

            return blnProceed;
        }

        public ICommand CommandAdd
        {
            get => _relayCmdAdd ?? (_relayCmdAdd = new RelayCommand(ActionAdd));
        }
        public ICommand CommandInsert
        {
            get => _relayCmdInsert ?? (_relayCmdInsert = new RelayCommand(ActionInsert));
        }
        public ICommand CommandDelete
        {
            get => _relayCmdDelete ?? (_relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete));
        }
        public ICommand CommandMove
        {
            get => _relayCmdMove ?? (_relayCmdMove = new RelayCommand(ActionMove, ActionCanMove));
        }
        public ICommand CommandCopy
        {
            get => _relayCmdCopy ?? (_relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy));
        }
        public ICommand CommandReset
        {
            get => _relayCmdReset ?? (_relayCmdReset = new RelayCommand(ActionReset, ActionCanReset));
        }
        public ICommand CommandDetectTypes
        {
            get => _relayCmdDetectTypes ?? (_relayCmdDetectTypes = new RelayCommand(ActionDetectTypes, ActionCanDetectTypes));
        }
        public ICommand CommandApply
        {
            get => _relayCmdApply ?? (_relayCmdApply = new RelayCommand(ActionApply, ActionCanApply));
        }

        public ICommand CommandSave
        {
            get => _relayCmdSave ?? (_relayCmdSave = new RelayCommand(ActionSave, ActionCanSave));
        }
        public ICommand CommandSaveAs
        {
            get => _relayCmdSaveAs ?? (_relayCmdSaveAs = new RelayCommand(ActionSaveAs, ActionCanSaveAs));
        }
        public ICommand CommandSaveClipboard
        {
            get => _relayCmdSaveClipboard ?? (_relayCmdSaveClipboard = new RelayCommand(ActionSaveClipboard, ActionCanSaveClipboard));
        }
        public ICommand CommandShowOption
        {
            get => _relayCmdShowOption ?? (_relayCmdShowOption = new RelayCommand(ActionShowOption));
        }


        /// <summary>
        /// Appends a row named from "New Column", makes it the selection and asks the view to
        /// scroll to it.
        /// </summary>
        private void ActionAdd(object? objParam)
        {
            ItemSelect<LayoutEditItem> mdlNew = _columnsEdit?.AddNextName("New Column")!;
            _columnsEdit?.SetSelectedItem(mdlNew.Model);

            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.FirstSelectedIndex() ?? 0));
        }

        /// <summary>
        /// Inserts the new row at the first selected index, pushing the selected row and everything
        /// after it down by one. It falls back to index 0 only when the collection is null.
        /// </summary>
        private void ActionInsert(object? objParam)
        {
            ItemSelect<LayoutEditItem>? mdlNew;
            int intSelected = _columnsEdit?.FirstSelectedIndex() ?? 0;
            mdlNew = _columnsEdit?.InsertNextName(intSelected, "New Column");
            _columnsEdit?.SetSelectedItem(mdlNew?.Model);

            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.FirstSelectedIndex() ?? 0));
        }

        /// <summary>
        /// Removes every selected row between HoldEvents and ReleaseEvents. The index is looked up
        /// again before each removal because earlier removals shift positions.
        /// </summary>
        private void ActionDelete(object? objParam)
        {
            List<LayoutEditItem> lstDrivers = _columnsEdit?.GetSelectedItems().ToList() ?? new List<LayoutEditItem>();


            if ((lstDrivers.Count > 0) && (_columnsEdit != null))
            {
                int iRemove = 0;

                _columnsEdit.HoldEvents();

                // Removal runs from the end of the selected list, so the last iRemove is the
                // position where lstDrivers[0] stood. For example, with rows A to E and B and D
                // selected in that order, D is removed, then B at index 1. CheckSelection(1) then
                // selects C, which moved into that slot, if no selection remains.
                for (int i = lstDrivers.Count - 1; i >= 0; i--)
                {
                    iRemove = _columnsEdit.IndexOf(lstDrivers[i]);
                    _columnsEdit.RemoveAt(iRemove);
                }

                _columnsEdit.ReleaseEvents();

                CheckSelection(iRemove);

                ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.FirstSelectedIndex() ?? 0));
            }
        }
        private bool ActionCanDelete(object? objParam)
        {
            return _columnsEdit?.SelectedCount > 0;
        }

        /// <summary>
        /// The command parameter names the direction. An unknown or null value moves nothing, but
        /// HoldEvents and ReleaseEvents still run as a pair.
        /// </summary>
        private void ActionMove(object? objParam)
        {
            string? strDirection = objParam as string;

            _columnsEdit?.HoldEvents();

            switch (strDirection)
            {
                case "top":
                    _columnsEdit?.SelectionMoveTop();
                    // Moves toward the top scroll to the first selected index, and moves toward
                    // the bottom scroll to the last, so the moved block's leading edge stays
                    // visible.
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.FirstSelectedIndex() ?? 0));
                    break;
                case "up":
                    _columnsEdit?.SelectionMoveUp();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.FirstSelectedIndex() ?? 0));
                    break;
                case "down":
                    _columnsEdit?.SelectionMoveDown();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.LastSelectedIndex() ?? 0));
                    break;
                case "bottom":
                    _columnsEdit?.SelectionMoveBottom();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.LastSelectedIndex() ?? 0));
                    break;
                default:
                    break;
            }

            _columnsEdit?.ReleaseEvents();
        }
        private bool ActionCanMove(object? objParam)
        {
            if (_columnsEdit == null)
            {
                return false;
            }

            string? strDirection = objParam as string;

            // Top is enabled under the same test as up, and bottom under the same test as down.
            // Any other parameter disables the command.
            return strDirection switch
            {
                "top" => _columnsEdit.SelectionCanMoveUp(),
                "up" => _columnsEdit.SelectionCanMoveUp(),
                "down" => _columnsEdit.SelectionCanMoveDown(),
                "bottom" => _columnsEdit.SelectionCanMoveDown(),
                _ => false,
            };
        }

        /// <summary>
        /// Inserts a copy of each selected row directly below its original. Selection moves from
        /// the originals to the copies.
        /// </summary>
        private void ActionCopy(object? objParam)
        {
            List<ItemSelect<LayoutEditItem>> ModelList = _columnsEdit?.GetSelected().ToList() ?? new List<ItemSelect<LayoutEditItem>>();
            _columnsEdit?.HoldEvents();

            foreach (ItemSelect<LayoutEditItem> Model in ModelList)
            {
                // The index is looked up per row after earlier inserts. For example, with A, B and
                // C and A and C selected, copying A gives A, A', B, C. C is then found at index 3,
                // which gives A, A', B, C, C', with A' and C' selected.
                var intIndex = _columnsEdit?.IndexOf(Model) ?? 0;
                var NewModel = _columnsEdit?.InsertNextName(intIndex + 1, Model.Model);

                Model.IsSelected = false;
                NewModel!.IsSelected = true;
            }

            _columnsEdit?.ReleaseEvents();

            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(nameof(Column), _columnsEdit?.LastSelectedIndex() ?? 0));
        }
        private bool ActionCanCopy(object? objParam)
        {
            return _columnsEdit?.SelectedCount > 0;
        }

        /// <summary>
        /// Discards all edits by reloading the rows from the layout held in the parameters, and
        /// marks that state as unchanged.
        /// </summary>
        private void ActionReset(object? objParam)
        {
            if (_layoutParams == null)
            {
                return;
            }

            _columnsEdit?.Load(_layoutParams.Layout.Columns.Select(col => new LayoutEditItem(col)));
            _columnsEdit?.ResetChanged();
        }
        private bool ActionCanReset(object? objParam)
        {
            if (_layoutParams == null)
            {
                return false;
            }

            return true;
        }

        private void ActionDetectTypes(object? objParam)
        {
            if (_layoutParams == null)
            {
                return;
            }

            StartColumnsDetectTypes();
        }
        /// <summary>
        /// Disabled without a layout source, while a run is pending, or when the collection reports
        /// zero rows.
        /// </summary>
        private bool ActionCanDetectTypes(object? objParam)
        {
            if (_layoutParams == null)
            {
                return false;
            }

            if (TaskDetectTypes != null)
            {
                return false;
            }
            if (_columnsEdit?.Count == 0)
            {
                return false;
            }

            return true;
        }
        private void ActionApply(object? objParam)
        {
            // The scope comes from the command parameter through GetParameter, with Document
            // passed as its default argument. The success flag from Layout_Apply is not used here.
            LayoutApplicationScope applicationScope = objParam.GetParameter(LayoutApplicationScope.Document);
            Layout_Apply(applicationScope);
        }
        private bool ActionCanApply(object? objParam)
        {
            if (TaskDetectTypes != null)
            {
                return false;
            }

            return true;
        }

        private void ActionSave(object? objParam)
        {
            Layout_Save();
        }
        private bool ActionCanSave(object? obj)
        {
            if (TaskDetectTypes != null)
            {
                return false;
            }

            return _columnsEdit?.HasChanged() == true;
        }
        private void ActionSaveAs(object? objParam)
        {
            Layout_SaveAs();
        }
        private bool ActionCanSaveAs(object? obj)
        {
            if (TaskDetectTypes != null)
            {
                return false;
            }

            return true;
        }
        private void ActionSaveClipboard(object? objParam)
        {
            Layout_SaveClipboard();
        }
        private bool ActionCanSaveClipboard(object? obj)
        {
            if (TaskDetectTypes != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the home panel even when rows remain selected, replacing any edit panel.
        /// </summary>
        private void ActionShowOption(object? objParam)
        {
            ColumnsSelected = null;
            PanelItem = new ViewLayout_HomeModel();
        }

        /// <summary>
        /// Every selection change publishes a new snapshot array, which drives the side panel
        /// through the ColumnsSelected setter.
        /// </summary>
        void _columnsEdit_SelectionChanged(BoundItemCollection<LayoutEditItem, ItemSelect<LayoutEditItem>> sender, BoundSelectChangeEventArgs<LayoutEditItem> args)
        {
            ColumnsSelected = _columnsEdit?.GetSelectedItems().ToArray();
        }


        private void StartColumnsDetectTypes()
        {
            // Setting the tracker to null cancels any earlier run, so only the newest run can
            // deliver results.
            TaskDetectTypes = null;

            ColumnsDetectTypesParams munParams = new ColumnsDetectTypesParams()
            {
                Source = _layoutParams.DocumentEdit.DocumentTable,
                Region = _layoutParams.DocumentEdit.DocumentRegion
            };
            // Detection reads the document's table and region, not the layout. If the page is
            // null, no task starts and the tracker stays null.
            TaskDetectTypes = Parameters?.DocumentPage?.Processor.Start<ColumnsDetectTypesAction, ColumnsDetectTypesParams, ColumnsDetectTypesResult>(
                munParams, AsyncColumnsDetectTypesComplete);
        }
        /// <summary>
        /// The completion callback may arrive on a worker thread. Dispatcher.BeginInvoke queues the
        /// handling onto the WPF UI thread, which owns the bound rows.
        /// </summary>
        private void AsyncColumnsDetectTypesComplete(ITracker<ColumnsDetectTypesResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<ColumnsDetectTypesResult>>(SyncColumnsDetectTypesComplete), tracker);
        }

        private void SyncColumnsDetectTypesComplete(ITracker<ColumnsDetectTypesResult> tracker)
        {
            // A tracker that is no longer the current one belongs to a cancelled or superseded
            // run, so its result is dropped.
            if (!ReferenceEquals(_taskDetectTypes, tracker))
                return;

            // The tracker is cleared before the rows are updated, which re-enables the commands
            // gated on a pending run.
            TaskDetectTypes = null;

            ColumnsDetectTypesResult mun = tracker.Result;

            // Each layout row is resolved against the detected source columns. Every resolved
            // column that has a detected type overwrites the row's ColumnType, so when several
            // columns match, the last one with a type wins. Rows with no detected match keep their
            // current type.
            foreach (ItemSelect<LayoutEditItem> itmLayoutColumn in _columnsEdit!)
            {
                foreach (var column in DataEdit.Engine.Document.DocumentViewRecord.Helper.ViewLayoutRecordExtensions.ResolveColumns(itmLayoutColumn.Model, mun.Source.Columns))
                {
                    if (mun.ColumnTypes.TryGetValue(column.ID, out TextType type))
                    {
                        itmLayoutColumn.Model.ColumnType = type;
                    }
                }
            }
        }

        /// <summary>
        /// Called with an edited row. Refreshing the title keeps the modified marker in step with
        /// HasChanged.
        /// </summary>
        internal void _ItemChanged(LayoutEditItem sender)
        {
            Layout_UpdateTitle();
        }
        // ReSharper restore PrivateFieldCanBeConvertedToLocalVariable

        private void Layout_UpdateTitle()
        {
            // A missing or empty layout name falls back to "New Layout".
            string? strTitle = _layoutParams?.Layout?.Name;
            if (string.IsNullOrEmpty(strTitle))
            {
                strTitle = "New Layout";
            }
            bool blnModified = _columnsEdit?.HasChanged() == true;

            this.InstanceTitle = TitleHelper.MakeFileTitle("Edit Layout Template", strTitle, blnModified);
        }

        /// <summary>
        /// Writes to the layout's existing file when SourceCanAutoSave reports it can. Otherwise it
        /// prompts for a file through Layout_SaveAs. Returns whether a file was written.
        /// </summary>
        private bool Layout_Save()
        {
            bool blnSaved;

            if (_layoutParams.Layout.SourceCanAutoSave())
            {
                blnSaved = Layout_Save(_layoutParams.Layout.FileName!);
            }
            else
            {
                blnSaved = Layout_SaveAs();
            }

            return blnSaved;
        }
        /// <summary>
        /// Returns false when the dialog message is not handled or the user does not proceed. The
        /// chosen folder is remembered before writing, so it is kept even if the write then fails.
        /// </summary>
        private bool Layout_SaveAs()
        {
            bool blnSaved = false;

            MsgShowSaveFile msgUI = new MsgShowSaveFile()
            {
                Title = "Save View Layout File",
                Filter = "View Layout (*.viewlay)|*.viewlay|All files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal),
            };
            if (ApplicationInstance.Current.Mediator.SendOne(this, msgUI))
            {
                if (msgUI.Proceed)
                {
                    AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", msgUI.FileName!);

                    blnSaved = Layout_Save(msgUI.FileName!);
                }
            }

            return blnSaved;
        }
        /// <summary>
        /// On success, the saved record replaces the layout in the parameters and the rows are
        /// reloaded from it. Change tracking, the title and the selection then all reflect the
        /// saved state. On any exception the error is logged and shown, and the edits and layout
        /// stay as they were.
        /// </summary>
        private bool Layout_Save(string fileName)
        {
            bool blnSaved = false;

            try
            {
                ViewLayoutRecord layoutRecord = Layout_Create(_columnsEdit!);

                // Writing happens before anything is replaced, so a failed write leaves the held
                // layout untouched.
                layoutRecord.ToFile(fileName);

                _layoutParams.Layout = layoutRecord;
                _columnsEdit?.Load(_layoutParams.Layout.Columns.Select(col => new LayoutEditItem(col)));
                _columnsEdit?.ResetChanged();

                Layout_UpdateTitle();
                CheckSelection(0);

                blnSaved = true;
            }
            catch (Exception ex)
            {
                MsgShowMessage msgUi = new MsgShowMessage()
                {
                    IconType = MessageIconType.Error,
                    Name = "Open Error",
                    Message = $"The following error occurred saving the View Layout: '{ex.Message}'."
                };
                AppLog.Output.WriteError("Save View Layout Error", ex);
                ApplicationInstance.Current.Mediator.SendOne(this, msgUi);
            }

            return blnSaved;
        }
        /// <summary>
        /// Copies the built record to the clipboard and returns ToClipboard's result. Unlike a file
        /// save, it leaves change tracking and the held layout unchanged.
        /// </summary>
        private bool Layout_SaveClipboard()
        {
            bool blnSaved = false;

            try
            {
                ViewLayoutRecord layoutRecord = Layout_Create(_columnsEdit!);

                blnSaved = layoutRecord.ToClipboard();
            }
            catch (Exception ex)
            {
                MsgShowMessage msgUi = new MsgShowMessage()
                {
                    IconType = MessageIconType.Error,
                    Name = "Open Error",
                    Message = $"The following error occurred copying the View Layout: '{ex.Message}'."
                };
                AppLog.Output.WriteError("Copy View Layout Error", ex);
                ApplicationInstance.Current.Mediator.SendOne(this, msgUi);
            }

            return blnSaved;
        }

        /// <summary>
        /// Builds a new record with one new ColumnViewRecord per row, in row order. Only the eight
        /// listed column properties are copied. The record itself gets no other values here.
        /// </summary>
        private ViewLayoutRecord Layout_Create(LayoutEditItemCollection newCollection)
        {
            ViewLayoutRecord viewLayout = new ViewLayoutRecord();

            for (int i = 0; i < newCollection!.Count; i++)
            {
                IColumnViewRecord column = newCollection[i].Model!;
                ColumnViewRecord newColumn = new ColumnViewRecord()
                {
                    SelectMatch = column.SelectMatch,
                    SelectComparision = column.SelectComparision,
                    SelectExpression = column.SelectExpression,
                    PlacementPosition = column.PlacementPosition,
                    PlacementOffset = column.PlacementOffset,
                    ColumnType = column.ColumnType,
                    ViewWidth = column.ViewWidth,
                    ViewVisible = column.ViewVisible
                };

                viewLayout.Columns.Add(newColumn);
            }

            return viewLayout;
        }
        /// <summary>
        /// Hands a freshly built record and the chosen scope to the parameters' Apply and returns
        /// Apply's result.
        /// </summary>
        private bool Layout_Apply(LayoutApplicationScope applicationScope)
        {
            bool blnApplied = false;

            ViewLayoutRecord viewLayout = Layout_Create(_columnsEdit!);
            if (_layoutParams.Apply(viewLayout, applicationScope))
            {
                blnApplied = true;
            }

            return blnApplied;
        }

        /// <summary>
        /// Acts only when nothing is selected. It then selects the row at intPosition, clamped to
        /// the last index, or shows the home panel when there are no rows.
        /// </summary>
        private void CheckSelection(int intPosition)
        {
            if (_columnsEdit == null)
            {
                return;
            }

            if (_columnsEdit.SelectedCount == 0)
            {
                if (_columnsEdit.Count > 0)
                {
                    // Clamping keeps a position past the end valid. For example, with 3 rows and
                    // intPosition 5, Math.Min(5, 2) selects index 2.
                    intPosition = Math.Min(intPosition, _columnsEdit.Count - 1);
                    _columnsEdit[intPosition].IsSelected = true;
                }
                else
                {
                    PanelItem = new ViewLayout_HomeModel();
                }
            }
        }
    }
}
