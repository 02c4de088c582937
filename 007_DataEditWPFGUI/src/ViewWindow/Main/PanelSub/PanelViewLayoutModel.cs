using DataEdit.Engine;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.GridView;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Model;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSub.Shared;
using WelmeLio.ApplicationCore.Boot;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Events;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSub {
    /// <summary>
    /// Connected to a view containing a list of columns able to be frozen
    /// and hidden.
    /// </summary>

    public class PanelViewLayoutModel : BasePanelSubModel {

        private ColumnViewItemCollection _viewColumns = null;
        private string                   _searchText;
        private string                   _locationText = string.Empty;
        private Cell                     _locationCell = Cell.Empty;
        private CellRect                 _viewBounds   = CellRect.Empty;
        private int                      _changeCount;
        private int                      _changeCountColumnWidths;
        private bool                     _refreshingList;
        private int?                     _columnWidth;
        private bool                     _sizeSetLocal;
        private bool                     _autoSize;
        private bool                     _locationTrack;
        private RelayCommand             _cmdClearSearch;
        private RelayCommand             _cmdColumnsViewShow;
        private RelayCommand             _cmdMoveColumns;
        private RelayCommand             _cmdColumnFreeze;
        private RelayCommand             _cmdSetColumnWidth;
        private RelayCommand             _cmdGotoColumn;
        private RelayCommand             _cmdGotoLocation;

        /// <summary>
        /// Constructor, makes an instance of PanelViewLayoutModel class.
        /// </summary>

        public PanelViewLayoutModel(IViewModel modelZone) : base(modelZone) {
            SettingsLoad();
            WelmeLio.ApplicationCore.WPF.Helper.EnvironmentHelper.InDesignMode();
        }

        /// <summary>
        /// Called to dispose of this panel.
        /// </summary>

        protected override void DisposeObject() {
            // The settings are saved before the base class disposes, while the settings object is
            // still in place.
            SettingsSave();
            WelmeLio.ApplicationCore.WPF.Helper.EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        /// <summary>
        /// Called when the document is changing.
        /// </summary>

        protected override void OnDocumentChanging() {
            // Setting this to null unhooks the SelectionChanged handler before the old document
            // goes away.
            ViewColumns = null;
            base.OnDocumentChanging();
        }

        /// <summary>
        /// Called when the document has changed.
        /// </summary>

        protected override void OnDocumentChanged() {
            if(DocumentView != null) {
                // Each new document gets a fresh collection, so that selection and subscriptions
                // from the old document do not carry over.
                ViewColumns = new ColumnViewItemCollection(DocumentView.DataView, rule => {
                    return new ColumnViewItem(rule);
                });
            } //if
            UpdateViewBounds();
            base.OnDocumentChanged();
        }

        /// <summary>
        /// Called when the view has changing.
        /// </summary>

        protected override void OnDataViewChanging() {
            base.OnDataViewChanging();
        }

        /// <summary>
        /// Called when the view has changed.
        /// </summary>

        protected override void OnDataViewChanged() {
            UpdateViewBounds();
            base.OnDataViewChanged();
        }

        /// <summary>
        /// All of the columns in the current view.
        /// </summary>

        public ColumnViewItemCollection ViewColumns {
            get {
                return _viewColumns;
            }
            private set {
                // This only acts when the collection really changes, so the handler is never
                // subscribed twice to the same collection.
                if(!Equals(_viewColumns, value)) {

                    //unsubscribe local delegate
                    if(_viewColumns != null) {
                        _viewColumns.SelectionChanged -= _viewColumns_SelectionChanged;
                    } //if

                    _viewColumns = value;

                    //subscribe local delegate
                    if(_viewColumns != null) {
                        _viewColumns.SelectionChanged += _viewColumns_SelectionChanged;
                        // The frozen column is copied before RefreshColumnList, so the first load
                        // already shows the current freeze state.
                        _viewColumns.FrozenColumn      = ViewPage.FrozenColumn;
                        RefreshColumnList();
                    } //if
                    RaisePropertyChanged();
                } //if
            }
        }

        /// <summary>
        /// The text to search for when filtering.
        /// </summary>

        public string SearchText {
            get { 
                return _searchText; 
            }
            set {
                if(SetAndNotify(ref _searchText, value)) {
                    RefreshColumnList();
                } //if
            }
        }

        /// <summary>
        /// The width of the columns in the view.
        /// </summary>

        public int? ColumnWidth {
            get {
                return _columnWidth;
            }
            set {
                // Width changes are pushed to the selected columns immediately only while AutoSize
                // is on. Otherwise CommandSetColumnWidth applies them.
                if(SetAndNotify( ref _columnWidth, value) && _autoSize) {
                    SetSelectedColumnWidths(_columnWidth);
                } //if
            }
        }

        /// <summary>
        /// When true, the width of the column is determined by the
        /// column content.  When false, the width is specified.
        /// </summary>

        public bool AutoSize {
            get {
                return _autoSize;
            }
            set {
                // Turning AutoSize on applies the current width right away. Turning it off leaves
                // the column widths as they are.
                if(SetAndNotify(ref _autoSize, value) && _autoSize) {
                    SetSelectedColumnWidths(_columnWidth);
                } //if
            }
        }

        /// <summary>
        /// True when the column width is able to be set.
        /// </summary>

        public bool CanSize {
            get {
                // This reads _viewColumns without a null check, so it must not be evaluated while
                // no document is loaded.
                if(_viewColumns.SelectedCount == 0) {
                    return false;
                } //if
                return true;
            }
        }

        /// <summary>
        /// The location to show within the text box.
        /// </summary>

        public string LocationText {
            get {
                return _locationText;
            }
            set {
                // The text is cleaned before it is compared, so input that cleans to the same text
                // raises no change and no new parse.
                value = value.CleanLocation();
                if(SetAndNotify(ref _locationText, value)) {
                    LocationCell = _locationText.ParseLocation();
                } //if
            }
        }

        /// <summary>
        /// The Cell parsed from the location text.
        /// </summary>

        public Cell LocationCell {
            get {
                return _locationCell;
            }
            set {
                if(SetAndNotify(ref _locationCell, value)) {
                    // While tracking is on, every parsed location moves the view.
                    // UpdateColumnLocation also comes through here, so a change of selected column
                    // moves the view too.
                    if(_locationTrack) {
                        ActionGotoLocation(null);       //goto location if tracking
                    } //if
                    RaisePropertyChanged(nameof(LocationDescription));
                } //if
            }
        }
        
        /// <summary>
        /// The description of the location cell.
        /// </summary>

        public string LocationDescription {
            get {
                return _locationCell.MakeDescription();
            }
        }

        /// <summary>
        /// When true, the view moves with the location.
        /// </summary>

        public bool LocationTrack {
            get {
                return _locationTrack;
            }
            set {
                if(SetAndNotify(ref _locationTrack, value)) {
                    if(_locationTrack) {
                        ActionGotoLocation(null);  //tracking on, goto immediatley
                    } //if
                } //if
            }
        }

        /// <summary>
        /// The binding command to clear the search text.
        /// </summary>

        public ICommand CommandClearSearch {
            get {
                if(_cmdClearSearch == null) {
                    _cmdClearSearch = new RelayCommand(ActionClearSearch, CanClearSearch);
                } //if
                return _cmdClearSearch;
            }
        }

        /// <summary>
        /// The binding command to show or hide columns.
        /// </summary>

        public ICommand CommandColumnsViewShow {
            get {
                if(_cmdColumnsViewShow == null) {
                    _cmdColumnsViewShow = new RelayCommand(ActionColumnsViewShow, CanColumnsViewShow);
                } //if
                return _cmdColumnsViewShow;
            }
        }

        /// <summary>
        /// The binding command to move the columns in the view.
        /// </summary>

        public ICommand CommandMoveColumns {
            get {
                if(_cmdMoveColumns == null) {
                    _cmdMoveColumns = new RelayCommand(ActionMoveColumns, CanMoveColumns);
                } //if
                return _cmdMoveColumns;
            }
        }

        /// <summary>
        /// The binding command to freeze columns in the view.
        /// </summary>

        public ICommand CommandColumnFreeze {
            get {
                if(_cmdColumnFreeze == null) {
                    _cmdColumnFreeze = new RelayCommand(ActionColumnFreeze, ActionCanColumnFreeze);
                } //if
                return _cmdColumnFreeze;
            }
        }

        /// <summary>
        /// The binding command to set the width of the columns in the view.
        /// </summary>

        public ICommand CommandSetColumnWidth {
            get {
                if(_cmdSetColumnWidth == null) {
                    _cmdSetColumnWidth = new RelayCommand(ActionSetColumnWidth, CanSetColumnWidth);
                } //if
                return _cmdSetColumnWidth;
            }
        }

        /// <summary>
        /// The binding command to goto the column in the view.
        /// </summary>

        public ICommand CommandGotoColumn {
            get {
                if(_cmdGotoColumn == null) {
                    _cmdGotoColumn = new RelayCommand(ActionGotoColumn, CanGotoColumn);
                } //if
                return _cmdGotoColumn;
            }
        }

        /// <summary>
        /// The binding command to goto the location in the view.
        /// </summary>

        public ICommand CommandGotoLocation {
            get {
                if(_cmdGotoLocation == null) {
                    _cmdGotoLocation = new RelayCommand(ActionGotoLocation, CanGotoLocation);
                } //if
                return _cmdGotoLocation;
            }
        }

        /// <summary>
        /// Called to clear the search text.
        /// </summary>
        /// <param name="obj">Not used.</param>

        private void ActionClearSearch(Object obj) {
            SearchText = null;
        }

        /// <summary>
        /// Called to determine if the search can be cleared.
        /// </summary>
        /// <param name="obj">Not used.</param>

        private bool CanClearSearch(Object obj) {
            return(!string.IsNullOrEmpty(_searchText));
        }

        /// <summary>
        /// Called to show or hide columns.  The object is a single column to toggle
        /// or a bool to set visible or not.
        /// </summary>
        /// <param name="obj">A ColumnView item or a bool.</param>

        private void ActionColumnsViewShow(Object obj) {
            Int32[] columnIndex;
            bool visible;
            // Clicking an item toggles that item's visibility. If the clicked item is part of the
            // selection, the whole selection gets the clicked item's new state. If it is not, only
            // that one column changes.
            if(obj is ColumnViewItem colViewItem) { 
                visible = !colViewItem.Model.Visible;
                if(colViewItem.IsSelected) {
                    columnIndex = _viewColumns.GetSelectedItems().Select(colView => colView.Index).ToArray();
                } else {
                    columnIndex = new []{colViewItem.Model.Index};
                }
            } else {
                // A bool parameter sets every selected column to that state. If the parameter is
                // missing, the columns are hidden.
                visible     = obj.GetParameter<bool>(false);
                columnIndex = _viewColumns.GetSelectedItems().Select(colView => colView.Index).ToArray();
            } //if

            CmdActionColumnVisibleView cmdAction = new CmdActionColumnVisibleView() {
                ColumnIndexOverride = columnIndex
            };

            DocumentContainer?.DocumentCurrent.ProcessCommandAction(cmdAction, visible);
        }

        /// <summary>
        /// Called to determine if columns can be made visible.  The object should be
        /// a ColumnView item or a bool to make visible or not visible.
        /// </summary>
        /// <param name="obj">A ColumnView item or a bool.</param>

        private bool CanColumnsViewShow(Object obj) {
            return(obj is ColumnViewItem || (obj is bool && _viewColumns.SelectedCount > 0));
        }

        /// <summary>
        /// Called to move the columns.
        /// </summary>
        /// <param name="obj">The direction to move.</param>

        private void ActionMoveColumns(Object obj) {
            // The move direction is read as a bool here, to choose which end of the selection to
            // scroll to after the move. The whole parameter is also passed on to the move action.
            bool showLast = obj.GetParameter<bool>(false);
            CmdActionColumnMoveView cmdAction = new CmdActionColumnMoveView() {
                ColumnIndexOverride = _viewColumns.GetSelectedItems().Select(colView => colView.Index).ToArray()
            };
            DocumentContainer?.DocumentCurrent.ProcessCommandAction(cmdAction, obj);
            // After the move the list is rebuilt, so the selected columns show at their new
            // positions before the first or last selected index is sent out.
            RefreshColumnList();
            UpdateColumnLocation();
            ApplicationInstance.Current.Mediator.SendOne(this, 
                new MsgShowIndex("Column",
                    showLast ? _viewColumns.LastSelectedIndex() : _viewColumns.FirstSelectedIndex())
            );
        }

        /// <summary>
        /// Called to determine if the selected columns can be moved left or right.
        /// </summary>
        /// <param name="obj">A MovementHorizontal to specify direction to move.</param>

        private bool CanMoveColumns(Object obj) {
            if(_viewColumns.SelectedCount == 0) {
                return false;
            } //if
            // If no direction is given, Right is assumed. A move is blocked when the selection
            // already touches the edge in that direction.
            switch(obj.GetParameter(MovementHorizontal.Right)) {
                case MovementHorizontal.Left:
                    return _viewColumns.FirstSelectedIndex() > 0;
                case MovementHorizontal.Right:
                    return _viewColumns.LastSelectedIndex() < _viewColumns.Count - 1;
            } //switch
            return false;
        }

        /// <summary>
        /// Called to toggle full column Freeze.
        /// </summary>

        private void ActionColumnFreeze(Object objParams) {
            DocumentContainer?.DocumentCurrent.ProcessCommandAction(new CmdActionColumnFreezeView() {
                ColumnIndexOverride =  _viewColumns.FirstSelectedIndex()
            }, objParams);
        }

        /// <summary>
        /// Called to determine if the columns can be frozen.
        /// </summary>

        private bool ActionCanColumnFreeze(Object objParams) {
            if(_viewColumns.SelectedCount == 0) {
                return false;
            } //if
            return(true);
        }

        /// <summary>
        /// Called to set the selected column widths.
        /// </summary>

        private void ActionSetColumnWidth(Object obj) {
            SetSelectedColumnWidths(_columnWidth);
        }

        /// <summary>
        /// Called ot determine if the seelcted column widths can be set.
        /// </summary>

        private bool CanSetColumnWidth(Object obj) {
            // Setting the width by hand is disabled while AutoSize is on, because in that mode the
            // setter has already applied it. It also needs a selection and a single known width.
            if(_autoSize) {
                return false;
            } //if
            if(_viewColumns.SelectedCount == 0) {
                return false;
            } //if
            return _columnWidth.HasValue;
        }

        /// <summary>
        /// Called to goto the selected column.
        /// </summary>

        private void ActionGotoColumn(Object obj) {
            if(obj is ColumnViewItem colItem) {
                // The index is looked up in the view's Columns collection, not taken from the list
                // position, because the list may be filtered.
                Int32 index = DocumentView.DataView.Columns.IndexOf(colItem.Model.Column);
                DocumentPage.ViewCurrent.Selection = CellSelection.ColumnRange(index, 1);
                DocumentPage.ViewCurrent.GotoColumn(index);
            } //if
        }

        /// <summary>
        /// Called to determine if the goto column can be performed.
        /// </summary>

        private bool CanGotoColumn(Object obj) {
            return (obj is ColumnViewItem);
        }

        /// <summary>
        /// Called to goto the location.
        /// </summary>

        private void ActionGotoLocation(Object obj) {
            // Nothing happens until a location has parsed to a cell.
            if(_locationCell == Cell.Empty) {
                return;
            } //if
            // The selection is built against the cached view bounds, which UpdateViewBounds keeps
            // current when the document, view or columns change.
            DocumentPage.ViewCurrent.Selection = CellSelection.FromCell(_locationCell, _viewBounds);
            DocumentPage.ViewCurrent.GotoCell(_locationCell);
        }

        /// <summary>
        /// Called to determine if the location can be navigated too.
        /// </summary>

        private bool CanGotoLocation(Object obj) {
            // The button is disabled while tracking is on, because in that mode the view already
            // follows every location change.
            if(_locationTrack) {
                return false;
            } //if
            return(_locationCell != Cell.Empty);
        }

        /// <summary>
        /// Called to perform periodic task.
        /// </summary>

        protected override void PeriodCheck() {
            if(DocumentView == null) {
                return;
            } //if
            // Column changes made elsewhere are found by polling the view's change count, not by
            // events.
            if(_changeCount != DocumentView.DataView.ViewColumns.ChangeCount) {
                _changeCount = DocumentView.DataView.ViewColumns.ChangeCount;
                UpdateViewBounds();
                RefreshColumnList();
                UpdateColumnLocation();
            } //if
            if(ViewPage.ColumnWidthChangeCount != _changeCountColumnWidths) {
                _changeCountColumnWidths = ViewPage.ColumnWidthChangeCount;
                UpdateColumnWidth();              
            } //if
            // The frozen column is copied on every period, since freezing can change from outside
            // this panel. This assumes _viewColumns is set whenever DocumentView is.
            _viewColumns.FrozenColumn = ViewPage.FrozenColumn;
            base.PeriodCheck();
        }

        /// <summary>
        /// Called when the selection changes in the viewcolumns object.
        /// </summary>

        private void _viewColumns_SelectionChanged(
            BoundItemCollection<ColumnView, ColumnViewItem> sender, BoundSelectChangeEventArgs<ColumnView> args) {
            // A refresh reloads the list and then restores the selection, which raises
            // SelectionChanged. Ignoring those events keeps the location text and width from being
            // recalculated against a half-built list.
            if(_refreshingList) {
                return;
            } //if
            UpdateColumnLocation();
            UpdateColumnWidth();
        }

        /// <summary>
        /// Called to set the width of the selected columns.
        /// </summary>

        private void SetSelectedColumnWidths(Int32? columnWidth) {
            if(!columnWidth.HasValue) {
                return;
            } //if
            // The width change made here comes back through the view's width change count. This
            // flag makes the next UpdateColumnWidth skip one reread, so the value the user typed
            // stays in the box.
            _sizeSetLocal = true;
            DocumentView.DataView.ViewColumns.SetWidths(viewColumns:_viewColumns.GetSelectedItems(), width:columnWidth.Value);
        }

        /// <summary>
        /// Called to update the column width within the panel.
        /// </summary>

        private void UpdateColumnWidth() {
            // This consumes the one skip requested by SetSelectedColumnWidths. If some other path
            // calls here first, the skip is used up there instead.
            if(_sizeSetLocal) {
                _sizeSetLocal = false;
                return;
            } //if
            // The backing field is set directly, not through ColumnWidth. Going through the setter
            // would write the width back to the columns while AutoSize is on.
            _columnWidth = GetSelectedColumnWidths();
            RaisePropertyChanged(nameof(CanSize));
            RaisePropertyChanged(nameof(ColumnWidth));
        }

        /// <summary>
        /// Called to get the selected column widths.
        /// </summary>

        private Int32? GetSelectedColumnWidths() {
            // This returns the shared width when every selected column has the same one, and null
            // when they differ or nothing is selected. For example, widths 80, 80, 80 give 80,
            // while 80, 80, 120 give null.
            Int32? width = null;
            foreach(ColumnView colView in _viewColumns.GetSelectedItems()) {
                if((int)colView.Width != width) {
                    if(width != null) {
                        return null;
                    } //if
                    width = (int)colView.Width;
                } //if
            } //foreach
            return width;
        }

        /// <summary>
        /// Called to refresh the location text.
        /// </summary>

        private void UpdateColumnLocation() {
            ColumnView firstColView = _viewColumns.FirstSelectedItem();
            // The location only follows a visible selected column. The row already in the location
            // is kept, so only the column part changes.
            if(firstColView != null && firstColView.Visible) {
                Int32 firstColIndex = DocumentView.DataView.Columns.IndexOf(firstColView.Column);
                Cell  cell         = new Cell(firstColIndex, _locationCell.Row);
                LocationText       = cell.MakeLocationText();
            } //if
        }

        /// <summary>
        /// Called to update the view bounds.
        /// </summary>

        private void UpdateViewBounds() {
            View view = DocumentPage?.ViewCurrent?.DocumentView?.DataView;
            if(view == null) {
                _viewBounds = CellRect.Empty;
                return;
            } //if
            _viewBounds = new CellRect(view);
        }

        /// <summary>
        /// Called to update the list of columns in the view.
        /// </summary>

        private void RefreshColumnList() {
            _refreshingList = true;
            // The selection is kept by column ID, not by position, because filtering or moving
            // changes the positions. Selected columns that the filter hides are dropped from the
            // selection.
            HashSet<UInt32> setSelected = new HashSet<UInt32>(_viewColumns.GetSelectedItems().Select(item => item.ID));
            // The filter is applied to the full view column list each time, so the collection only
            // ever holds the columns whose names match.
            _viewColumns.Load(_FilteredList());
            _viewColumns.SetSelectedItems(item => setSelected.Contains(item.ID));
            // Recording the change count here stops the next PeriodCheck from seeing this refresh
            // as an outside change and running it again.
            _changeCount = DocumentView.DataView.ViewColumns.ChangeCount;
            UpdateColumnWidth();
            _refreshingList = false;
        }

        /// <summary>
        /// Called to get the filtered list of columns.
        /// </summary>

        private IEnumerable<ColumnView> _FilteredList() {
            Int32 index = 0;
            // The search text is turned into an open wildcard, so typed text can match part of a
            // name. The match ignores case.
            String wildCard = _searchText.MakeOpenWildcard();
            // The count is read again on every pass, because this is a lazy iterator that runs
            // while Load consumes it.
            while(index < DocumentView.DataView.ViewColumns.Count) {
                if(DocumentView.DataView.ViewColumns[index].Column.Name.IsWildcardMatch(wildCard, true)) {
                    yield return DocumentView.DataView.ViewColumns[index];
                } //if
                index += 1;
            } //while
        }

        /// <summary>
        /// Called to load settings stored in the settings object.
        /// </summary>

        private void SettingsLoad() {
            // These load into the fields directly, so loading does not go through the setters and
            // does not move the view or resize columns.
            _autoSize         = ViewSettings.GetValue(nameof(AutoSize)        , false);
            _locationTrack    = ViewSettings.GetValue(nameof(LocationTrack)   , false);
        }

        /// <summary>
        /// Called to save settings stored in the settings object.
        /// </summary>

        private void SettingsSave() {
            ViewSettings[nameof(AutoSize)]     = _autoSize;
            ViewSettings[nameof(LocationTrack)]= _locationTrack;
        }

    } //class
} //namespace
