/*
 * Provides a WPF panel and its view model that build a multi-column row sort and apply it to the
 * document. At construction the model seeds a column-select-sort control model from the document's
 * current row sort. When read, CurrentSort rebuilds a RowSortEditable from that control's item
 * list if the list's change count differs from the last one seen. The Sort command passes that
 * sort to a direct row-sort action. The match-case and ignore-symbols options are read from view
 * settings in the constructor and written back on disposal. When an async action completes, the
 * column list is refreshed from the document if the sort there differs from the last one built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort;
using DataEdit.WPFGUI.ViewControl.ColumnSelectSort.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
	/// <summary>
	/// Interaction logic for PanelActivitySort.xaml
	/// </summary>
	public partial class PanelActivitySort : UserControl
	{
		///===========================================================================
		/// <summary>  Constructor for this WPF UserControl object. </summary>
		///===========================================================================
		public PanelActivitySort() {
			this.InitializeComponent();
		}

		///===========================================================================
		/// <summary>  /// Gets the view model (same as DataContext, but strongly typed. </summary>
		///	/// <value>	The view model object (DataContext). </value>
		///===========================================================================
		public PanelActivitySortModel ViewModel => this.DataContext as PanelActivitySortModel;
	}

	///===========================================================================
	/// <summary>	The ViewModel data for the <see cref="PanelActivitySort" /> view. </summary>
	///===========================================================================
	public class PanelActivitySortModel : BasePanelActivityModel
	{
		///===========================================================================
		/// <summary>	Constructor for Current Page View ViewModel object. </summary>
		///===========================================================================
		public PanelActivitySortModel(IDocumentView gridView) : base(gridView) {
			// Loads the saved options straight into the backing fields, so no change notification
			// is raised and the cached sort is not invalidated here.
			SettingsLoad();

			// If GridView is null the null-conditional chain leaves the columns null, but a
			// non-null GridView that does not implement IDataPresenter makes the cast throw.
			_sourceColumns = ((IDataPresenter) GridView)?.DocumentView?.DataView.Columns;
			_columnSelectSort.SourceColumns = _sourceColumns;

			// Seeds the column list from the sort already applied to the document's rows, so the
			// panel opens showing that sort.
			_columnSelectSort.SetFrom(this.DocumentView?.DataView?.Rows.Sort);

			_columnSelectSort.ViewColumnsSort.CollectionChanged += ViewColumnsSort_CollectionChanged;
		    // The sync command replaces the selection with the columns selected in the current
		    // view. It is enabled only while that view has available columns.
		    _columnSelectSort.CommandSyncColumns = new RelayCommand(o => _columnSelectSort.UpdateSelection(PresenterHelper.SelectedColumnsIDs(DocumentPage?.ViewCurrent)), o => PresenterHelper.HaveAvailableColumns(DocumentPage?.ViewCurrent));

		    // Assigning through the property resolves the name to a culture and invalidates the
		    // cached sort when the name differs from the current one.
		    SortRegionName = DocumentPage.DataDocument.DocumentRegion.Name;

			EnvironmentHelper.InDesignMode();
		}

		/// <summary>
		/// Saves the options, then detaches the sync command and the collection handler before base
		/// disposal, so the control model no longer refers to this panel.
		/// </summary>
		protected override void DisposeObject() {
			SettingsSave();

		    _columnSelectSort.CommandSyncColumns = null;
		    _columnSelectSort.ViewColumnsSort.CollectionChanged -= ViewColumnsSort_CollectionChanged;
			EnvironmentHelper.InDesignMode();
			base.DisposeObject();
		}


		public override bool ShowClose => true;

		public override string Title => "Sort";

		public override ActivityPanelType PanelType => ActivityPanelType.Sort;

		public override int MinuminHeight => 200;

		public ColumnSelectSortControlModel ColumnsSelect => _columnSelectSort;

		private readonly IColumnCollection _sourceColumns;
		private int _lastChangeCount = 0;


	    /// <summary>
	    /// Rebuilds the sort only when the column list's change count differs from the last one
	    /// recorded; setting _lastChangeCount to -1 forces a rebuild on the next read. Items are
	    /// appended in list order, so the first becomes the primary key. For example, items A
	    /// ascending then B descending give a sort on A, then on B within equal A values.
	    /// </summary>
	    private RowSortEditable CurrentSort {
	        get {
	            if (_lastChangeCount != _columnSelectSort.ViewColumnsSort.ChangeCount) {
	                _rowSortCurrent = new RowSortEditable(RowSort.Empty);
	                foreach (ColumnSortItem item in _columnSelectSort.ViewColumnsSort.GetAllItems()) {
                        _rowSortCurrent.AddBottom(item.SortColumn, item.SortType, item.Direction);
	                }

	                _rowSortCurrent.SortRegionName = _strSortRegion;
	                _rowSortCurrent.MatchCase = _matchCase;
	                _rowSortCurrent.IgnoreSymbols = _ignoreSymbols;


                    // Recorded after the rebuild, so later reads return the same object until the
                    // list or an option changes.
                    _lastChangeCount = _columnSelectSort.ViewColumnsSort.ChangeCount;
	            }
                    
                return _rowSortCurrent;
	        }
	    }

	    private RowSortEditable _rowSortCurrent = new RowSortEditable(RowSort.Empty);
	    private string _strSortRegion = CultureInfo.CurrentCulture.Name;
        private CultureInfo _ciSortRegion = CultureInfo.CurrentCulture;

        /// <summary>
        /// A name that GetCultureInfo rejects falls back to the current culture. The stored name is
        /// then replaced with the resolved culture's name, so after a change the field holds the
        /// name of the culture actually used.
        /// </summary>
        public string SortRegionName {
	        get { return _strSortRegion; }
	        set {
	            if (this.SetAndNotify(ref _strSortRegion, value)) {
	                try {
	                    _ciSortRegion = CultureInfo.GetCultureInfo(value);
	                }
	                catch (Exception e) {
	                    _ciSortRegion = CultureInfo.CurrentCulture;
	                }
	                _strSortRegion = _ciSortRegion.Name;

	                _lastChangeCount = -1;
	            }
	        }
	    }

	    public CultureInfo SortRegion => _ciSortRegion;

	    List<CultureInfo> _listCultures;

	    /// <summary>
	    /// Built once on first read from the specific cultures, sorted ordinally by display name,
	    /// then reused.
	    /// </summary>
	    public List<CultureInfo> Cultures {
	        get {
	            if (_listCultures == null) {
	                _listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
	                _listCultures.Sort(CompareCultureByName);
	            }

	            return _listCultures;
	        }
	    }

	    bool _matchCase = false;
	    bool _ignoreSymbols = false;

        /// <summary>
        /// Both option setters invalidate the cached sort only when SetAndNotify reports an actual
        /// change.
        /// </summary>
        public bool MatchCase {
	        get { return _matchCase; }
	        set {
	            if (this.SetAndNotify(ref _matchCase, value)) {
                    _lastChangeCount = -1;
	            }
            }
	    }

	    public bool IgnoreSymbols {
	        get { return _ignoreSymbols; }
	        set {
	            if (this.SetAndNotify(ref _ignoreSymbols, value)) {
	                _lastChangeCount = -1;
	            }
            }
	    }

        readonly ColumnSelectSortControlModel _columnSelectSort = new ColumnSelectSortControlModel();

		RelayCommand _cmdSort = null;

	    public System.Windows.Input.ICommand CommandSort {
	        get {
	            // CommandSort and CommandRefresh share one lazily created command, so whichever is
	            // read first creates it.
	            return _cmdSort ?? (_cmdSort = new RelayCommand(ActionSort, CanSort));
	        }
	    }

	    public override System.Windows.Input.ICommand CommandUpdateAll => null;

	    public override System.Windows.Input.ICommand CommandRefresh {
	        get {
	            return _cmdSort ?? (_cmdSort = new RelayCommand(ActionSort, CanSort));
	        }
	    }

	    /// <summary>
	    /// Reading CurrentSort here rebuilds the sort first if the column list or an option changed
	    /// since the last build.
	    /// </summary>
	    private void ActionSort(object objParam) {
            DocumentPage?.ProcessCommandAction(new CmdActionRowSortDirect(), CurrentSort);
	    }

	    /// <summary>
	    /// Asks the action type whether the current sort can run in the page's action context; this
	    /// read may also rebuild the cached sort.
	    /// </summary>
	    private bool CanSort(object objParam) {
            return CmdActionRowSortDirect.CanExecute(DocumentPage?.ActionContext, CurrentSort);
	    }

	    /// <summary>
	    /// Holds control updates while an async action runs and releases them when it finishes. On
	    /// Complete, the list is reset from the document's sort only when it differs from the last
	    /// built sort, so after this panel's own sort runs the user's list is kept as it is.
	    /// </summary>
	    protected override void OnAsyncAction(ExecutionType execution) {
	        switch (execution) {
	            case ExecutionType.AsyncStart:
	                _columnSelectSort.UpdatesHold();
	                break;

	            case ExecutionType.AsyncComplete:
                    _columnSelectSort.UpdatesRelease();
                    break;

	            case ExecutionType.Complete:
	                RowSort rs = DocumentView?.DataView?.Rows.Sort;
	                if (rs != null && !rs.Equals(_rowSortCurrent)) { // update if the sort does not match the current values.
	                    _columnSelectSort.SetFrom(DocumentView?.DataView?.Rows.Sort);
	                }

	                break;
	        }

	        base.OnAsyncAction(execution);
	    }

	    public override void SaveState()
	    {

	    }

	    public override void LoadState()
	    {

	    }

	    private void ViewColumnsSort_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	    {
	    }

	    private int CompareCultureByName(CultureInfo x, CultureInfo y) {
	        return String.CompareOrdinal(x.DisplayName, y.DisplayName);
	    }
		/// <summary>
		/// Missing keys default to false for match case and true for ignore symbols, although the
		/// field initializer for ignore symbols is false.
		/// </summary>
		private void SettingsLoad() {

			_matchCase = base.ViewSettings.GetValue<bool>("MatchCase", false);
			_ignoreSymbols = base.ViewSettings.GetValue<bool>("IgnoreSymbols", true);
		}

		/// <summary>
		/// Writes the options back under the same keys that SettingsLoad reads.
		/// </summary>
		private void SettingsSave() {
			base.ViewSettings["MatchCase"] = this.MatchCase;
			base.ViewSettings["IgnoreSymbols"] = this.IgnoreSymbols;
		}
	}
}
