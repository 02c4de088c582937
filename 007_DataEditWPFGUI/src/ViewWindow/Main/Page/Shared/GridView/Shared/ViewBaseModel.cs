/*
 * Base view model for a grid view of one document page. It wraps a data view (TView) and a live
 * GridViewModel, and most grid operations (fonts, freezing, sizing, scrolling, editors) are handed
 * straight to that model. While a snapshot is open, GridView returns a GridSnapshotModel instead
 * of the live model. The class also keeps a collection of activity panels under the grid. Each
 * change to that collection adjusts the panel height limits, the collapse state and PanelIndex,
 * and the PanelIndex setter deactivates the old panel and activates the new one between Changing
 * and Changed messages. The class subscribes to MsgActionExecution on the scoped mediator when its
 * parent is set and unsubscribes before the parent changes, forwarding both steps to child panels.
 */
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Mapper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared
{
    /// <summary>
    /// Subclasses supply ViewType, Initialise and GetRecord. The protected ViewRecord_ApplyRecord
    /// and ViewRecord_ApplyPresenter helpers move the shared part of a ViewSetRecordShared (name,
    /// frozen row and column, columns) into or out of the view.
    /// </summary>
    public abstract class ViewBaseModel<TView> : BaseComponentViewModel, IDocumentView, IChildViewModel where TView : class, IDataView
    {
        private readonly IPageDocument _documentPage;
        private bool _isVisible;
        private readonly TView _viewCurrent;
        /// <summary>
        /// Non-null only between ShowSnapShot and CloseSnapShot; while set, GridView returns it in
        /// place of the live grid model.
        /// </summary>
        private GridSnapshotModel _viewSnapShotModel = null;
        /// <summary>
        /// Counts OnViewAttached calls; user-setting defaults are applied only on the call that
        /// finds it at zero.
        /// </summary>
        private int _attatchCount = 0;

        /// <summary>
        /// The last visible cell range; ShowSnapShot uses it to place the snapshot window around
        /// what is on screen.
        /// </summary>
        private CellRect _visibleRange;
        private bool _readOnly = false;
        private bool _panelCollapsed = false;
        /// <summary>
        /// Created on first read of PanelExchange and cleared whenever the last activity panel is
        /// removed.
        /// </summary>
        private NameValueBagObject _panelExchange = null;

        private RelayCommand _cmdPanelCollapse = null;
        private RelayCommand _cmdPanelClose = null;

        public abstract DataViewType ViewType { get; }

        public abstract void Initialise(ViewSetRecordShared viewRecord);

        public abstract ViewSetRecordShared GetRecord();

        /// <summary>
        /// Field initialisers run before this body, so _viewGridModel already exists when it is
        /// linked back to this view model. The collection subscription is removed again in
        /// DisposeObject.
        /// </summary>
        public ViewBaseModel(IPageDocument document, TView viewCurrent) : base(document)
        {
            this._documentPage = document;
            this._viewCurrent = viewCurrent;
            this._viewGridModel.GridView = this;
            this._activityPanels.CollectionChanged += _activityPanels_CollectionChanged;
        }

        /// <summary>
        /// PanelIndex is moved to -1 while the handler is still attached, so the current panel is
        /// deactivated and the change messages go out. The handler is then detached before Clear,
        /// so clearing does not run the height and index logic again.
        /// </summary>
        protected override void DisposeObject()
        {
            this._viewGridModel.ResetView();
            this.PanelIndex = -1;
            this._activityPanels.CollectionChanged -= _activityPanels_CollectionChanged;
            this._activityPanels.Clear();
            base.DisposeObject();
        }

        /// <summary>
        /// The child hook runs before the base class handles the parent change, so mediator
        /// unregistration happens while the old parent is still in place.
        /// </summary>
        protected override void OnParentModelChanging()
        {
            ((IChildViewModel)this).ParentModelChanging();
            base.OnParentModelChanging();
        }

        /// <summary>
        /// Unregisters from the current scoped mediator, if there is one, and passes the same
        /// notice to every panel that is itself an IChildViewModel, so no part of this view keeps
        /// listening on the outgoing scope.
        /// </summary>
        void IChildViewModel.ParentModelChanging()
        {
            this.ScopedMediator?.UnRegister(this);
          
            foreach (IActivityPanel model in _activityPanels)
            {
                if (model is IChildViewModel child)
                {
                    child.ParentModelChanging();
                }
            }
        }

        /// <summary>
        /// Runs the child hook before the base class so the panels and this view are registered
        /// with the new parent's mediator.
        /// </summary>
        protected override void OnParentModelChanged()
        {
            ((IChildViewModel)this).ParentModelChanged();
            base.OnParentModelChanged();
        }

        /// <summary>
        /// Panels are re-attached first, and then this view registers ActionExecution_Handler on
        /// the new mediator. This mirrors the unregistration in ParentModelChanging.
        /// </summary>
        void IChildViewModel.ParentModelChanged()
        {
            foreach (IActivityPanel model in _activityPanels)
            {
                if (model is IChildViewModel child)
                {
                    child.ParentModelChanged();
                }
            }

            this.ScopedMediator?.Register<MsgActionExecution>(this, this.ActionExecution_Handler);
        }

        #region -------------------- VM Properties --------------------------------

        #region -------------------- IDocumentView --------------------------------

        public string Title => this._viewCurrent.TypeName;

        public bool ShowView
        {
            get => this._isVisible;
            set
            {
                SetAndNotify(ref this._isVisible, value, "ShowView");
            }
        }

        public IPageContainer DocumentContainer => this._documentPage?.DocumentContainer;

        public IPageDocument DocumentPage => this._documentPage;

        public TView DocumentView => this._viewCurrent;

        /// <summary>
        /// Bound views are told to re-read this property by the "GridView" notifications in
        /// ShowSnapShot and CloseSnapShot, which switch between the snapshot and the live model.
        /// </summary>
        public TextGridModelSimple GridView
        {
            get
            {
                if (this._viewSnapShotModel != null)
                {
                    return this._viewSnapShotModel;
                }
                return this._viewGridModel;
            }
        }

        /// <summary>
        /// Explicit IDataPresenter member that exposes the same view object typed as IDataView.
        /// </summary>
        IDataView IDataPresenter.DocumentView => this._viewCurrent;

        #endregion

        #region -------------------- View Properties --------------------------------

        private readonly GridViewModel _viewGridModel = new GridViewModel();

        /// <summary>
        /// Passes through to the grid model; no property change is raised here.
        /// </summary>
        public int RowNumberOffset
        {
            get
            {
                return this._viewGridModel.RowNumberOffset;
            }
            set
            {
                this._viewGridModel.RowNumberOffset = value;
            }
        }

        /// <summary>
        /// -1 means no panel is current; PanelCurrent also yields null for any index outside the
        /// collection.
        /// </summary>
        private int _panelIndex = -1;

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it sends Changing,
        /// deactivates the old panel, stores the index, activates the new panel, raises
        /// notifications, calls OnPanelChanged and finally sends Changed, so listeners see the
        /// before and after states in order.
        /// </summary>
        public int PanelIndex
        {
            get => this._panelIndex;
            set
            {
                if (this._panelIndex != value)
                {
                    // Sent before anything changes, so handlers still observe the old panel as
                    // current.
                    this.ScopedMediator.SendAll<MsgActivityPanelChange>(this, () => { return new MsgActivityPanelChange(ChangeType.Changing); });
                    if (this.PanelCurrent != null)
                    {
                        // _panelIndex has not been assigned yet, so PanelCurrent here is still the
                        // outgoing panel.
                        this.PanelCurrent.IsActive = false;
                    }
                    this._panelIndex = value;

                    if (PanelCurrent != null)
                    {
                        this.PanelCurrent.IsActive = true;
                    }

                    this.RaisePropertyChanged("PanelIndex");
                    this.RaisePropertyChanged("PanelCurrent");
                    // The hook runs after both property notifications, so overrides already see
                    // the new PanelCurrent.
                    this.OnPanelChanged();

                    // Only when a panel is actually shown is the grid refreshed and focus moved to
                    // the view area; a move to -1 skips both. The activation goes out as the view's
                    // page, the only sender its grid views take Grid from.
                    if (this.PanelCurrent != null)
                    {
                        this.GridView.NotifyRefresh();

                        this.DocumentPage.SendMessageScopeAll(() => { return new MsgActivateArea(DataEdit.Engine.Actions.Constant.Execution.ActivationArea.Grid); });
                    }

                    // Sent last, after activation, refresh and the area message, so listeners see
                    // the finished state.
                    this.ScopedMediator.SendAll<MsgActivityPanelChange>(this, () => { return new MsgActivityPanelChange(ChangeType.Changed); });
                }
            }
        }

        private readonly ActivityPanelModelCollection _activityPanels = new ActivityPanelModelCollection();

        public ActivityPanelModelCollection ActivityPanels => this._activityPanels;

        /// <summary>
        /// Resolves the index against the live collection. For example, index 3 with two panels, or
        /// index -1, both give null.
        /// </summary>
        public IActivityPanel PanelCurrent => this._activityPanels.IndexInRange(this._panelIndex) ? this._activityPanels[this._panelIndex] : null;

        public IActivityPanelNavigable PanelCurrentNavigable => this.PanelCurrent as IActivityPanelNavigable;

        /// <summary>
        /// Depends only on the panel count; the collection handler raises its notification after
        /// every change.
        /// </summary>
        public bool ActivityPanelVisible => this._activityPanels.Count > 0;

        /// <summary>
        /// Height used while panels exist and are expanded; kept at or above
        /// _minActivityPanelHeight by the setter and the collection handler.
        /// </summary>
        private GridLength _intActivityPanelHeight = new GridLength(75d);

        /// <summary>
        /// 75 while there are no panels; otherwise the largest MinuminHeight of the panels present.
        /// </summary>
        private int _minActivityPanelHeight = 75;

        /// <summary>
        /// Returns Auto when there are no panels or the area is collapsed, so the row sizes to its
        /// content. Otherwise it returns the stored height.
        /// </summary>
        public GridLength ActivityPanelHeight
        {
            get
            {
                if (this._activityPanels.Count == 0)
                {
                    return GridLength.Auto;
                }
                else if (_panelCollapsed)
                {
                    return GridLength.Auto;
                }
                else
                {
                    return this._intActivityPanelHeight;
                }
            }
            // Ignored when there are no panels. Otherwise the value is clamped to the minimum and
            // then capped at 550, and the cap wins. For example, with a minimum of 600 any value
            // ends at 550, and with a minimum of 75 an input of 40 becomes 75.
            set
            {
                if (this._activityPanels.Count == 0)
                {
                    return;
                }

                if (value.Value < this._minActivityPanelHeight)
                {
                    value = new GridLength(this._minActivityPanelHeight);
                }
                if (value.Value > 550)
                {
                    value = new GridLength(550);
                }
                SetAndNotify(ref this._intActivityPanelHeight, value, "ActivityPanelHeight");
            }
        }

        public int ColumnWidthChangeCount => this._viewGridModel.ColumnWidthChangeCount;

        /// <summary>
        /// Only a real change raises the two dependent notifications, because ActivityPanelExpanded
        /// and the ActivityPanelHeight getter both read _panelCollapsed.
        /// </summary>
        public bool ActivityPanelCollapsed
        {
            get => this._panelCollapsed;
            set
            {
                if (SetAndNotify(ref this._panelCollapsed, value, "ActivityPanelCollapsed"))
                {
                    this.RaisePropertyChanged("ActivityPanelExpanded");
                    this.RaisePropertyChanged("ActivityPanelHeight");
                }
            }
        }
        public bool ActivityPanelExpanded => !this._panelCollapsed;

        private CellSelection _cellSelection = new CellSelection();

        /// <summary>
        /// A null value is ignored. Any other selection is first checked against the current data
        /// view (null is passed if there is no view). Only a real change sends MsgSelectionChange
        /// and refreshes the container status.
        /// </summary>
        public CellSelection Selection
        {
            get => this._cellSelection;
            set
            {
                if (value == null)
                {
                    return;
                }
                value = value.CheckSelection(this._viewCurrent?.DataView);

                if (SetAndNotify(ref this._cellSelection, value, "Selection"))
                {
                    this.ScopedMediator.SendAll<MsgSelectionChange>(this, () => { return new MsgSelectionChange(ChangeType.Changed); });
                    this.DocumentContainer.UpdateStatus();
                }
            }
        }

        /// <summary>
        /// Receives the visible cell range; ShowSnapShot reads it to size and place the snapshot.
        /// </summary>
        public CellRect VisibleRange
        {
            get => this._visibleRange;
            set => SetAndNotify(ref this._visibleRange, value, "VisibleRange");
        }

        public bool ReadOnly
        {
            get => this._readOnly;
            set => SetAndNotify(ref this._readOnly, value, "ReadOnly");
        }

        public bool IsProcessing => this._documentPage.IsProcessing;

        /// <summary>
        /// These row and frozen values come from the grid model and are null when it reports none.
        /// </summary>
        public int? TopVisibleRow => this._viewGridModel.GetTopRowVisible();

        public int? BottomVisibleRow => this._viewGridModel.GetBottomRowVisible();

        public int? FrozenColumn => this._viewGridModel.GetFrozenColumns();

        public int? FrozenRow => this._viewGridModel.GetFrozenRows();

        public PresentEffectCollection GridHeaderEffects => this._viewGridModel.GridHeaderEffects;

        public bool IsEditorVisible => this._viewGridModel.IsEditing;

        public PresentEffectCollection ColumnHeaderEffects => this._viewGridModel.ColumnHeaderEffects;

        public PresentEffectCollection RowHeaderEffects => this._viewGridModel.RowHeaderEffects;

        public PresentEffectCollection CellEffects => this._viewGridModel.CellEffects;

        /// <summary>
        /// Never returns null: the first read creates an empty bag, so even the Clear call in the
        /// collection handler may create one.
        /// </summary>
        public NameValueBagObject PanelExchange
        {
            get
            {
                if (_panelExchange == null)
                {
                    _panelExchange = new NameValueBagObject();
                }
                return _panelExchange;
            }
        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        protected internal virtual void OnNameChanged()
        {
        }

        /// <summary>
        /// Empty hook called from the PanelIndex setter each time the index really changes,
        /// including changes to -1.
        /// </summary>
        protected internal virtual void OnPanelChanged()
        {
        }

        #endregion

        #endregion

        #region -------------------- ICommand Implementations --------------------------

        /// <summary>
        /// Commands are built on first read and reused afterwards; a panel command can always run.
        /// </summary>
        public ICommand CommandPanelCollapse => this._cmdPanelCollapse ?? (this._cmdPanelCollapse = new RelayCommand(this.ActionPanelColapse, this.CanPanelColapse));

        public ICommand CommandPanelClose => this._cmdPanelClose ?? (this._cmdPanelClose = new RelayCommand(this.ActionPanelClose, this.CanPanelClose));

        /// <summary>
        /// Toggles the collapse state, except that the parameter "open" forces the area to
        /// expanded. A missing parameter reads as an empty string, so it toggles: an expanded area
        /// collapses, and "open" on an expanded area leaves it expanded.
        /// </summary>
        private void ActionPanelColapse(object objParams)
        {
            string strAction = objParams.GetParameter<string>(string.Empty);

            var result = !this.ActivityPanelCollapsed;
            if (strAction == "open")
            {
                result = false;
            }

            this.ActivityPanelCollapsed = result;
        }

        private bool CanPanelColapse(object objParams) => true;

        /// <summary>
        /// Removing the panel raises the collection event, whose handler then corrects PanelIndex
        /// and the height limits.
        /// </summary>
        private void ActionPanelClose(object objParams)
        {
            if(objParams is IActivityPanel panel)
            {
                _activityPanels.Remove(panel);
            }
        }

        /// <summary>
        /// Only an IActivityPanel parameter whose ShowClose is true can be closed; anything else
        /// disables the command.
        /// </summary>
        private bool CanPanelClose(object objParams)
        {
            if (!(objParams is IActivityPanel panel))
            {
                return false;
            }
            return panel.ShowClose;
        }

        #endregion

        #region -------------------- public functions -------------------- ------------

        /// <summary>
        /// Column order and visibility are applied to the data view first. The grid is then told
        /// the arrangement changed, and only after that are sizes compiled against the view's new
        /// ViewColumns, so each width lands on the right column. Freezing comes last.
        /// </summary>
        public void ApplyLayout(ViewLayoutRecord columnLayouts)
        {
            columnLayouts.Columns.ApplyTo(DocumentView.DataView);
            this._viewGridModel.NotifyColumnArrangeChanged();
            this._viewGridModel.ManualSizeColumns(columnLayouts.Columns.CompileSizes(DocumentView.DataView.ViewColumns));
            this.ColumnsFreeze(columnLayouts.FrozenColumn);
        }

        /// <summary>
        /// Builds a record from the view's current ViewColumns and then overwrites the column data
        /// with the grid model's current state through UpdateFrom.
        /// </summary>
        public ViewLayoutRecord GetLayout()
        {
            ViewLayoutRecord columnLayouts = new ViewLayoutRecord();
            columnLayouts.FrozenColumn = this.FrozenColumn;
            columnLayouts.Columns.Load(DocumentView.DataView.ViewColumns.Select(col => { return new ColumnViewRecord(col); }));
            columnLayouts.Columns.UpdateFrom(this._viewGridModel);
            return columnLayouts;
        }

        #endregion 

        #region -------------------- IDocumentView Implementation -------------------------

        /// <summary>
        /// Delegates the state refresh to the wrapped data view.
        /// </summary>
        public virtual void UpdateStatus()
        {
            this._viewCurrent.UpdateState();
        }

        /// <summary>
        /// Applies a stored record to this view: columns, manual name, frozen column and frozen
        /// row, in that order. It returns the same record, or null for a null input, so callers can
        /// chain it.
        /// </summary>
        protected ViewSetRecordShared ViewRecord_ApplyRecord(ViewSetRecordShared viewRecord)
        {
            if (viewRecord == null)
            {
                return null;
            }
            viewRecord.Columns.ApplyTo(this.DocumentView.DataView);
            this.DocumentView.ManualName = viewRecord.ManualName;
            this.ColumnsFreeze(viewRecord.FrozenColumn);
            this.RowsFreeze(viewRecord.FrozenRow);
            return viewRecord;
        }

        /// <summary>
        /// Fills the record from the live view (name, description, frozen column and row, current
        /// columns) and returns it; a null record gives null.
        /// </summary>
        protected ViewSetRecordShared ViewRecord_ApplyPresenter(ViewSetRecordShared viewRecord)
        {
            if (viewRecord == null)
            {
                return null;
            }
            viewRecord.ManualName = this.DocumentView.ManualName;
            viewRecord.Description = this.DocumentView.Description;
            viewRecord.FrozenColumn = this.FrozenColumn;
            viewRecord.FrozenRow = this.FrozenRow;
            viewRecord.Columns.Load(this.DocumentView.DataView.ViewColumns.Select(col => { return new ColumnViewRecord(col); }));
            return viewRecord;
        }

        /// <summary>
        /// Starts the iteration at the top-left cell of the current selection; empty bounds give no
        /// iterator.
        /// </summary>
        public ICellIterator CreateCellIterator(CellRect bounds, bool wrap)
        {
            if (bounds.IsEmpty())
            {
                return null;
            }
            return CreateCellIterator(bounds, this._cellSelection.Bounds.TopLeftCell(), wrap);
        }

        /// <summary>
        /// When whole columns are selected or the view has no rows, iteration starts at row -1 of
        /// the selection's left column instead of a data cell. Bounds with zero width give no
        /// iterator.
        /// </summary>
        public ICellIterator CreateCellColumnIterator(CellRect bounds, bool wrap)
        {
            if (bounds.Width == 0)
            {
                return null;
            }
            Cell cell;
            if (this._cellSelection.IsColumns() || this._viewCurrent.DataView.Rows.Count == 0)
            {
                cell = new Cell(this._cellSelection.Bounds.LeftColumn, -1);
            }
            else
            {
                cell = this._cellSelection.Bounds.TopLeftCell();
            }
            return CreateCellColumnIterator(bounds, cell, wrap);
        }

        /// <summary>
        /// Chooses the start cell by the same rule as CreateCellColumnIterator, but walks with a
        /// ColumnIterator.
        /// </summary>
        public ICellIterator CreateColumnIterator(CellRect bounds, bool wrap)
        {
            if (bounds.Width == 0)
            {
                return null;
            }
            Cell cell;
            if (this._cellSelection.IsColumns() || this._viewCurrent.DataView.Rows.Count == 0)
            {
                cell = new Cell(this._cellSelection.Bounds.LeftColumn, -1);
            }
            else
            {
                cell = this._cellSelection.Bounds.TopLeftCell();
            }
            return CreateColumnIterator(bounds, cell, wrap);
        }

        /// <summary>
        /// Bounds are clipped to the data view, so the iterator only covers cells the view actually
        /// has. Position and Wrap are set on the new iterator as given.
        /// </summary>
        public ICellIterator CreateCellIterator(CellRect bounds, Cell position, bool wrap)
        {
            if (bounds.IsEmpty())
            {
                return null;
            }

            bounds = bounds.ClipTo(this._viewCurrent.DataView);
            return new CellIterator(bounds) { Position = position, Wrap = wrap };
        }

        /// <summary>
        /// Like the cell overload, but returns a CellColumnIterator over the clipped bounds; only a
        /// zero width is rejected here.
        /// </summary>
        public ICellIterator CreateCellColumnIterator(CellRect bounds, Cell position, bool wrap)
        {
            if (bounds.Width == 0)
            {
                return null;
            }

            bounds = bounds.ClipTo(this._viewCurrent.DataView);
            return new CellColumnIterator(bounds) { Position = position, Wrap = wrap };
        }

        /// <summary>
        /// Like the overloads above, but yields a ColumnIterator over the clipped bounds.
        /// </summary>
        public ICellIterator CreateColumnIterator(CellRect bounds, Cell position, bool wrap)
        {
            if (bounds.Width == 0)
            {
                return null;
            }

            bounds = bounds.ClipTo(this._viewCurrent.DataView);
            return new ColumnIterator(bounds) { Position = position, Wrap = wrap };
        }


        #endregion ----------------- IDocumentView Implementation -------------------------

        #region -------------------- IDataEditView Implementation -------------------------

        /// <summary>
        /// Opens a snapshot window that starts two screen heights above the top visible row and
        /// spans five screen heights. For example, with TopRow 100 and Height 20 it starts at row
        /// 60 and covers 100 rows. It returns false and keeps the existing snapshot when one is
        /// already open.
        /// </summary>
        public bool ShowSnapShot()
        {
            if (this._viewSnapShotModel == null)
            {
                this._viewSnapShotModel = new GridSnapshotModel(this._viewGridModel, this._visibleRange.TopRow - this._visibleRange.Height * 2, this._visibleRange.Height * 5);
                this.RaisePropertyChanged("GridView");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the snapshot so GridView falls back to the live model; it returns false when none
        /// was open.
        /// </summary>
        public bool CloseSnapShot()
        {
            if (this._viewSnapShotModel != null)
            {
                this._viewSnapShotModel = null;
                this.RaisePropertyChanged("GridView");
                return true;
            }
            return false;
        }

        #endregion ----------------- IDataEditView Implementation -------------------------

        #region -------------------- IGridViewAction Implementation -------------------------

        /// <summary>
        /// Passes ShowActivity a factory that builds the panel's view model through
        /// ActivityPanelMapper with this view as owner. Any returned index other than -1 becomes
        /// PanelIndex, which activates that panel.
        /// </summary>
        public void ShowActivityPanel(ActivityPanelType panelType)
        {
            int index = this._activityPanels.ShowActivity(panelType, pt => { return ActivityPanelMapper.CreatePanelViewModel(pt, this); });

            if (index != -1)
            {
                this.PanelIndex = index;
            }
        }

        public bool CanShowActivityPanel(ActivityPanelType panelType) => true;


        /// <summary>
        /// A current panel that is an IActivityPanelView is never closed here. Otherwise the panel
        /// at PanelIndex is removed and its type returned, or null when the index is out of range.
        /// </summary>
        public ActivityPanelType? CloseCurrentActivityPanel()
        {
            if (this.PanelCurrent is IActivityPanelView)
            {
                return null;
            }
            int index = this.PanelIndex;
            if (this._activityPanels.IndexInRange(index))
            {
                ActivityPanelType panelType = this._activityPanels[index].PanelType;
                this._activityPanels.RemoveAt(index);
                return panelType;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the rules of CloseCurrentActivityPanel so the command is enabled exactly when
        /// that method would remove a panel.
        /// </summary>
        public bool CanCloseCurrentActivityPanel()
        {
            if (this.PanelCurrent is IActivityPanelView)
            {
                return false;
            }
            return this._activityPanels.IndexInRange(this.PanelIndex);
        }

        /// <summary>
        /// The value FindType returns is the position removed, with -1 meaning no panel of that
        /// type exists; the out index is not used.
        /// </summary>
        public void CloseActivityPanel(ActivityPanelType panelType)
        {
            int index;
            int panelCount = this._activityPanels.FindType(panelType, out index);

            if (panelCount != -1)
            {
                this._activityPanels.RemoveAt(panelCount);
            }
        }

        public bool CanCloseActivityPanel(ActivityPanelType panelType)
        {
            int index;
            int panelCount = this._activityPanels.FindType(panelType, out index);

            return panelCount != -1;
        }

        /// <summary>
        /// HoldNotify and ReleaseNotify are passed to the grid model as a pair; ReleaseNotify
        /// returns the grid model's result.
        /// </summary>
        public void HoldNotify()
        {
            this._viewGridModel.HoldNotify();
        }

        public bool ReleaseNotify()
        {
            return this._viewGridModel.ReleaseNotify();
        }

        public bool SetRowHeaderVisible(bool visible)
        {
            return this._viewGridModel.SetRowHeaderVisible(visible);
        }

        public bool GetRowHeaderVisible()
        {
            return this._viewGridModel.GetRowHeaderVisible();
        }

        /// <summary>
        /// The grid model takes a fraction here, as OnViewAttached shows by dividing the stored
        /// percentage by 100.
        /// </summary>
        public bool SetMaxColumnWidthPerc(double maxWidthPerc)
        {
            return this._viewGridModel.SetMaxColumnWidthPerc(maxWidthPerc);
        }

        public double GetMaxColumnWidthPerc()
        {
            return this._viewGridModel.GetMaxColumnWidthPerc();
        }

        public bool SetMaxRowHeightPerc(double maxHeightPerc)
        {
            return this._viewGridModel.SetMaxRowHeightPerc(maxHeightPerc);
        }

        public double GetMaxRowHeightPerc()
        {
            return this._viewGridModel.GetMaxRowHeightPerc();
        }

        public void AutoSizeColumns(bool allColumns)
        {
            this._viewGridModel.AutoSizeColumns(allColumns);
        }

        public void AutoSizeRows()
        {
            this._viewGridModel.AutoSizeRows();
        }

        public void RedrawAll()
        {
            this._viewGridModel.InvalidateAll();
        }

        public void SelectColumns(int column, int count)
        {
            this.Selection = CellSelection.ColumnRange(column, count);
        }

        public void SelectRows(int row, int count)
        {
            this.Selection = CellSelection.RowRange(row, count);
        }

        public void SelectCells(CellRect cellRect)
        {
            this.Selection = CellSelection.CellRange(cellRect);
        }

        public void SelectAll(bool select)
        {
            this.Selection = CellSelection.AllRange(select);
        }

        public void CheckSelection()
        {
            if (this._cellSelection.IsEmpty())
            {
                this.Selection = CellSelection.FromCell(0, 0);
            }
        }

        public void ShowColumnEditor()
        {
            this._viewGridModel.ShowColumnEditor();
        }

        public void ShowCellEditor(bool overWrite)
        {
            this._viewGridModel.ShowCellEditor(overWrite);
        }

        public void HideCellEditor(bool overWrite)
        {
            this._viewGridModel.HideEditor(overWrite);
        }

        public bool SetRowHeightMode(LineSizeMode lineSizeMode)
        {
            return this._viewGridModel.SetRowHeightMode(lineSizeMode);
        }

        public LineSizeMode GetRowHeightMode()
        {
            return this._viewGridModel.GetRowHeightMode();
        }

        /// <summary>
        /// Falls back to 11 points when there is no page or the page has no main grid font info.
        /// </summary>
        public double GetBaseFontSizePoints()
        {
            if (this._documentPage?.GridMainFontInfo == null)
            {
                return 11;
            }
            return this._documentPage.GridMainFontInfo.Size;
        }

        public bool SetFontSizePoints(double newFontSize)
        {
            return this._viewGridModel.SetFontSizePoints(newFontSize);
        }

        public double GetFontSizePoints()
        {
            return this._viewGridModel.GetFontSizePoints();
        }

        public bool SetFontSize(double newFontSize)
        {
            return this._viewGridModel.SetFontSize(newFontSize);
        }

        public double GetFontSize()
        {
            return this._viewGridModel.GetFontSize();
        }

        /// <summary>
        /// The nullable column is passed unchanged to the grid model; the row freeze below does the
        /// same.
        /// </summary>
        public void ColumnsFreeze(int? column)
        {
            this._viewGridModel.SetFrozenColumn(column);
        }

        public void RowsFreeze(int? row)
        {
            this._viewGridModel.SetFrozenRow(row);
        }

        /// <summary>
        /// GotoColumn and GotoRow wrap the index in a column-only or row-only Cell and let the grid
        /// model scroll it into view.
        /// </summary>
        public void GotoColumn(int column)
        {
            this._viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
        }

        public void GotoRow(int row)
        {
            this._viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
        }

        public void GotoCell(Cell cell)
        {
            this._viewGridModel.ScrollModelIntoView(cell);
        }

        /// <summary>
        /// Resets the grid model as DisposeObject does, but leaves the panels and subscriptions in
        /// place.
        /// </summary>
        public void DetachModel()
        {
            this._viewGridModel.ResetView();
        }

        /// <summary>
        /// Only the first attach loads defaults from user settings, so later re-attaches keep any
        /// changes made since. The settings store percentages, which are turned into fractions: the
        /// default 90 becomes 0.9 and 20 becomes 0.2.
        /// </summary>
        public void OnViewAttached()
        {
            if (this._attatchCount == 0)
            {
                this._viewGridModel.SetMaxColumnWidthPerc(this.AppFacilities.UserSettings.GetValue<double>("Appearance/Defaults/MaxColumnWidthPerc", 90) / 100);
                this._viewGridModel.SetMaxRowHeightPerc(this.AppFacilities.UserSettings.GetValue<double>("Appearance/Defaults/MaxRowHeightPerc", 20) / 100);
                this._viewGridModel.SetRowHeaderVisible(this.AppFacilities.UserSettings.GetValue<bool>("Appearance/Defaults/ShowRowNumbers", true));
                this._viewGridModel.RowNumberOffset = this.AppFacilities.UserSettings.GetValue<int>("Appearance/Defaults/RowNumberOffset", 1);
                this._viewGridModel.SetRowHeightMode(this.AppFacilities.UserSettings.GetValue<LineSizeMode>("Appearance/Defaults/DefaultLineSizeMode", LineSizeMode.FixedSize));
            }
            this._attatchCount++;
        }

        /// <summary>
        /// Empty; detaching changes no state here.
        /// </summary>
        public void OnViewDetaching()
        {
        }

        #endregion -------------------- IGridViewAction Implementation -------------------------

        #region -------------------- auto size functions  -------------------------

        /// <summary>
        /// Both paths ensure a selection exists, auto-size the columns and redraw, in that order.
        /// The inline path does this at once, and the other path queues it on the application
        /// dispatcher at Render priority.
        /// </summary>
        protected void RefreshAutoSize(bool inline, bool allColumns)
        {
            if (inline)
            {
                this.CheckSelection();
                this.AutoSizeColumns(allColumns);
                this.RedrawAll();
            }
            else
            {
                //Hack to overcome refresh issue (need to wait for drawing completion?)
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() =>
                {
                    this.CheckSelection();
                    this.AutoSizeColumns(allColumns);
                    this.RedrawAll();
                }));
            }
        }
        #endregion
        /// <summary>
        /// Trims the index through TrimIndex and assigns it through the setter, so a moved index
        /// deactivates and activates panels and sends the change messages.
        /// </summary>
        private void Panel_CheckIndex()
        {
            this.PanelIndex = this._activityPanels.TrimIndex(this._panelIndex);
        }

        /// <summary>
        /// An added panel always expands the area. When the collection becomes empty, the height
        /// and minimum go back to 75 and the exchange bag is cleared. Otherwise the minimum becomes
        /// the largest panel MinuminHeight and the stored height is raised to it if lower: panels
        /// with minimums of 75 and 120 and a stored 90 give 120.
        /// </summary>
        private void _activityPanels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                this.ActivityPanelCollapsed = false;
            }
            if (this._activityPanels.Count == 0)
            {
                this._minActivityPanelHeight = 75;
                this._intActivityPanelHeight = new GridLength(75d);
                this.PanelExchange?.Clear();
            }
            else
            {
                this._minActivityPanelHeight = this._activityPanels.Max(page => page.MinuminHeight);

                if (this._intActivityPanelHeight.Value < this._minActivityPanelHeight)
                {
                    this._intActivityPanelHeight = new GridLength(this._minActivityPanelHeight);
                }
            }
            // The index is trimmed after every change so it stays valid after removals; the
            // PanelIndex setter then sends its messages if the index moved. When the current panel
            // was removed and another took its index, the index is cleared first so that panel is
            // activated.
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex == this._panelIndex && this._activityPanels.IndexInRange(this._panelIndex))
            {
                var index = this._panelIndex;
                this._panelIndex = -1;
                this.PanelIndex = index;
            }
            else
            {
                this.Panel_CheckIndex();
            }
            // Both properties depend on the panel count and collapse state, so they are re-raised
            // after every collection change.
            this.RaisePropertyChanged("ActivityPanelVisible");
            this.RaisePropertyChanged("ActivityPanelHeight");
        }

        /// <summary>
        /// Empty hook; ActionExecution_Handler calls it with true on AsyncStart and false on
        /// AsyncComplete.
        /// </summary>
        protected virtual void OnAsyncAction(bool active)
        {

        }

        /// <summary>
        /// Messages from any sender other than this view's page return false unhandled. Messages
        /// from the page return true, even when the execution type is neither async start nor
        /// complete.
        /// </summary>
        private bool ActionExecution_Handler(object sender, MsgActionExecution message)
        {
            if (sender != this.DocumentPage)
            {
                return false;
            }
            switch (message.Execution)
            {
                case ExecutionType.AsyncStart:
                    this.OnAsyncAction(true);
                    break;
                case ExecutionType.AsyncComplete:
                    this.OnAsyncAction(false);
                    break;
            }
            return true;
        }
    }
}
