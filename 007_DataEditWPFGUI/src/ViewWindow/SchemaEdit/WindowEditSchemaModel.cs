/*
 * View model for a window that edits a document's column schema. Assigning Parameters loads copies
 * of the source columns into a selectable edit collection, and each selection change flows through
 * ColumnsSelected, which switches the side panel between a home panel and a column edit panel.
 * Commands add, insert, delete, move, copy and reset columns, or start type detection in the
 * background; its completion is posted to the UI dispatcher and applied only if that tracker is
 * still the current one. Saving hands the edit collection to the parameters and then reloads from
 * the stored columns. While TaskDetectTypes is non-null, saving and a second detection are
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using DataEdit.Engine.Actions.AsyncResult;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Constant;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Model;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.Params;
using DataEdit.WPFGUI.ViewWindow.SchemaEdit.View;

namespace DataEdit.WPFGUI.ViewWindow.SchemaEdit
{
    public class WindowEditSchemaModel : BaseWindowViewModel
    {
        private SchemaEditParams _schemaParams;
        /// <summary>
        /// Shared view of the stored source columns, passed to every column edit panel this model
        /// creates; its SourceColumns follows whichever Parameters are assigned.
        /// </summary>
        private readonly ColumnItemCollection _sourceColumnView;

        private string _strInstanceTitle;
        private DataEdit.WPFGUI.ViewWindow.SchemaEdit.View.Schema_BaseModel _objPanelModel;

        /// <summary>
        /// Models of the currently selected columns; a new array is built on every selection
        /// change, or null when the home panel is requested.
        /// </summary>
        private ColumnEditItem[] _columnsCurrent;
        /// <summary>
        /// Set to null during disposal, which is why several members use null checks before
        /// touching it.
        /// </summary>
        private ColumnEditItemCollection _columnsEdit;

        private RelayCommand _relayCmdAdd;
        private RelayCommand _relayCmdInsert;
        private RelayCommand _relayCmdDelete;
        private RelayCommand _relayCmdMove;
        private RelayCommand _relayCmdCopy;
        private RelayCommand _relayCmdReset;
        private RelayCommand _relayCmdDetectTypes;
        private RelayCommand _relayCmdSave;
        private RelayCommand _relayCmdShowOption;
        /// <summary>
        /// Non-null only while a type detection is running or awaiting its completion callback.
        /// </summary>
        private ITracker _taskDetectTypes;

        public WindowEditSchemaModel()
            : base()
        {
            _strInstanceTitle = "Edit Document Schema";

            // Each column model is wrapped in an ItemSelect, so selection state lives on the
            // wrapper rather than on the column itself.
            _columnsEdit = new ColumnEditItemCollection(t => new ItemSelect<ColumnEditItem>(t));
            _columnsEdit.SelectionChanged += _columnsEdit_SelectionChanged;
            _sourceColumnView = new ColumnItemCollection(true);
        }

        protected override void DisposeObject()
        {
            // Assigning through the property cancels a running detection, so its later callback no
            // longer matches and is ignored.
            TaskDetectTypes = null;

            if (_columnsEdit != null)
            {
                _columnsEdit.SelectionChanged -= _columnsEdit_SelectionChanged;
                _columnsEdit = null;
            }

            // Runs after _columnsEdit is nulled, so the setter relies on its null-conditional
            // calls, CheckSelection returns early, and the title is built with a null change
            // state.
            Parameters = null;
            base.DisposeObject();
        }

        public string InstanceTitle
        {
            get => _strInstanceTitle;
            set => SetAndNotify(ref _strInstanceTitle, value, nameof(InstanceTitle));
        }

        public SchemaEditParams Parameters
        {
            get => _schemaParams;
            set
            {
                // Re-assigning the same instance does nothing, so the user's edits are not
                // reloaded.
                if (!Equals(_schemaParams, value))
                {
                    if (_schemaParams != null)
                    {
                        // Detaches the previous document's columns before the edit list is
                        // cleared, so panels stop seeing the old source.
                        _sourceColumnView.SourceColumns = null;
                        _columnsEdit?.Clear();
                    }

                    _schemaParams = value;

                    if (_schemaParams != null)
                    {
                        _columnsEdit.Load(_schemaParams.ColumnsSource.Select(col => new ColumnEditItem(col)));
                        // Marks the freshly loaded copies as the unchanged baseline, so Save stays
                        // disabled and closing asks nothing until the user edits.
                        _columnsEdit?.ResetChanged();
                        _sourceColumnView.SourceColumns = _schemaParams.ColumnsSource;
                    }

                    // Selects the first column when the list has entries, or shows the home panel
                    // when it is empty.
                    CheckSelection(0);
                    Schema_UpdateTitle();
                    // The collection instance is unchanged, so this notification is what tells
                    // bindings that its content was replaced.
                    RaisePropertyChanged(nameof(ViewColumns));
                }
            }
        }

        public Schema_BaseModel PanelItem
        {
            get => _objPanelModel;
            set => SetAndNotify(ref _objPanelModel, value, nameof(PanelItem));
        }

        public ColumnEditItemCollection ViewColumns => _columnsEdit;

        public ColumnEditItem[] ColumnsSelected
        {
            get => _columnsCurrent;
            set
            {
                // Arrays compare by reference, so each new selection array counts as a change even
                // when it holds the same columns.
                if (!Equals(_columnsCurrent, value))
                {
                    _columnsCurrent = value;
                    RaisePropertyChanged(nameof(ColumnsSelected));

                    if (_columnsCurrent == null)
                    {
                        // An existing home panel is kept instead of being replaced.
                        if ((PanelItem is Schema_HomeModel) == false)
                        {
                            PanelItem = new Schema_HomeModel();
                        }
                    }
                    else
                    {
                        // An existing edit panel is reused and only given the new columns; a new
                        // one is created only when another panel type is showing.
                        Schema_EditModel editPanel = PanelItem as Schema_EditModel;
                        if (editPanel == null)
                        {
                            PanelItem = editPanel = new Schema_EditModel(_sourceColumnView);
                        }

                        editPanel.Columns = _columnsCurrent;
                    }
                }
            }
        }

        public ITracker TaskDetectTypes
        {
            get => _taskDetectTypes;
            private set
            {
                if (!Equals(_taskDetectTypes, value))
                {
                    if (_taskDetectTypes != null)
                    {
                        // Replacing a tracker first cancels the previous one, so at most one
                        // detection is tracked at a time.
                        _taskDetectTypes.Cancel();
                        _taskDetectTypes = null;
                    }

                    _taskDetectTypes = value;

                    RaisePropertyChanged(nameof(TaskDetectTypes));
                }
            }
        }

        /// <summary>
        /// Only "save" performs work and returns the save result; any other parameter returns
        /// false, and null is never returned.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "save")
            {
                return Schema_Save();
            }

            return false;
        }

        public bool CanCompleteOperation(string parameter)
        {
            // Operations other than "save" are always allowed; saving needs unsaved changes and no
            // detection in progress.
            return
                parameter != "save"
             || (_columnsEdit.HasChanged()
                 && TaskDetectTypes == null);
        }

        /// <summary>
        /// Returns true when the window may close: immediately if nothing changed, otherwise
        /// according to the user's answer.
        /// </summary>
        public bool ConfirmClose()
        {
            bool boolProceed = true;

            if (_columnsEdit.HasChanged())
            {
                MsgActionConfirmSingle message = new MsgActionConfirmSingle
                {
                    Name = "Confirm Close",
                    Message = "The current Data Columns have changed. " +
                        "Would you like to save them?",
                    ShowCancel = true
                };

                // Proceed and Cancelled are read right after sending, so the answer must be filled
                // in by the time SendOne returns.
                ApplicationInstance.Current.Mediator.SendOne(this, message);

                if (message.Proceed)
                {
                    // A failed save returns false and keeps the window open; answering neither
                    // proceed nor cancel closes without saving.
                    boolProceed = Schema_Save();
                }
                else if (message.Cancelled)
                {
                    boolProceed = false;
                }
            }

            return boolProceed;
        }

        /// <summary>
        /// Each command is created on first access and cached in its field.
        /// </summary>
        public ICommand CommandAdd => _relayCmdAdd ?? (_relayCmdAdd = new RelayCommand(ActionAdd));
        public ICommand CommandInsert => _relayCmdInsert ?? (_relayCmdInsert = new RelayCommand(ActionInsert));
        public ICommand CommandDelete => _relayCmdDelete ?? (_relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete));
        public ICommand CommandMove => _relayCmdMove ?? (_relayCmdMove = new RelayCommand(ActionMove, ActionCanMove));
        public ICommand CommandCopy => _relayCmdCopy ?? (_relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy));

        public ICommand CommandReset => _relayCmdReset ?? (_relayCmdReset = new RelayCommand(ActionReset, ActionCanReset));

        public ICommand CommandDetectTypes => _relayCmdDetectTypes ?? (_relayCmdDetectTypes = new RelayCommand(ActionDetectTypes, ActionCanDetectTypes));
        public ICommand CommandSave => _relayCmdSave ?? (_relayCmdSave = new RelayCommand(ActionSave, ActionCanSave));

        public ICommand CommandShowOption => _relayCmdShowOption ?? (_relayCmdShowOption = new RelayCommand(ActionShowOption));

        private void ActionAdd(object objParam)
        {
            // The new column becomes the only selection, and its index is sent through the
            // mediator so the view can show that row.
            _ = _columnsEdit.SetSelectedItem(_columnsEdit.AddNextName("New Column").Model);
            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.FirstSelectedIndex()));
        }

        private void ActionInsert(object objParam)
        {
            int intSelected = _columnsEdit.FirstSelectedIndex();
            // The new column is inserted at the index of the first selected column, ahead of it.
            _ = _columnsEdit.SetSelectedItem(_columnsEdit.InsertNextName(intSelected, "New Column").Model);
            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.FirstSelectedIndex()));
        }

        private void ActionDelete(object objParam)
        {
            // Copied to a list first because the removals below change the collection being read.
            List<ColumnEditItem> lisToRemove = _columnsEdit.GetSelectedItems().ToList();

            if (lisToRemove.Count > 0)
            {
                int intPosition = 0;
                _columnsEdit.HoldEvents();

                // Removes from the end of the list backwards; the last pass handles
                // lisToRemove[0], so intPosition ends at its former index. For example, with five
                // columns where indexes 1 and 3 are selected in that order, intPosition ends at 1
                // and the column that was at 2 becomes selected.
                for (int i = lisToRemove.Count - 1; i >= 0; i--)
                {
                    intPosition = _columnsEdit.IndexOf(lisToRemove[i]);
                    _columnsEdit.RemoveAt(intPosition);
                }

                // Events held during the removals are released once here, before the selection is
                // restored.
                _columnsEdit.ReleaseEvents();
                CheckSelection(intPosition);
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.FirstSelectedIndex()));
            }
        }

        private bool ActionCanDelete(object objParam)
        {
            return _columnsEdit.SelectedCount > 0;
        }

        private void ActionMove(object objParam)
        {
            // An unrecognised or null option moves nothing, but events are still held and
            // released.
            string strOption = objParam as string;

            _columnsEdit.HoldEvents();

            switch (strOption)
            {
                case "top":
                    _columnsEdit.SelectionMoveTop();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.FirstSelectedIndex()));
                    break;

                case "up":
                    _columnsEdit.SelectionMoveUp();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.FirstSelectedIndex()));
                    break;

                case "down":
                    _columnsEdit.SelectionMoveDown();
                    // Downward moves show the last selected index and upward moves the first, so
                    // the leading edge of the moved block is shown.
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.LastSelectedIndex()));
                    break;

                case "bottom":
                    _columnsEdit.SelectionMoveBottom();
                    ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.LastSelectedIndex()));
                    break;
            }

            _columnsEdit.ReleaseEvents();
        }

        private bool ActionCanMove(object objParam)
        {
            // Returns false once the collection has been released by disposal.
            if (_columnsEdit == null)
            {
                return false;
            }
            else
            {
                switch (objParam as string)
                {
                    case "top":
                    case "up":
                        return _columnsEdit.SelectionCanMoveUp();

                    case "down":
                    case "bottom":
                        return _columnsEdit.SelectionCanMoveDown();

                    default:
                        return false;
                }
            }
        }

        private void ActionCopy(object objParam)
        {
            // Takes the fill option from the command parameter, with ColumnFill.Nothing as the
            // default.
            ColumnFill colOption = objParam.GetParameter(ColumnFill.Nothing);
            List<ItemSelect<ColumnEditItem>> lisSelected = _columnsEdit.GetSelected().ToList();

            _columnsEdit.HoldEvents();
            for (int i = 0; i < lisSelected.Count; i++)
            {
                ItemSelect<ColumnEditItem> itmCurrent = lisSelected[i];
                // The index is looked up on each pass because earlier inserts shift positions.
                // With columns at 0 and 2 selected, the copy of 0 lands at 1, the old 2 moves to
                // 3, and its copy lands at 4.
                int intPosition = _columnsEdit.IndexOf(itmCurrent);

                ItemSelect<ColumnEditItem> itmNew = _columnsEdit.InsertNextName(intPosition + 1, itmCurrent.Model, colOption);
                // Selection moves from each original to its copy, so after the loop only the
                // copies are selected.
                itmCurrent.IsSelected = false;
                itmNew.IsSelected = true;
            }

            _columnsEdit.ReleaseEvents();
            ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex("Column", _columnsEdit.LastSelectedIndex()));
        }

        private bool ActionCanCopy(object objParam)
        {
            return _columnsEdit.SelectedCount > 0;
        }

        private void ActionReset(object objParam)
        {
            if (_schemaParams == null) { return; }

            // Discards every edit by reloading the stored columns; the first column is selected again.
            _columnsEdit.Load(_schemaParams.ColumnsSource.Select(col => new ColumnEditItem(col)));
            _columnsEdit.ResetChanged();
            CheckSelection(0);
        }

        private bool ActionCanReset(object objParam)
        {
            // Reset stays enabled whenever parameters exist, even if there are no changes.
            if (_schemaParams == null) { return false; }

            return true;
        }

        private void ActionDetectTypes(object objParam)
        {
            if (_schemaParams == null) { return; }

            StartColumnsDetectTypes();
        }

        private bool ActionCanDetectTypes(object objParam)
        {
            if (_schemaParams == null) { return false; }
            // Blocks a second detection while one is tracked.
            if (TaskDetectTypes != null) { return false; }

            return true;
        }

        private void ActionSave(object objParam)
        {
            Schema_Save();
        }

        private bool ActionCanSave(object obj)
        {
            // Saving is blocked while detection runs, because its results would still be written
            // into the columns afterwards.
            if (TaskDetectTypes != null) { return false; }

            return _columnsEdit.HasChanged();
        }

        private void ActionShowOption(object objParam)
        {
            // Clears the selected-column array without deselecting rows in the list, then always
            // installs a fresh home panel.
            ColumnsSelected = null;

            PanelItem = new Schema_HomeModel();
        }

        private void _columnsEdit_SelectionChanged(BoundItemCollection<ColumnEditItem, ItemSelect<ColumnEditItem>> sender, BoundSelectChangeEventArgs<ColumnEditItem> args)
        {
            // Fires for every selection change, including those from CheckSelection, and drives
            // the panel switch in ColumnsSelected.
            ColumnsSelected = _columnsEdit.GetSelectedItems().ToArray();
        }

        private void StartColumnsDetectTypes()
        {
            ColumnsDetectTypesParams propParam;

            // Cancels any running detection before a new one is started.
            TaskDetectTypes = null;

            propParam = new ColumnsDetectTypesParams()
            {
                Source = _schemaParams.DocumentEdit.DocumentTable,
                Region = _schemaParams.DocumentEdit.DocumentRegion
            };

            // If Parameters or DocumentPage is null, the tracker stays null and no detection runs,
            // so the commands stay enabled.
            TaskDetectTypes = Parameters?.DocumentPage?.Processor
                .Start<ColumnsDetectTypesAction, ColumnsDetectTypesParams, ColumnsDetectTypesResult>(propParam, AsyncColumnsDetectTypesComplete);
        }

        private void AsyncColumnsDetectTypesComplete(ITracker<ColumnsDetectTypesResult> tracker)
        {
            // Posts the completion to the application's dispatcher, so the column models are
            // updated on the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action<ITracker<ColumnsDetectTypesResult>>)SyncColumnsDetectTypesComplete, tracker);
        }

        private void SyncColumnsDetectTypesComplete(ITracker<ColumnsDetectTypesResult> tracker)
        {
            // A tracker that was cancelled or replaced, or cleared by disposal, no longer matches
            // and its result is dropped.
            if (_taskDetectTypes == tracker)
            {
                TaskDetectTypes = null;

                ColumnsDetectTypesResult detectResult = tracker.Result;

                foreach (ItemSelect<ColumnEditItem> item in _columnsEdit)
                {
                    // Only columns with an ID that appears in the result get a new type; all
                    // others keep their current type.
                    if (item.Model.ID.HasValue)
                    {
                        if (detectResult.ColumnTypes.TryGetValue(item.Model.ID.Value, out TextType detectType))
                        {
                            item.Model.ColumnType = detectType;
                        }
                    }
                }
            }
        }

        private void Schema_UpdateTitle()
        {
            // Null when the collection has been released, and that null is passed on to the title
            // helper.
            bool? hasChanged = _columnsEdit?.HasChanged();

            InstanceTitle = TitleHelper.MakeWindowTitle("Edit Document Schema", hasChanged);
        }

        private bool Schema_Save()
        {
            bool blnSucces = false;

            // Has no null check on _schemaParams, so it must only run while parameters are
            // assigned. On failure the edits remain and false is returned.
            if (_schemaParams.Save(_columnsEdit))
            {
                // After a successful save the list is rebuilt from the stored columns, so it shows
                // the saved state as the new unchanged baseline.
                _columnsEdit.Load(_schemaParams.ColumnsSource.Select(col => new ColumnEditItem(col)));
                _columnsEdit.ResetChanged();
                CheckSelection(0);

                blnSucces = true;
            }

            return blnSucces;
        }

        private void CheckSelection(int intPosition)
        {
            if (_columnsEdit == null) { return; }

            // Acts only when nothing is selected, so an existing selection is left as it is.
            if (_columnsEdit.SelectedCount == 0)
            {
                if (_columnsEdit.Count > 0)
                {
                    // Clamps to the last column: a position of 5 with three columns selects index
                    // 2.
                    intPosition = Math.Min(intPosition, _columnsEdit.Count - 1);
                    _columnsEdit[intPosition].IsSelected = true;
                }
                else
                {
                    // An empty list has nothing to edit, so the home panel is shown instead.
                    PanelItem = new Schema_HomeModel();
                }
            }
        }
    }
}
