/*
 * Runs a filter as a background task over a source view and streams the matching rows into this
 * view's own data view. The task writes packets to a RowPacketQueue and signals AsyncDataReceived,
 * which queues one Background-priority pump on the UI thread. In that pump, SyncDataReceived
 * drains the queue through a RowReceiver in 85 ms slices, and completion does a final drain with
 * no time limit. The tracker in _taskFilterData is the shared key: replacing or clearing it
 * cancels the old task and turns its late callbacks into no-ops. Adding or changing a condition
 * stops the run; CommandStartFilter, RefreshFilter or Initialise start it again.
 */
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.Actions.Constant.Execution;
using DataEdit.Engine.Actions.Shared.RowStream;
using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;
using DataEdit.Engine.Document.Interface;
using DataEdit.Engine.FilterFrame.Events;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.ViewControl.FilterEdit;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityView;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ModelTextStoreDataView = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.GridView
{
	/// <summary>
	/// Initialise has to run before the filter commands are usable, because it is where Filter and
	/// the source view are assigned.
	/// </summary>
	public class ViewFilterModel : ViewBaseModel<DocumentViewFilter>
	{
		/// <summary>
		/// Source view for the filter. Null means the document's main view, and ResolveSource sets
		/// it to null once no page view shows it.
		/// </summary>
		private IDataView _documentSource;
		private Filter_Root _filterRoot;
		private readonly FilterEditControlModel _filterEdit = new FilterEditControlModel();
		/// <summary>
		/// Cell effect that highlights cells against the compiled filter of the latest run; it is
		/// muted while a panel other than index 0 is active.
		/// </summary>
		private readonly FilterHighlightEffect _highlightFilter;
		/// <summary>
		/// Built on the first read of Cultures and reused after that.
		/// </summary>
		private List<CultureInfo> _listCultures;

        // -- Filter progressive process --

        private ITracker _taskFilterData;
		/// <summary>
		/// Buffer that the background filter task fills and the UI-thread pumps drain. It is reset
		/// on every start and stop, so packets from an old run are dropped.
		/// </summary>
		private RowPacketQueue _rowPacketQueue;
		private RowReceiver _rowReceiver;
		/// <summary>
		/// Set while a pump is queued on the dispatcher, so repeated row signals queue at most one
		/// pump at a time.
		/// </summary>
		private bool _pumpPending;

		private readonly IDataEditResourceService _sharedResource;

        // -- Commands --
        
		RelayCommand _cmdStartFilter;


		/// <summary>
		/// Filter and source are still unset at this point; Initialise supplies them. The highlight
		/// effect and the row receiver both target this view's own DataView, which receives the
		/// matching rows.
		/// </summary>
		public ViewFilterModel(IPageDocument document, DocumentViewFilter viewCurrent)
			: base(document, viewCurrent)
		{
            // -- Setup highlight --

			_highlightFilter = new FilterHighlightEffect(DocumentView.DataView);
			this.GridView.CellEffects.Add(_highlightFilter);

            // -- Setup Services --

            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            // -- Setup Progressive Filter Process --

            _rowPacketQueue = new RowPacketQueue();
			_rowReceiver = new RowReceiver(DocumentView.DataView);

            // -- Apply settings --

            SettingsLoad();

            // -- Build panels --

            ActivityPanels.Add(new PanelDataViewFilterModel(this));

            // -- Finish up --

            EnvironmentHelper.InDesignMode();
            UpdateDescription();
		}

		/// <summary>
		/// Settings are saved before Filter is cleared, because SettingsSave does nothing without a
		/// filter root. Clearing TaskFilterData cancels any running filter, and clearing Filter
		/// detaches the FilterChanged handler.
		/// </summary>
		protected override void DisposeObject()
		{
            SettingsSave();

			TaskFilterData = null;
            this.GridView.CellEffects.Remove<FilterHighlightEffect>();

			_rowReceiver = null;
			_rowPacketQueue = null;
			Filter = null;

			base.DisposeObject();
		}

		
		public override DataViewType ViewType => DataViewType.Filter;

		public IDataView SourceView => _documentSource;

		/// <summary>
		/// The setter moves the FilterChanged subscription from the old root to the new one, so
		/// only the current root can stop a run. It also points the edit control at the new root's
		/// columns and filter. Assigning the same instance does nothing.
		/// </summary>
		public Filter_Root Filter
		{
			get { return _filterRoot; }
			private set
			{
				if (!Equals(_filterRoot, value))
				{
					// -- Clear existing event ---

					if (_filterRoot != null)
					{
						_filterRoot.FilterChanged -= _filterRoot_FilterChanged;
						_filterEdit.Filter = null;
						_filterEdit.SourceColumns = null;
					}

					// -- Add new event --

					_filterRoot = value;

					if (_filterRoot != null)
					{
                        _filterRoot.FilterRegionName = this.DocumentPage.DataDocument.DocumentRegion.Name;

                        _filterEdit.SourceColumns = DocumentView.DataView.Source.Columns;
						_filterEdit.Filter = _filterRoot;
						_filterRoot.FilterChanged += _filterRoot_FilterChanged;
					}

					// -- Finish up --

					UpdateDescription();
					RaisePropertyChanged();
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
					// Only specific cultures are listed, sorted with CompareCultureByName.
					_listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
					_listCultures.Sort(CompareCultureByName);
				}

				return _listCultures;
			}
		}

		/// <summary>
		/// The setter cancels the previous tracker before replacing it; assigning null is how
		/// start, stop and dispose cancel a run. The UI-thread callbacks compare their tracker by
		/// reference to this value, so replacing it makes any callbacks of the old run that are
		/// already queued return without effect.
		/// </summary>
		public ITracker TaskFilterData
		{
			get { return _taskFilterData; }
			private set
			{
				if (!Equals(_taskFilterData, value))
				{
					// -- Cancel existing task --

					if (_taskFilterData != null)
					{
						_taskFilterData.Cancel();
						_taskFilterData = null;
					}

					// -- Set new task --

					_taskFilterData = value;

					// -- Finish up --

					RaisePropertyChanged();
				}
			}
		}


		public ICommand CommandStartFilter => _cmdStartFilter ??
			(_cmdStartFilter = new RelayCommand(ActionStartFilter, CanStartFilter));

		void ActionStartFilter(object objParam)
		{
			StartFilterProgressive();
		}

		/// <summary>
		/// Enabled only with a data view, a filter root and at least one condition at the root's
		/// top level, so an empty filter cannot be started.
		/// </summary>
		bool CanStartFilter(object objParam)
		{
			if (DocumentView?.DataView == null)
				return false;

			if (_filterRoot == null)
				return false;

			return _filterRoot.Filters.Count > 0;
		}

		protected internal override void OnNameChanged()
		{
			UpdateDescription();
			base.OnNameChanged();
		}

		/// <summary>
		/// Adding or changing a condition stops the run so it no longer fills rows for an outdated
		/// filter. Nothing is restarted here, and other actions leave the run going.
		/// </summary>
		void _filterRoot_FilterChanged(object sender, FilterChangeEventArgs args)
		{
			switch (args.Action)
			{
				case FilterChangeAction.Added:
				case FilterChangeAction.Changing:
					StopFilterProgressive();
					break;
			}
		}


		public override void Initialise(ViewSetRecordShared viewRecord)
		{
			var record = viewRecord as ViewSetRecordFilter;

			// The base record is applied first. A record that is not a ViewSetRecordFilter gives
			// the source and filter the view was opened with, else an empty filter.
			ViewRecord_ApplyRecord(viewRecord);

			_documentSource = record?.Source ?? DocumentView.Source;

			Filter = record?.Filter ?? DocumentView.Filter;

			if (Filter == null)
				Filter = new Filter_Root();

			// A filter that already has conditions starts at once; an empty one leaves the view
			// idle until a start is requested.
			if (_filterRoot.Filters.Count > 0)
				StartFilterProgressive();
		}

		public override ViewSetRecordShared GetRecord()
		{
			// The record stores a clone of the filter rather than the live root.
			var presenter = new ViewSetRecordFilter
			{
				Source = _documentSource,
				Filter = (Filter_Root)Filter.Clone(),
			};

			return ViewRecord_ApplyPresenter(presenter);
		}

		public void RefreshFilter()
		{
			// Indices on the root are updated before the restart, which compiles the filter again.
			_filterRoot.UpdateIndices();
			StartFilterProgressive();
		}

		protected internal override void OnPanelChanged()
		{
			// Example: with PanelIndex 0 the highlight shows; with PanelIndex 1 or 2 it is muted.
			_highlightFilter.Muted = PanelIndex != 0;
			base.OnPanelChanged();
		}

		protected override void OnAsyncAction(bool active)
		{
            // The filter edit control's updates are held while an async action runs and released
            // when it ends.
            if (active)
                _filterEdit.UpdatesHold();
            else
                _filterEdit.UpdatesRelease();

			base.OnAsyncAction(active);
		}

		/// <summary>
		/// The old task is cancelled and the queue reset before the view is reset, so no packet of
		/// the old run reaches the cleared view. The compiled filter is shared with the highlight
		/// effect, so highlighted cells match what the run tests. _pumpPending is cleared so the
		/// new task's first signal can queue a pump, even if a pump of the old run is still queued.
		/// </summary>
		void StartFilterProgressive()
		{
			if (DocumentPage == null)
				return;

			if (DocumentView?.DataView == null)
				return;

			// Rows are read from the resolved source view, which falls back to the document's main
			// view.
			var source = ResolveSource();

			TaskFilterData = null;
			_rowPacketQueue.Reset();

			DocumentView.DataView.ResetView();

			var parameters = new ProgressiveFilterParams
			{
				Source = source.DataView,
				FilterCompiled = _filterRoot.Compile(),
				Target = _rowPacketQueue,
				CallbackRowUpdate = AsyncDataReceived,
			};

			_highlightFilter.Filter = parameters.FilterCompiled;
			_pumpPending = false;

			TaskFilterData = DocumentPage.Processor.Start<ProgressiveFilterAction, ProgressiveFilterParams, ProgressiveLoadResult>
				(parameters, AsyncFilterProgressiveComplete);

			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();
			UpdateDescription();
		}

		/// <summary>
		/// Cancels the run and drops any buffered packets; rows already added to the view stay
		/// where they are.
		/// </summary>
		void StopFilterProgressive()
		{
			TaskFilterData = null;
			_rowPacketQueue.Reset();
		}

		/// <summary>
		/// Called on the async thread. We don't touch UI here — just signal.
		/// </summary>
		void AsyncDataReceived(ITracker tracker)
		{
			if (_pumpPending)
				return;          // a pump is already scheduled
			_pumpPending = true;


			// Background priority lets the pump run after input and rendering work. The tracker is
			// passed along so the pump can tell whether it still belongs to the current run.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action<ITracker>(SyncDataReceived), tracker);
		}

		/// <summary>
		/// Runs on the UI thread. Slurps all buffered rows, locks notify once,
		/// renders everything. Single frame's worth of work.
		/// </summary>
		void SyncDataReceived(ITracker tracker)
		{
			// A pump queued for a cancelled, replaced or completed task is dropped and only releases
			// the pending flag. Only reference identity with the current tracker counts.
			if (!ReferenceEquals(_taskFilterData, tracker))
			{
				_pumpPending = false;
				return;
			}

			if (DocumentPage == null)
				return;

			if (DocumentView?.DataView == null)
				return;

			// Read before draining. It is true when the view had no rows before this pump, so
			// auto-size runs after the first batch rather than on every pump.
			var isFirstRow = DocumentView.DataView.Rows.Count == 0;

			try
			{
				// The flag is cleared before draining, so a signal from the background task during
				// ProcessQueue queues a new pump instead of being lost.
				_pumpPending = false;
				// HoldNotify and ReleaseNotify hold change notification for the whole batch, and
				// the finally block keeps them paired if ProcessQueue throws.
				HoldNotify();

				// Single slurp. Will process exactly what is currently in the queue.
				// Will then re-signal if new packets arrived during this pass.
				if (_rowReceiver.ProcessQueue(_rowPacketQueue,
					maxTime: TimeSpan.FromMilliseconds(85)))
				{
					// Budget hit — schedule another pump to continue.
					if (!_pumpPending)
					{
						// Example: a backlog that needs 200 ms of work is spread over three pumps
						// of at most 85 ms each, and input and rendering can run between them.
						_pumpPending = true;
						Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
						new System.Action<ITracker>(SyncDataReceived), tracker);
					}
				}
			}
			finally
			{
				ReleaseNotify();
			}

			// Trigger auto-size after the first batch lands — gives the user immediate feedback
			// that the filter is producing visible rows.
			if (isFirstRow)
				RefreshAutoSize(inline: false, allColumns: false);

			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();
		}

		void AsyncFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
		{
			Application.Current.Dispatcher.BeginInvoke(new System.Action<ITracker<ProgressiveLoadResult>>(SyncFilterProgressiveComplete), tracker);
		}

		void SyncFilterProgressiveComplete(ITracker<ProgressiveLoadResult> tracker)
		{
			// A completion for a run that was already replaced or cancelled is ignored.
			if (!ReferenceEquals(_taskFilterData, tracker))
				return;

			// Clearing the task first means any pump of this run still queued on the dispatcher
			// drops out at its tracker check.
			TaskFilterData = null;
			_pumpPending = false;

			try
			{
				HoldNotify();
				var result = tracker.Result;
				// Final pump: drain anything that arrived between the last signal and completion.
				_rowReceiver.ProcessQueue(_rowPacketQueue);
				// The final drain has no time budget, so the redraw covers every row the run
				// produced.
				RedrawAll();
			}
			finally
			{
				ReleaseNotify();
			}

			RefreshAutoSize(inline: false, allColumns: true);        // all columns on completion
			DocumentContainer.UpdateStatus();
			DocumentPage.UpdateStatus();

			// Example: a run that leaves 120 rows in the view shows "120 rows found.".
			DocumentPage.ShowNotification(
			   typeof(ViewFilterModel),
			   $"{DocumentView.DataView.Rows.Count} rows found.",
			   MessageLevel.Information);

			// Release unreferenced managed memory from the completed filter operation.
			AppEnvironment.StartMemoryCleanup();
		}

		int CompareCultureByName(CultureInfo x, CultureInfo y)
		{
			// Ordinal comparison orders by character code, so uppercase letters sort before
			// lowercase ones and the order does not depend on the current culture.
			return string.CompareOrdinal(x.DisplayName, y.DisplayName);
		}

		/// <summary>
		/// Does nothing until a filter root exists. When the source is a view other than the main
		/// view, its description is put in front: source "Sales" and filter description D give
		/// "[Sales] -&gt; D".
		/// </summary>
		void UpdateDescription()
		{
			if (_filterRoot == null)
				return;

			var view = ResolveSource();
			var description = _filterRoot.MakeDescription();

			if (view == null || view is DocumentViewMain)
				DocumentView.Description = description;
			else
				DocumentView.Description = "[" + view.Description + "] -> " + description;
		}

		IDataView ResolveSource()
		{
			// If we have a source view then we could still have
			// deleted this view in the tab meantime.

			if (_documentSource != null)
			{
				// The reference is dropped once no view of the page shows it, so later calls fall
				// back to the main view. That fallback is null when the view has no document.
				if (!DocumentPage.Views.Any(grid => Equals(grid.DocumentView, _documentSource)))
					_documentSource = null;
			}

			// -- Return referencing view --

			if (_documentSource != null)
				return _documentSource;

			return DocumentView.Document?.MainView;
		}


		/// <summary>
		/// Reads MatchCase and IgnoreAccents from the view settings, each defaulting to false;
		/// without a filter root nothing is read.
		/// </summary>
		void SettingsLoad()
		{
			if (_filterRoot != null)
			{
				_filterRoot.MatchCase = this.ViewSettings.GetValue("MatchCase", false);
				_filterRoot.IgnoreAccents = this.ViewSettings.GetValue("IgnoreAccents", false);
			}
		}

		/// <summary>
		/// Writes back the same two keys that SettingsLoad reads.
		/// </summary>
		void SettingsSave()
		{
			if (_filterRoot != null)
			{
				this.ViewSettings["MatchCase"] = _filterRoot.MatchCase;
				this.ViewSettings["IgnoreAccents"] = _filterRoot.IgnoreAccents;
			}
		}
	}
}
