/*
 * Builds a row sort from the columns chosen in a column selector, plus a culture, a match-case
 * option and an ignore-symbols option, and sends it to the document page as a
 * CmdActionRowSortDirect. The constructor loads the saved options and points the selector at the
 * grid's columns and at the rows' current sort; disposal saves the options and detaches the
 * selector. CurrentSort is rebuilt only when the selector's ChangeCount differs from the cached
 * count, and the option setters force a rebuild by setting that count to -1. Around async actions,
 * selector updates are held and then released, and on completion the selector is reloaded if the
 * applied sort differs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;

using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Interface;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model;
using DataEdit.WPFGUI.ViewControl.LocalHelper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{

    public class PanelActivitySortModel
        : BasePanelActivityModel
    {
        #region Fields	
        private readonly ColumnSelectSortControlModel _columnSelectSort = new ColumnSelectSortControlModel();
        private readonly IColumnCollection? _sourceColumns;
        /// <summary>
        /// Cached sort, valid while _lastChangeCount equals the selector's ChangeCount.
        /// </summary>
        private RowSortEditable _rowSortCurrent = new(RowSort.Empty);
        /// <summary>
        /// The selector ChangeCount seen at the last rebuild; -1 marks the cache stale.
        /// </summary>
        private int _lastChangeCount = 0;
        private bool _matchCase;
        private bool _ignoreSymbols;
        /// <summary>
        /// The setter keeps this name and _ciSortRegion in step, storing the resolved culture's own
        /// name.
        /// </summary>
        private string _strSortRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciSortRegion = CultureInfo.CurrentCulture;
        private List<CultureInfo>? _listCultures = null;

        private RelayCommand? _cmdSort;
        #endregion // Fields

        #region Constructors		
        public PanelActivitySortModel(ZoneBase zoneParent, IDocumentView gridView)
            : base(zoneParent, gridView)
        {
            this.SettingsLoad();
            // This stays null if any link in the chain is null.
            this._sourceColumns = this.GridView?.DocumentView?.DataView.Columns;
            this._columnSelectSort.SourceColumns = this._sourceColumns;
            // The selector starts from the sort already applied to the rows, so the panel opens
            // showing the active sort.
            this._columnSelectSort.SetFrom(this.DocumentView?.DataView?.Rows.Sort);
            this._columnSelectSort.ViewColumnsSort.CollectionChanged += this.ViewColumnsSort_CollectionChanged;
            // Copies the grid's selected columns into the selector. The command is enabled only
            // when the view reports available columns; a null page counts as false.
            this._columnSelectSort.CommandSyncColumns = new RelayCommand(obj =>
            {
                this._columnSelectSort.UpdateSelection(this.DocumentPage?.ViewCurrent.SelectedColumnsIDs());
            }, obj =>
            {
                return this.DocumentPage?.ViewCurrent.HaveAvailableColumns() == true;
            });
            // Assigned through the setter, so a name that does not resolve falls back to the
            // current culture.
            this.SortRegionName = this.DocumentPage.DataDocument.DocumentRegionName;
            BaseCoreViewModel.InDesignMode();
        }
        protected override void DisposeObject()
        {
            // Options are saved while the fields still hold the user's choices, before the
            // selector is detached.
            this.SettingsSave();
            this._columnSelectSort.CommandSyncColumns = null;
            this._columnSelectSort.ViewColumnsSort.CollectionChanged -= this.ViewColumnsSort_CollectionChanged;
            BaseCoreViewModel.InDesignMode();
            base.DisposeObject();
        }

        #endregion // Constructors
        #region Properties			

        // OVERRIDES OF BasePanelActivityModel
        public override bool ShowClose => true;

        public override string Title => "Sort";
        public override ActivityPanelType PanelType => ActivityPanelType.Sort;
        public override int MinuminHeight => 200;
        public ColumnSelectSortControlModel ColumnsSelect => this._columnSelectSort;
        /// <summary>
        /// Rebuilds in the selector's order. For example, items A then B are appended with
        /// AddBottom as A, B. Region, case and symbol options are then copied in. The same instance
        /// is returned until ChangeCount moves or an option setter resets the count to -1.
        /// </summary>
        private RowSortEditable CurrentSort
        {
            get
            {
                if (this._lastChangeCount != this._columnSelectSort.ViewColumnsSort.ChangeCount)
                {
                    this._rowSortCurrent = new RowSortEditable(RowSort.Empty);

                    foreach (ColumnSortItem column in this._columnSelectSort.ViewColumnsSort.GetAllItems())
                    {
                        this._rowSortCurrent.AddBottom(column.SortColumn, column.SortType, column.Direction);
                    }
                    this._rowSortCurrent.SortRegionName = this._strSortRegion;
                    this._rowSortCurrent.MatchCase = this._matchCase;
                    this._rowSortCurrent.IgnoreSymbols = this._ignoreSymbols;
                    this._lastChangeCount = this._columnSelectSort.ViewColumnsSort.ChangeCount;
                }
                return this._rowSortCurrent;
            }
        }
        public string SortRegionName
        {
            get { return this._strSortRegion; }
            set
            {
                // When the name resolves, e.g. "en-us", the stored name becomes the culture's
                // Name, "en-US". A null or unknown name throws inside GetCultureInfo, and the
                // current culture is used instead.
                if (this.SetAndNotify(ref this._strSortRegion, value))
                {
                    try { this._ciSortRegion = CultureInfo.GetCultureInfo( value); }
                    catch (Exception) { this._ciSortRegion = CultureInfo.CurrentCulture; }
                    this._strSortRegion = this._ciSortRegion.Name;
                    // The sort cache is marked stale so the next CurrentSort carries the new
                    // region.
                    this._lastChangeCount = -1;
                }
            }
        }
        public CultureInfo SortRegion
        {
            get { return this._ciSortRegion; }
        }
        public List<CultureInfo> Cultures
        {
            get
            {
                if (this._listCultures == null)
                {
                    // Built on first access; it holds specific cultures only, such as en-US and
                    // not neutral en, ordered by CompareCultureByName.
                    this._listCultures = new (CultureInfo.GetCultures( CultureTypes.SpecificCultures));
                    this._listCultures.Sort(this.CompareCultureByName);
                }
                return this._listCultures;
            }
        }
        public bool MatchCase
        {
            get { return this._matchCase; }
            set
            {
                if (this.SetAndNotify(ref this._matchCase, value)) 
                    this._lastChangeCount = -1;
            }
        }
        public bool IgnoreSymbols
        {
            get { return this._ignoreSymbols; }
            set
            {
                if (this.SetAndNotify(ref this._ignoreSymbols, value)) 
                    this._lastChangeCount = -1;
            }
        }
        public ICommand CommandSort
        {
            get
            {
                // CommandRefresh shares _cmdSort, so both properties return one RelayCommand,
                // created by whichever is read first.
                return this._cmdSort ??= new RelayCommand(this.ActionSort, this.CanSort);
            }
        }
        public override ICommand? CommandUpdateAll { get { return null; } }
        public override ICommand? CommandRefresh
        {
            get
            {
                return this._cmdSort ??= new RelayCommand(this.ActionSort, this.CanSort);
            }
        }

        #endregion // Properties
        #region Functions			
        
        private void ActionSort(object objParam)
        {
            // Nothing runs when DocumentPage is null.
            this.DocumentPage?.ProcessCommandAction(
                new CmdActionRowSortDirect(),
                this.CurrentSort);
        }
        private bool CanSort(object objParam)
        {
            // Each query may rebuild CurrentSort if the selector changed since the last one.
            return CmdActionRowSortDirect.CanExecute(
                                    this.DocumentPage?.ActionContext,
                                    this.CurrentSort);
        }
        protected override void OnAsyncAction(DataEdit.WPFGUI.Messages.Constant.ExecutionType execution)
        {
            switch (execution)
            {
                case DataEdit.WPFGUI.Messages.Constant.ExecutionType.AsyncStart:
                    // Hold and release are paired across AsyncStart and AsyncComplete.
                    this._columnSelectSort.UpdatesHold();
                    break;

                case DataEdit.WPFGUI.Messages.Constant.ExecutionType.AsyncComplete:
                    this._columnSelectSort.UpdatesRelease();
                    break;

                case DataEdit.WPFGUI.Messages.Constant.ExecutionType.Complete:
                    // The check uses the cached _rowSortCurrent, not CurrentSort, so it does not
                    // trigger a rebuild. The selector is reloaded only when the applied sort is
                    // non-null and differs from the cache.
                    var sort = this.DocumentView?.DataView?.Rows.Sort;
                    if (sort != null
                        && !sort.Equals(this._rowSortCurrent))
                    {
                        _columnSelectSort.SetFrom(this.DocumentView?.DataView?.Rows.Sort);
                    }
                    break;
            }
            base.OnAsyncAction(execution);
        }

        public override void SaveState() { }
        public override void LoadState() { }

        private void ViewColumnsSort_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }
        private int CompareCultureByName(CultureInfo x, CultureInfo y)
        {
            // Ordinal comparison orders display names by character code rather than by culture
            // rules.
            return string.CompareOrdinal(x.DisplayName, y.DisplayName);
        }
        private void SettingsLoad()
        {
            // Defaults are match case off and ignore symbols on. The values go straight to the
            // fields, so no change notification fires and the cache is not marked stale.
            this._matchCase = this.ViewSettings.GetValue<bool>("MatchCase", false);
            this._ignoreSymbols = this.ViewSettings.GetValue<bool>("IgnoreSymbols", true);
        }
        private void SettingsSave()
        {
            // These keys must match the ones read in SettingsLoad.
            this.ViewSettings["MatchCase"] = this._matchCase;
            this.ViewSettings["IgnoreSymbols"] = this._ignoreSymbols;
        }
        #endregion // Functions
    } // MODEL
}
