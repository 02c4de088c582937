/*
 * Shows a filtered copy of a document's data. Initialise restores the source view and filter from
 * a saved record, and when the filter has conditions it starts a progressive filter task on the
 * document processor. The worker puts matching rows into a packet queue and signals
 * AsyncDataReceived, which keeps at most one dispatcher pump queued; SyncDataReceived drains the
 * queue in time-limited slices, and the completion handler drains the rest, redraws and reports
 * the row count. The tracker held in TaskFilterData marks the current run, so callbacks from any
 * other tracker are ignored, and replacing it cancels the old run. Edits to the filter stop a
 * running task but do not restart it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Events;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using DataEdit.WPFGUI.ViewControl.FilterEdit;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView.Shared;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.GridView
{
	public class ViewFilterModel : ViewBaseModel<DocumentViewFilter>
	{
		/// <summary>
		/// _filterRoot stays null until Initialise assigns Filter, so the filter editor has no
		/// filter and no source columns during construction.
		/// </summary>
		public ViewFilterModel(ZoneBase modelZone, IPageDocument document, DocumentViewFilter viewCurrent) : base(modelZone, document, viewCurrent)
		{
			_highlightFilter = new FilterHighlightEffect(DocumentView.DataView);
			GridView.CellEffects.Add(_highlightFilter);
			_sharedResource = ZoneApplication.Current.Services.Locate<DataEdit.WPFGUI.Contract.IDataEditResourceService>();
			_rowPacketQueue = new RowPacketQueue();
			_rowReceiver = new RowReceiver(DocumentView.DataView);

			SettingsLoad();

			ActivityPanels.Add(new PanelActivity.ActivityView.PanelDataViewFilterModel(Zone, this));

			BaseCoreViewModel.InDesignMode();

			UpdateDescription();
		}

		/// <summary>
		/// Settings are saved first, while the filter root still exists. Clearing TaskFilterData
		/// cancels a running filter, and setting Filter to null unhooks the change handler.
		/// </summary>
		protected override void DisposeObject()
		{
			SettingsSave();
			TaskFilterData = null;
			GridView.CellEffects.Remove<FilterHighlightEffect>();
			_rowReceiver = null;
			_rowPacketQueue = null;
			Filter = null;
			base.DisposeObject();
		}

		public override DataViewType ViewType => DataViewType.Filter;
		public IDataView SourceView => _documentSource;

		public Filter_Root Filter
		{
			get => _filterRoot;
			// The old root's change event is unhooked and it is detached from the editor before
			// the new root is wired. Source columns are given to the editor before the filter
			// itself, so the editor never shows a filter whose events this model no longer
			// handles.
			private set
			{
				if (!Equals(_filterRoot, value))
				{
					if (_filterRoot != null)
					{
						_filterRoot.FilterChanged -= _filterRoot_FilterChanged;
						_filterEdit.Filter = null;
						_filterEdit.SourceColumns = null;
					}
					_filterRoot = value;
					if (_filterRoot != null)
					{
						_filterRoot.FilterRegionName = DocumentPage.DataDocument.DocumentRegionName;
						_filterEdit.SourceColumns = DocumentView.DataView.Source.Columns;
						_filterEdit.Filter = _filterRoot;
						_filterRoot.FilterChanged += _filterRoot_FilterChanged;
					}
					UpdateDescription();
					RaisePropertyChanged(nameof(Filter));
				}
			}
		}

		public FilterEditControlModel FilterSelect => _filterEdit;

		public List<CultureInfo> Cultures
		{
			get
			{
				if (_listCultures == null)
				{
					// Built once on first access and kept, ordered by CompareCultureByName.
					_listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
					_listCultures.Sort(CompareCultureByName);
				}
				return _listCultures;
			}
		}

		public ITracker TaskFilterData
		{
			get => _taskFilterData;
			// Replacing the tracker calls Cancel on the previous one, so assigning null or a new
			// task stops whatever filter run was in progress.
			private set
			{
				if (!Equals(_taskFilterData, value))
				{
					if (_taskFilterData != null)
					{
						_taskFilterData.Cancel();
						_taskFilterData = null;
					}
					_taskFilterData = value;
					RaisePropertyChanged(nameof(TaskFilterData));
				}
			}
		}

		public System.Windows.Input.ICommand CommandStartFilter
		{
			get
			{
				return _cmdStartFilter ?? (_cmdStartFilter = new RelayCommand(ActionStartFilter, CanStartFilter));
			}
		}

		private void ActionStartFilter(object objParam)
		{
			StartFilterProgressive();
		}

		/// <summary>
		/// Filtering can start only when a data view exists and the root filter has at least one
		/// condition.
		/// </summary>
		private bool CanStartFilter(object objParam)
		{
			if (DocumentView?.DataView == null)
				return false;
			return _filterRoot.Filters.Count > 0;
		}



		protected internal override void OnNameChanged()
		{
			UpdateDescription();
			base.OnNameChanged();
		}

		public override void Initialise(ViewSetRecordShared viewRecord)
		{
			// If the record is not a ViewSetRecordFilter, source and filter are both null, so an
			// empty Filter_Root is created and no run starts.
			var setViewRecord = viewRecord as ViewSetRecordFilter;
			ViewRecord_ApplyRecord(viewRecord);
			_documentSource = setViewRecord?.Source;
			Filter = setViewRecord?.Filter;
			if (Filter == null)
				Filter = new Filter_Root();
			if (_filterRoot.Filters.Count > 0)
				StartFilterProgressive();
		}

		public override ViewSetRecordShared GetRecord()
		{
			// The filter is cloned so that later edits in this view do not change the saved
			// record.
			var rec = new ViewSetRecordFilter() { Source = _documentSource, Filter = (Filter_Root)Filter.Clone() };
			return ViewRecord_ApplyPresenter(rec);
		}

		public void RefreshFilter()
		{
			// Indices are recomputed before the run restarts.
			_filterRoot.UpdateIndices();
			StartFilterProgressive();
		}

		protected internal override void OnPanelChanged()
		{
			// Match highlighting shows only while panel 0 is active.
			_highlightFilter.Muted = PanelIndex != 0;
			base.OnPanelChanged();
		}

		protected override void OnAsyncAction(bool active)
		{
			// Filter editor updates are held while any async action runs and are released when it
			// ends.
			if (active)
				_filterEdit.UpdatesHold();
			else
				_filterEdit.UpdatesRelease();
			base.OnAsyncAction(active);
		}

		private void _filterRoot_FilterChanged(object sender, FilterChangeEventArgs args) {
			// Only element change, add and sort stop the current run, and nothing restarts it
			// automatically. Other actions leave a running task untouched.
			switch (args.Action) {
			case FilterChangeAction.ElementChanged:
			case FilterChangeAction.ElementAdd:
			case FilterChangeAction.ElementSorted:
				StopFilterProgressive();
				break;
			}
		}

		private void StartFilterProgressive()
		{
			if (DocumentPage == null)
				return;
			if (DocumentView?.DataView == null)
				return;

			// The old tracker is cancelled and the queue is reset before the view is cleared, so
			// packets from the previous run cannot land in the emptied view.
			var sourceView = ResolveSource();
			TaskFilterData = null;
			_rowPacketQueue.Reset();

			DocumentView.DataView.ResetView();

			var filterParams = new ProgressiveFilterParams() {
				Source = sourceView.DataView,
				FilterCompiled = _filterRoot.Compile(),
				Target = _rowPacketQueue,
				CallbackRowUpdate = AsyncDataReceived
			};

			// The highlight effect uses the same compiled filter as the run. Clearing _pumpPending
			// lets the first callback from the new task schedule a pump.
			_highlightFilter.Filter = filterParams.FilterCompiled;
			_pumpPending = false;
			TaskFilterData = DocumentPage.Processor.Start<ProgressiveFilterAction, ProgressiveFilterParams, ProgressiveLoadResult>(filterParams, AsyncFilterProgressiveComplete);
			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();
			UpdateDescription();
		}

		private void StopFilterProgressive()
		{
			TaskFilterData = null;
			_rowPacketQueue.Reset();
		}

		/// <summary>
		/// Runs on the worker's callback. While a pump is already queued, further signals are
		/// dropped, so at most one SyncDataReceived waits at Background priority.
		/// </summary>
		private void AsyncDataReceived(ITracker tracker)
		{
			if (_pumpPending)
				return;
			_pumpPending = true;
			System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action<ITracker>(SyncDataReceived), tracker);
		}

		private void SyncDataReceived(ITracker tracker)
		{
			// Drops batches from a tracker that has been cancelled or replaced, only releasing the
			// pending flag.
			if (_taskFilterData != tracker)
			{
				_pumpPending = false;
				return;
			}
			if (DocumentPage == null)
				return;
			if (DocumentView?.DataView == null)
				return;
			// Columns are auto-sized only when this batch brings the first rows into an empty
			// view.
			var wasEmpty = DocumentView.DataView.Rows.Count == 0;
			try
			{
				// The flag is cleared before draining so that a worker signal arriving meanwhile
				// can queue its own pump; the check below then avoids queuing a second one.
				_pumpPending = false;
				HoldNotify();
				// Each slice processes packets for about 85 ms. A true result queues another pump,
				// so large results are drained over several dispatcher turns.
				if (_rowReceiver.ProcessQueue(_rowPacketQueue, TimeSpan.FromMilliseconds(85.0)))
				{
					if (!_pumpPending)
					{
						_pumpPending = true;
						System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action<ITracker>(SyncDataReceived), tracker);
					}
				}
			}
			finally
			{
				// Notifications resume even if processing throws.
				ReleaseNotify();
			}
			if (wasEmpty)
				RefreshAutoSize(false, false);
			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();
		}

		private void AsyncFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
		{
			var dispatcher = System.Windows.Application.Current.Dispatcher;
			// Completion arrives off the UI thread and is marshalled to the dispatcher at normal
			// priority.
			dispatcher.BeginInvoke(new Action<ITracker<ProgressiveLoadResult>>(SyncFilterProgressiveComplete), tracker);
		}

		private void SyncFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
		{
			if (_taskFilterData != tracker)
				return;
			// This goes through the setter, which also calls Cancel on the finished tracker before
			// clearing it.
			TaskFilterData = null;
			_pumpPending = false;
			try
			{
				HoldNotify();
				var result = tracker.Result;
				// Unlike the sliced pump, this call drains everything left in the queue in one
				// pass.
				_rowReceiver.ProcessQueue(_rowPacketQueue);
				RedrawAll();
			}
			finally
			{
				ReleaseNotify();
			}
			RefreshAutoSize(false, true);
			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();
			DocumentPage.ShowNotification(typeof(ViewFilterModel), $"{DocumentView.DataView.Rows.Count} rows found.", DataEdit.Engine.Actions.Constant.Execution.MessageLevel.Information);
			AppEnvironment.StartMemoryCleanup();
		}

		private int CompareCultureByName(CultureInfo x, CultureInfo y)
		{
			// Ordinal comparison is culture-insensitive, so for example "Zulu" sorts before
			// "afrikaans" because uppercase code points come first.
			return string.CompareOrdinal(x.DisplayName, y.DisplayName);
		}

		private readonly FilterEditControlModel _filterEdit = new FilterEditControlModel();

		/// <summary>
		/// For example, a source described as "Orders" and a filter described as "Name = x" give
		/// "[Orders] -&gt; Name = x". When the source is the main view, only the filter text is
		/// used, and with no filter it is empty.
		/// </summary>
		private void UpdateDescription() {
			var resolvedSource = ResolveSource();
			var filterDescription = _filterRoot?.MakeDescription() ?? string.Empty;
			if (resolvedSource != null && !(resolvedSource is DocumentViewMain))
				DocumentView.Description = $"[{resolvedSource.Description}] -> {filterDescription}";
			else
				DocumentView.Description = filterDescription;
		}

		/// <summary>
		/// A stored source is forgotten once the page no longer has a view showing it. Resolution
		/// then falls back to the document's main view, which can be null.
		/// </summary>
		private IDataView ResolveSource() {
			if (_documentSource != null) {
				if (!DocumentPage.Views.Any(grid => Equals(grid.DocumentView, _documentSource)))
					_documentSource = null;
			}
			if (_documentSource != null)
				return _documentSource;
			return DocumentView.Document?.MainView;
		}

		#region Members
		/// <summary>
		/// Null means the document's main view is the source.
		/// </summary>
		private IDataView _documentSource;
		private Filter_Root _filterRoot;
		private readonly FilterHighlightEffect _highlightFilter;

		private List<CultureInfo> _listCultures;
		private ITracker _taskFilterData;
		private RowPacketQueue _rowPacketQueue;
		private RowReceiver _rowReceiver;
		/// <summary>
		/// True while a SyncDataReceived call is queued on the dispatcher and has not yet started
		/// draining.
		/// </summary>
		private bool _pumpPending;
		private readonly DataEdit.WPFGUI.Contract.IDataEditResourceService _sharedResource;
		private RelayCommand _cmdStartFilter;
		#endregion
		#region Settings

		private void SettingsLoad()
		{
			// MatchCase and IgnoreAccents default to false, and both are applied only when a
			// filter root exists.
			if (_filterRoot != null)
			{
				_filterRoot.MatchCase = ViewSettings.GetValue("MatchCase", false);
				_filterRoot.IgnoreAccents = ViewSettings.GetValue("IgnoreAccents", false);
			}
		}

		private void SettingsSave()
		{
			if (_filterRoot != null)
			{
				// These are written back on dispose so the next view of this kind starts with the
				// same matching options.
				ViewSettings["MatchCase"] = _filterRoot.MatchCase;
				ViewSettings["IgnoreAccents"] = _filterRoot.IgnoreAccents;
			}
		}
		#endregion
	}
}
