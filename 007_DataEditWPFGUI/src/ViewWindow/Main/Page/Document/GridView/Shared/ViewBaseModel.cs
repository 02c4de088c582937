/*
 * Presents one document's data view as a spreadsheet-like grid and manages the activity panels
 * docked beneath it. The grid work goes through one live grid model, or through a read-only
 * snapshot of it while ShowSnapShot is active. Selection changes and panel activation are
 * broadcast through the zone and application mediators. When the zone changes, the panels move
 * with it, the current panel's registry entry moves, and the action-execution subscription is
 * re-registered. Adding or removing panels runs one collection handler that recomputes the panel
 * height limits and keeps PanelIndex pointing at a valid, active panel.
 */
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Interface;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Mapper;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Shared;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DataEdit.Engine.Actions.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using DataEdit.Engine.Document.DocumentViewRecord.Helper;
using WelmeLio.Core.MVVM.Helper;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared
{
    /// <summary>
    /// Derived classes supply the view type and the two record conversions; the protected
    /// ViewRecord_Apply* helpers give them the shared column, name and freeze handling.
    /// </summary>
    public abstract class ViewBaseModel<TView> : BaseComponentViewModel, IDocumentView, IPresenter where TView:class, IDataView
    {
        /// <summary>
        /// Located from the zone in OnZoneChanged and set to null in OnZoneChanging, so it is null
        /// while the model has no zone.
        /// </summary>
        private IPageContainer _documentContainer;
        private readonly IPageDocument _documentPage;
        /// <summary>
        /// Backs ShowView and decides whether the current panel is held in the zone registry, both
        /// on visibility changes and when a new zone is attached.
        /// </summary>
        private bool _isVisible;
        private readonly TView _viewCurrent;

        private readonly GridViewModel _viewGridModel = new GridViewModel();
        /// <summary>
        /// Non-null only between ShowSnapShot and CloseSnapShot; while set, GridView returns it
        /// instead of the live model.
        /// </summary>
        private GridSnapshotModel _viewSnapShotModel;
        private CellSelection _cellSelection = new CellSelection();
        /// <summary>
        /// -1 means no current panel; PanelCurrent returns null for any index outside the
        /// collection, not only -1.
        /// </summary>
        private int _panelIndex = -1;

        /// <summary>
        /// Counts OnViewAttached calls so that user defaults are applied to the grid model only on
        /// the first attach; nothing decrements it.
        /// </summary>
        private int _attatchCount;

        private CellRect _visibleRange;

        private readonly ActivityPanelModelCollection _activityPanels = new ActivityPanelModelCollection();
        /// <summary>
        /// Kept at or above _minActivityPanelHeight, which the collection handler raises to the
        /// tallest minimum of the open panels.
        /// </summary>
        private GridLength _intActivityPanelHeight = new GridLength(75);
        private int _minActivityPanelHeight = 75;
        private bool _readOnly;
        private bool _panelCollapsed = false;
        /// <summary>
        /// Created lazily by PanelExchange and cleared when the last panel is removed.
        /// </summary>
        private NameValueBagObject _panelExchange;

        public abstract DataViewType ViewType { get; }
        public abstract void Initialise(ViewSetRecordShared viewRecord);

        public abstract ViewSetRecordShared GetRecord();

        public ViewBaseModel(ZoneBase modelZone, IPageDocument document, TView viewCurrent) : base(modelZone)
        {
            _documentPage = document;
            _viewCurrent = viewCurrent;

            // Gives the grid model a back-reference to this view model, which it uses for
            // selection and panel queries.
            _viewGridModel.GridView = this;
     
            // Every add and remove runs the handler that fixes height limits and the current
            // index; the handler is unhooked in DisposeObject.
            _activityPanels.CollectionChanged += _activityPanels_CollectionChanged;
        }


        protected override void DisposeObject()
        {
            // Setting PanelIndex to -1 runs its setter, so the current panel is deactivated and
            // unregistered before the handler is unhooked and the collection cleared. Because the
            // handler is already gone, Clear raises no further index or height work.
            _viewGridModel.ResetView();

            PanelIndex = -1;

            _activityPanels.CollectionChanged -= _activityPanels_CollectionChanged;
            _activityPanels.Clear();


            base.DisposeObject();
        }
        #region Overrides of ViewModelZoned

        /// <summary>
        /// Runs while the old zone is still set: it removes the current panel from that registry
        /// and stops mediator delivery before the zone is replaced. It then detaches every panel
        /// from any zone.
        /// </summary>
        protected override void OnZoneChanging()
        {
            if (Zone != null)
            {
                Zone.Registery.Remove(PanelCurrent);

                Zone.Mediator.UnRegister(this);

                _documentContainer = null;
            }

            foreach (var item in _activityPanels.Cast<BaseComponentViewModel>())
            {
                item.MoveZone(null);
            }

            base.OnZoneChanging();
        }


        /// <summary>
        /// Moves the panels into the new zone first, so they are zoned before the current panel is
        /// re-registered. The current panel goes back into the registry only when the view is
        /// shown.
        /// </summary>
        protected override void OnZoneChanged()
        {


            foreach (var item in _activityPanels.Cast<BaseComponentViewModel>())
            {
                item.MoveZone(Zone);
            }

            if (Zone != null)
            {
                Zone.Mediator.Register<MsgActionExecution>(this, ActionExecution_Handler);
                _documentContainer = Zone.Locate<IPageContainer>();

                if (_isVisible)
                {
                    Zone.Registery.Add(PanelCurrent);
                }
            }


            base.OnZoneChanged();
        }
        #endregion

        public TView DocumentView => _viewCurrent;

        /// <summary>
        /// A live snapshot takes precedence; ShowSnapShot and CloseSnapShot raise a GridView change
        /// so bindings switch between the two.
        /// </summary>
        public TextGridModelSimple GridView => (_viewSnapShotModel as TextGridModelSimple) ?? _viewGridModel;


        #region Implementation of IPresenter

        IDataView IPresenter.DocumentView => _viewCurrent;

        #endregion
        #region Implementation of IDocumentView

        public string Title => _viewCurrent.TypeName;

        /// <summary>
        /// A change adds or removes the current panel in the zone registry; the setter uses Zone
        /// directly, so it relies on a zone being attached.
        /// </summary>
        public bool ShowView
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (SetAndNotify(ref _isVisible, value))
                {
                    if (_isVisible)
                    {
                        Zone.Registery.Add(PanelCurrent);
                    }
                    else
                    {
                        Zone.Registery.Remove(PanelCurrent);
                    }
                }
            }
        }

        public IPageContainer DocumentContainer => _documentContainer;

        public IPageDocument DocumentPage => _documentPage;

        public int RowNumberOffset
        {
            get
            {
                return _viewGridModel.RowNumberOffset;
            }
            set
            {
                _viewGridModel.RowNumberOffset = value;
            }
        }


        /// <summary>
        /// The order matters. The old panel is deactivated and unregistered before the index moves,
        /// and the new one is registered and activated after. Notifications and the OnPanelChanged
        /// hook follow, then a grid refresh and an app-wide MsgActivateArea only when a panel is
        /// current. Example: moving from 0 to 1 with two panels deactivates panel 0, activates
        /// panel 1 and broadcasts; moving to -1 only deactivates.
        /// </summary>
        public int PanelIndex
        {
            get
            {
                return _panelIndex;
            }
            set
            {
                if (_panelIndex != value)
                {
                    if (PanelCurrent != null)
                    {
                        PanelCurrent.IsActive = false;
                        Zone.Registery.Remove(PanelCurrent);
                    }

                    _panelIndex = value;

                    if (PanelCurrent != null)
                    {
                        Zone.Registery.Add(PanelCurrent);
                        PanelCurrent.IsActive = true;
                    }

                    RaisePropertyChanged("PanelIndex");
                    RaisePropertyChanged("PanelCurrent");

                    OnPanelChanged();

                    if (PanelCurrent != null)
                    {
                        GridView.NotifyRefresh();

                        ZoneApplication.Current.Mediator.SendAll<MsgActivateArea>(this,
                            () =>new MsgActivateArea(Engine.Actions.Constant.Execution.ActivationArea.ActivityPanel));

                    }
                }
            }
        }

        public ActivityPanelModelCollection ActivityPanels
        {
            get{
                return _activityPanels;
            }
        }
       

        public IActivityPanel PanelCurrent
        {
            get
            {
                if (_activityPanels.IndexInRange(_panelIndex))
                {
                    return _activityPanels[_panelIndex];
                }
                return null;
            }
        }

        public IActivityPanelNavigable PanelCurrentNavigable => PanelCurrent as IActivityPanelNavigable;

        public bool ActivityPanelVisible
        {
            get
            {
                return _activityPanels.Count > 0;
            }
        }

        /// <summary>
        /// Auto lets the layout row shrink to its content when there are no panels or they are
        /// collapsed; otherwise the stored height is used. The setter ignores values while no
        /// panels exist and clamps to the range from the minimum to 550. Example: with a minimum of
        /// 75, 40 becomes 75 and 600 becomes 550.
        /// </summary>
        public GridLength ActivityPanelHeight
        {
            get
            {
                if (_activityPanels.Count == 0)
                {
                    return GridLength.Auto;
                }
                if (_panelCollapsed)
                {
                    return GridLength.Auto;
                }
                return _intActivityPanelHeight;
            }
            set
            {
                if (_activityPanels.Count == 0)
                {
                    return;
                }
                if (value.Value < _minActivityPanelHeight)
                {
                    value = new GridLength(_minActivityPanelHeight);
                }
                if (value.Value > 550)
                {
                    value = new GridLength(550);
                }
                SetAndNotify(ref _intActivityPanelHeight, value, "ActivityPanelHeight");
            }
        }

        public int ColumnWidthChangeCount
        {
            get
            {
                return _viewGridModel.ColumnWidthChangeCount;
            }
        }

        /// <summary>
        /// Expanded and Height both derive from this flag, so both are re-raised on a change.
        /// </summary>
        public bool ActivityPanelCollapsed
        {
            get{
                return _panelCollapsed;
            }
            set{
                if (SetAndNotify(ref _panelCollapsed, value))
                {
                    RaisePropertyChanged("ActivityPanelExpanded");
                    RaisePropertyChanged("ActivityPanelHeight");
                }
            }
        }
        public bool ActivityPanelExpanded
        {
            get
            {
                return !_panelCollapsed;
            }
        }

        /// <summary>
        /// Null is ignored. Any other value is first checked against the current data view, and the
        /// result is what gets stored and compared. A real change broadcasts MsgSelectionChange in
        /// the zone and refreshes the container status, so a zone and container must be present.
        /// </summary>
        public CellSelection Selection
        {
            get{
                return _cellSelection;
            }
            set{
                if (value == null)
                {
                    return;
                }

                value = value.CheckSelection(DocumentView?.DataView);

                if (SetAndNotify(ref _cellSelection, value))
                {
                    Zone.Mediator.SendAll(this, () => new MsgSelectionChange(ChangeType.Changed));
                    DocumentContainer.UpdateStatus();
                }
            }
        }

        public CellRect VisibleRange
        {
            get{
                return _visibleRange;
            }
            set
            {
                SetAndNotify(ref _visibleRange, value);
            }
        }

        public bool ReadOnly
        {
            get{
                return _readOnly;
            }
            set
            {
                SetAndNotify(ref _readOnly, value);
            }
        }

        public bool IsProcessing => _documentPage.IsProcessing;

        public int? TopVisibleRow => _viewGridModel.GetTopRowVisible();

        public int? BottomVisibleRow => _viewGridModel.GetBottomRowVisible();

        public int? FrozenColumn => _viewGridModel.GetFrozenColumns();

        public int? FrozenRow => _viewGridModel.GetFrozenRows();

        public PresentEffectCollection GridHeaderEffects => _viewGridModel.GridHeaderEffects;

        public bool IsEditorVisible => _viewGridModel.IsEditing;


        public PresentEffectCollection ColumnHeaderEffects => _viewGridModel.ColumnHeaderEffects;

        public PresentEffectCollection RowHeaderEffects => _viewGridModel.RowHeaderEffects;

        public PresentEffectCollection CellEffects => _viewGridModel.CellEffects;

        /// <summary>
        /// The first access creates the bag, so callers, including the ?. in the collection
        /// handler, always receive an instance.
        /// </summary>
        public NameValueBagObject PanelExchange => _panelExchange ?? (_panelExchange = new NameValueBagObject());

        protected internal virtual void OnNameChanged()
        {
          
        }
        /// <summary>
        /// Called from the PanelIndex setter after the index and property notifications, and before
        /// the grid refresh.
        /// </summary>
        protected internal virtual void OnPanelChanged()
        {

        }

        public ICommand CommandPanelCollapse => _cmdPanelCollapse ?? (_cmdPanelCollapse = new RelayCommand(ActionPanelColapse, CanPanelColapse));

        private RelayCommand _cmdPanelCollapse;
        private RelayCommand _cmdPanelClose;

        /// <summary>
        /// The parameter "open" always expands the panel; any other parameter toggles it. Example:
        /// collapsed with "open" gives expanded, and expanded with no parameter gives collapsed.
        /// </summary>
        private void ActionPanelColapse(object objParams)
        {
            var p = objParams.GetParameter(string.Empty);

            var col = !ActivityPanelCollapsed;

            if (p == "open")
            {
                col = false;
            }

            ActivityPanelCollapsed = col;
        }

        private bool CanPanelColapse(object objParams)
        {
            return true;
        }

        public ICommand CommandPanelClose => _cmdPanelClose ?? (_cmdPanelClose = new RelayCommand(ActionPanelClose, CanPanelClose));

        /// <summary>
        /// Removing the panel runs the collection handler, which deactivates it if it was current
        /// and chooses a new index.
        /// </summary>
        private void ActionPanelClose(object objParams)
        {
            var act = objParams as IActivityPanel;

            if (act != null)
            {
                _activityPanels.Remove(act);
            }
        }

        /// <summary>
        /// Disabled for anything that is not a panel, and for panels whose ShowClose is false.
        /// </summary>
        private bool CanPanelClose(object objParams)
        {
            var act = objParams as IActivityPanel;

            if (act == null)
            {
                return false;
            }

            return act.ShowClose;
        }






        #endregion



        /// <summary>
        /// The column records are applied to the data view first, so the arrangement notice and
        /// CompileSizes see the new column order. Widths and frozen columns are applied only
        /// afterwards.
        /// </summary>
        public void ApplyLayout(ViewLayoutRecord columnLayouts)
        {
            columnLayouts.Columns.ApplyTo(DocumentView.DataView);

            _viewGridModel.NotifyColumnArrangeChanged();

            _viewGridModel.ManualSizeColumns(columnLayouts.Columns.CompileSizes(DocumentView.DataView.ViewColumns));

            ColumnsFreeze(columnLayouts.FrozenColumn);
        }

        /// <summary>
        /// Column records are built from the data view's current columns, then overwritten with the
        /// sizes the grid model holds.
        /// </summary>
        public ViewLayoutRecord GetLayout()
        {
            var rc = new ViewLayoutRecord {FrozenColumn = FrozenColumn,};

            rc.Columns.Load(DocumentView.DataView.ViewColumns.Select(col=>new ColumnViewRecord(col)));

            rc.Columns.UpdateFrom(_viewGridModel);

            return rc;
        }
        


        #region Actions

        /// <summary>
        /// Virtual; the base version only asks the data view to refresh its own state.
        /// </summary>
        public virtual void UpdateStatus()
        {
             _viewCurrent.UpdateState();
        }

        /// <summary>
        /// Pushes a stored record into the view: columns, manual name and frozen rows and columns.
        /// A null record does nothing and returns null. Unlike ApplyLayout, no column sizing or
        /// arrangement notice is applied.
        /// </summary>
        protected ViewSetRecordShared ViewRecord_ApplyRecord(ViewSetRecordShared viewRecord)
        {
            if (viewRecord == null) return null;

            viewRecord.Columns.ApplyTo(DocumentView.DataView);

            DocumentView.ManualName = viewRecord.ManualName;

            ColumnsFreeze(viewRecord.FrozenColumn);
            RowsFreeze(viewRecord.FrozenRow);

            return viewRecord;
        }


        /// <summary>
        /// The reverse of ViewRecord_ApplyRecord: it copies the presenter's current state into the
        /// record and returns the same instance for chaining.
        /// </summary>
        protected ViewSetRecordShared ViewRecord_ApplyPresenter(ViewSetRecordShared viewRecord)
        {
            if (viewRecord == null) return null;

            viewRecord.ManualName = DocumentView.ManualName;
            viewRecord.Description = DocumentView.Description;

            viewRecord.FrozenColumn = FrozenColumn;
            viewRecord.FrozenRow = FrozenRow;

            viewRecord.Columns.Load(DocumentView.DataView.ViewColumns.Select(col=>new ColumnViewRecord(col)));

            return viewRecord;
        }
        #endregion
        #region cell

        /// <summary>
        /// Starts at the top-left cell of the current selection; empty bounds give null rather than
        /// an iterator.
        /// </summary>
        public ICellIterator CreateCellIterator(CellRect bounds, bool wrap)
        {
            if (bounds.IsEmpty()) return null;
            return CreateCellIterator(bounds, _cellSelection.Bounds.TopLeftCell(), wrap);
        }

        /// <summary>
        /// When whole columns are selected or the view has no rows, the start is row -1 of the
        /// selection's left column, not a data cell. Only the width of the bounds is checked here,
        /// not the height.
        /// </summary>
        public ICellIterator CreateCellColumnIterator(CellRect bounds, bool wrap)
        {
            if (bounds.Width == 0) return null;

            Cell pos;
            if (_cellSelection.IsColumns() || _viewCurrent.DataView.Rows.Count == 0)
            {
                pos = new Cell(_cellSelection.Bounds.LeftColumn, -1);
            }
            else
            {
                pos = _cellSelection.Bounds.TopLeftCell();
            }

            return CreateCellColumnIterator(bounds, pos, wrap);
        }

        /// <summary>
        /// Uses the same start rule as CreateCellColumnIterator, but builds a ColumnIterator.
        /// </summary>
        public ICellIterator CreateColumnIterator(CellRect bounds, bool wrap)
        {
            if (bounds.Width == 0) return null;

            Cell pos;
            if (_cellSelection.IsColumns() || _viewCurrent.DataView.Rows.Count == 0)
            {
                pos = new Cell(_cellSelection.Bounds.LeftColumn, -1);
            }
            else
            {
                pos = _cellSelection.Bounds.TopLeftCell();
            }

            return CreateColumnIterator(bounds, pos, wrap);
        }


        public ICellIterator CreateCellIterator(CellRect bounds, Cell position, bool wrap)
        {
            if (bounds.IsEmpty()) return null;

            // The bounds are clipped to the data view, but the start position is passed through
            // unclipped.
            bounds = bounds.ClipTo(_viewCurrent.DataView);

            var iterator = new CellIterator(bounds)
            {
                Position = position,
                Wrap = wrap,
            };

            return iterator;
        }

        public ICellIterator CreateCellColumnIterator(CellRect bounds, Cell position, bool wrap )
        {
            if (bounds.Width == 0) return null;

            // Only zero width is rejected before clipping, so bounds with no rows still produce an
            // iterator.
            bounds = bounds.ClipTo(_viewCurrent.DataView);

            var result = new CellColumnIterator(bounds)
            {
                Position = position,
                Wrap = wrap,
            };
            return result;
        }

        public ICellIterator CreateColumnIterator(CellRect bounds, Cell position, bool wrap)
        {
            if (bounds.Width == 0) return null;

            bounds = bounds.ClipTo(_viewCurrent.DataView);

            var result = new ColumnIterator(bounds)
            {
                Position = position,
                Wrap = wrap,
            };

            return result;
        }


        #endregion

        #region Shot
        /// <summary>
        /// Freezes a window of rows around the visible range: it starts two screen heights above
        /// the top row and spans five. Example: a top row of 100 with a height of 20 gives a start
        /// of 60 and 100 rows; a top row of 10 gives a start of -30, which is passed through as is.
        /// Returns false when a snapshot already exists.
        /// </summary>
        public bool ShowSnapShot()
        {
            if(_viewSnapShotModel == null)
            {
                _viewSnapShotModel = new GridSnapshotModel(_viewGridModel, _visibleRange.TopRow - (_visibleRange.Height * 2), _visibleRange.Height * 5);
                RaisePropertyChanged("GridView");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dropping the snapshot makes GridView fall back to the live model; returns false when
        /// none was shown.
        /// </summary>
        public bool CloseSnapShot()
        {
            if (_viewSnapShotModel != null)
            {
                _viewSnapShotModel = null;
                RaisePropertyChanged("GridView");
                return true;
            }
            return false;
        }
        #endregion

        #region Activity Panel

        /// <summary>
        /// The collection either finds an existing panel of this type or builds one through the
        /// factory, bound to this zone and view model. Any index other than -1 becomes the current
        /// panel.
        /// </summary>
        public void ShowActivityPanel(ActivityPanelType panelType)
        {
            var index = _activityPanels.ShowActivity(panelType, pt=> ActivityPanelMapper.CreatePanelViewModel(pt, Zone,this));

            if (index != -1)
            {
                PanelIndex = index;
            }
        }

        public bool CanShowActivityPanel(ActivityPanelType panelType)
        {
            return true;
        }

        
        /// <summary>
        /// Panels that implement IActivityPanelView cannot be closed this way, so null is returned.
        /// Otherwise the current panel is removed and its type returned; the collection handler
        /// then picks the new current index.
        /// </summary>
        public ActivityPanelType? CloseCurrentActivityPanel()
        {
            if (PanelCurrent is IActivityPanelView) return null;

            var index = PanelIndex;

            if (_activityPanels.IndexInRange(index))
            {
                var type = _activityPanels[index].PanelType;
                _activityPanels.RemoveAt(index);
                return type;
            }
            return null;
        }

        public bool CanCloseCurrentActivityPanel()
        {
            if (PanelCurrent is IActivityPanelView) return false;
            return _activityPanels.IndexInRange(PanelIndex);
        }


        /// <summary>
        /// Removes the panel at the index FindType reports; -1 means no panel of that type, and
        /// nothing happens.
        /// </summary>
        public void CloseActivityPanel(ActivityPanelType panelType)
        {
            var index = _activityPanels.FindType(panelType, out _);

            if (index != -1)
            {
                _activityPanels.RemoveAt(index);
            }
        }
        public bool CanCloseActivityPanel(ActivityPanelType panelType)
        {

            var index = _activityPanels.FindType(panelType, out _);

            return index != -1;
        }


        /// <summary>
        /// Adding any panel re-expands the area. The height fields are set directly and announced
        /// once at the end. Example: panels with minimums 75 and 120 raise the minimum to 120, and
        /// a stored height of 75 is lifted to 120.
        /// </summary>
        private void _activityPanels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                ActivityPanelCollapsed = false;
            }
            if (_activityPanels.Count == 0)
            {
                _minActivityPanelHeight = 75;
                _intActivityPanelHeight = new GridLength(75);
                PanelExchange?.Clear();
            }
            else
            {
                _minActivityPanelHeight = _activityPanels.Max(page => page.MinuminHeight);
                if (_intActivityPanelHeight.Value < _minActivityPanelHeight)
                {
                    _intActivityPanelHeight = new GridLength(_minActivityPanelHeight);
                }
            }
            var index = _panelIndex;
            // When the current panel itself was removed, PanelCurrent already refers to whatever
            // now sits at that index, so the removed panel is deactivated and unregistered
            // directly. _panelIndex is then forced to differ from the trimmed target, so the
            // setter runs. Example: removing current panel 1 of 3 leaves index 1 in range, sets
            // the field to -1, and then activates the panel that slid into slot 1.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove && e.OldStartingIndex == index && e.OldItems?[0] is IActivityPanel removed)
            {
                removed.IsActive = false;
                Zone.Registery.Remove(removed);
                _panelIndex = _activityPanels.IndexInRange(index) ? -1 : index;
                PanelIndex = _activityPanels.TrimIndex(index);
            }
            else
            {
                // Any other change only re-trims the index; the setter does nothing when the
                // trimmed index is unchanged.
                Panel_CheckIndex();
            }

            // Both properties depend on the panel count.
            RaisePropertyChanged("ActivityPanelVisible");
            RaisePropertyChanged("ActivityPanelHeight");
        }


        #endregion
        #region Engine Actions
        /// <summary>
        /// Forwarded to the grid model; it pairs with ReleaseNotify, whose result is passed back to
        /// the caller.
        /// </summary>
        public void HoldNotify()
        {
            _viewGridModel.HoldNotify();
        }

        public bool ReleaseNotify()
        {
            return _viewGridModel.ReleaseNotify();
        }

        public bool SetRowHeaderVisible(bool visible)
        {
            return _viewGridModel.SetRowHeaderVisible(visible);
        }

        public bool GetRowHeaderVisible()
        {
            return _viewGridModel.GetRowHeaderVisible();
        }

        public bool SetMaxColumnWidthPerc(double maxWidthPerc)
        {
            return _viewGridModel.SetMaxColumnWidthPerc(maxWidthPerc);
        }

        public double GetMaxColumnWidthPerc()
        {
            return _viewGridModel.GetMaxColumnWidthPerc();
        }
        
        public bool SetMaxRowHeightPerc(double maxHeightPerc)
        {
            return _viewGridModel.SetMaxRowHeightPerc(maxHeightPerc);
        }
        public double GetMaxRowHeightPerc()
        {
            return _viewGridModel.GetMaxRowHeightPerc();
        }

        public void AutoSizeColumns(bool allColumns)
        {
            _viewGridModel.AutoSizeColumns(allColumns);
        }

        public void AutoSizeRows()
        {
            _viewGridModel.AutoSizeRows();
        }

        public void RedrawAll()
        {
            _viewGridModel.InvalidateAll();
        }

        public void SelectColumns(int column, int count)
        {
            Selection = CellSelection.ColumnRange(column, count);
        }

        public void SelectRows(int row, int count)
        {
            Selection = CellSelection.RowRange(row, count);
        }

        public void SelectCells(CellRect cellRect)
        {
            Selection = CellSelection.CellRange(cellRect);
        }
        public void SelectAll(bool select)
        {
            Selection = CellSelection.AllRange(select);
        }

        /// <summary>
        /// An empty selection becomes cell (0,0) through the Selection setter, so the usual change
        /// message and status update follow.
        /// </summary>
        public void CheckSelection()
        {
            if (_cellSelection.IsEmpty())
            {
                Selection = CellSelection.FromCell(0, 0);
            }
        }
        public void ShowColumnEditor()
        {
            _viewGridModel.ShowColumnEditor();
        }

        public void ShowCellEditor(bool overWrite)
        {
            _viewGridModel.ShowCellEditor(overWrite);
        }

        public void HideCellEditor(bool overWrite)
        {
            _viewGridModel.HideEditor(overWrite);
        }



        public bool SetRowHeightMode(LineSizeMode lineSizeMode)
        {
            return _viewGridModel.SetRowHeightMode(lineSizeMode);
        }

        public LineSizeMode GetRowHeightMode()
        {
            return _viewGridModel.GetRowHeightMode();
        }


        public double GetBaseFontSizePoints()
        {
            // Falls back to 11 points when there is no page or no main font information.
            return _documentPage?.GridMainFontInfo?.Size ?? 11;
        }

        public bool SetFontSizePoints(double newFontSize)
        {
            return _viewGridModel.SetFontSizePoints(newFontSize);
        }

        public double GetFontSizePoints()
        {
            return _viewGridModel.GetFontSizePoints();
        }


        public bool SetFontSize(double newFontSize)
        {
            return _viewGridModel.SetFontSize(newFontSize);
        }

        public double GetFontSize()
        {
            return _viewGridModel.GetFontSize();
        }

        /// <summary>
        /// A null value is passed through to the grid model unchanged.
        /// </summary>
        public void ColumnsFreeze(int? column)
        {
            _viewGridModel.SetFrozenColumn(column);
        }

        public void RowsFreeze(int? row)
        {
            _viewGridModel.SetFrozenRow(row);
        }

        public void GotoColumn(int column)
        {
            // Column and row targets are turned into cells with Cell.ColumnCell and Cell.RowCell
            // before being scrolled into view.
            _viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
        }

        public void GotoRow(int row)
        {
            _viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
        }

        public void GotoCell(Cell cell)
        {
            _viewGridModel.ScrollModelIntoView(cell);
        }







        #endregion
        #region Helpers

        /// <summary>
        /// Resets only the grid model's view state; panels, selection and snapshot are left as they
        /// are.
        /// </summary>
        public void DetachModel()
        {
            _viewGridModel.ResetView();  
        }


        public void OnViewAttached()
        {
            // User settings store the percentages as 0 to 100, and the grid model takes fractions,
            // so 90 becomes 0.9. Later attaches leave any changes made since the first attach in
            // place.
            if (_attatchCount == 0)
            {
                _viewGridModel.SetMaxColumnWidthPerc(AppFacilities.UserSettings.GetValue("Appearance/Defaults/MaxColumnWidthPerc", 90.0) / 100.0);
                _viewGridModel.SetMaxRowHeightPerc(AppFacilities.UserSettings.GetValue("Appearance/Defaults/MaxRowHeightPerc", 20.0) / 100.0);

                _viewGridModel.SetRowHeaderVisible(AppFacilities.UserSettings.GetValue("Appearance/Defaults/ShowRowNumbers", true));

                _viewGridModel.RowNumberOffset = AppFacilities.UserSettings.GetValue("Appearance/Defaults/RowNumberOffset", 1);
                _viewGridModel.SetRowHeightMode(AppFacilities.UserSettings.GetValue("Appearance/Defaults/DefaultLineSizeMode", LineSizeMode.AutoFit));
            }
            _attatchCount++;
        }

        /// <summary>
        /// Does nothing and does not decrement _attatchCount, so defaults are never re-applied on a
        /// later attach.
        /// </summary>
        public void OnViewDetaching()
        {

        }


        /// <summary>
        /// When inline is false, the same steps are queued on the application dispatcher at Render
        /// priority instead of running now. The selection is made non-empty before auto-sizing in
        /// both paths.
        /// </summary>
        protected void RefreshAutoSize(bool inline, bool allColumns)
        {
            if (inline)
            {
                CheckSelection();
                AutoSizeColumns(allColumns);
                RedrawAll();
                return;
            }
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                CheckSelection();
                AutoSizeColumns(allColumns);
                RedrawAll();
            }));
        }

        /// <summary>
        /// Re-clamps the current index; the PanelIndex setter only acts if trimming changed it.
        /// </summary>
        private void Panel_CheckIndex()
        {
            PanelIndex = _activityPanels.TrimIndex(_panelIndex);
        }

        /// <summary>
        /// Called with true when the owning page starts an async action and false when it
        /// completes.
        /// </summary>
        protected virtual void OnAsyncAction(bool active)
        {

        }

        private bool ActionExecution_Handler(object sender, MsgActionExecution message)
        {
            // Messages from any sender other than this view's own document page are reported as
            // unhandled. Other execution types are ignored but still return true.
            if (sender != DocumentPage) return false;

            switch (message.Execution)
            {
                case ExecutionType.AsyncStart:
                    OnAsyncAction(true);
                    break;
                case ExecutionType.AsyncComplete:
                    OnAsyncAction(false);
                    break;
            }
            return true;
        }


        #endregion



    }
}
