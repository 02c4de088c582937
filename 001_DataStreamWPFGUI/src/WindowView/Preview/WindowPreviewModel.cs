/*
 * A WPF view model for a preview window. A 50 ms dispatcher timer polls the document's current
 * side panel for a preview descriptor and job container. It then loads the source twice, as raw
 * text and as a table, each capped at 1,000 lines or rows, and runs the resolved data cleaners
 * over that table to fill a processed grid and text. Background work is started through
 * Messenger.Start, and each completion callback posts itself back to the UI dispatcher before it
 * touches state. Selecting a cell in either grid maps it by column and row ID to the other grid,
 * and an optional cell-changes side panel is kept fed with the job rules, cleaner handles and
 * selected cell.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.Exchange;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.WPFGUI.Model;
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Events;
using DataStream.WPFGUI.Actions;
using DataApp.Shared.WPFGUI.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Preview.Constants;
using DataStream.WPFGUI.WindowView.Preview.Interface;
using DataStream.WPFGUI.WindowView.Preview.Model;
using DataStream.WPFGUI.WindowView.Preview.Parameters;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.DataStore.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using ICSharpCode.AvalonEdit.Document;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataStream.WPFGUI.WindowView.Preview
{
	public class WindowPreviewModel : BaseWindowViewModel
	{
		#region Configuration

		/// <summary>
		/// Only read by CanRefresh: while true, the manual refresh command stays disabled.
		/// </summary>
		private bool                            _autoRefresh       = true;
		private bool                            _showRuleMarkers   = true;
		private bool                            _showDeleted       = true;
		private string                          _strInstanceTitle  = "Garridor Data Stream - Preview";
		private string                          _strTableSourceTitle    = "No Source";
		private string                          _strTableProcessedTitle = "No Source";

		private          SidePanelType     _sidePanelType = SidePanelType.None;
		/// <summary>
		/// Remembered width for an open side panel; the SidePanelWidth setter never stores less
		/// than 150.
		/// </summary>
		private          GridLength        _intSidePanelWidth  = new GridLength(200);
		
		/// <summary>
		/// One cap used for both background loads: raw text lines for the source document and rows
		/// for the source table.
		/// </summary>
		private readonly int                          _previewRowCount   = 1_000;
		private readonly PreviewSourceGridModel       _sourceGridModel   = new PreviewSourceGridModel();
		private readonly TextDocument                 _sourceDocument    = new TextDocument();
		/// <summary>
		/// Selection in the source grid; setting it through StageCellCurrent maps the cell into the
		/// processed grid.
		/// </summary>
		private          CellSelection                _stageCellLocation = new CellSelection();
		
		private readonly PreviewTargetGridModel       _targetGridModel   = new PreviewTargetGridModel();
		private readonly TextDocument                 _previewDocument   = new TextDocument();
		private          CellSelection                _previewCellLocation;
		private          string                       _statusMessageSource = string.Empty;

		private readonly DispatcherTimer          _timerUpdate = new DispatcherTimer();
		/// <summary>
		/// MarkChangeImmediate is used when a new preview descriptor arrives, and MarkChange for
		/// cleaner edits and the commands; the timer tick calls PerformChange to decide when
		/// processing starts.
		/// </summary>
		private readonly DebounceFlag             _flagDataProcess = new DebounceFlag(100);

		private          PreviewParameters        _previewParameters;
		private          FileCleanPreview         _fileCleanPreview;
		private          IJobContainer            _jobContainer;
		private          JobRules                 _jobRules;
		private          OpenCleanerHandle[]      _cleanerHandles;
		/// <summary>
		/// Parallel to _cleanerHandles, holding the last ChangeCount seen per cleaner. Each slot
		/// starts at -1 when handles are assigned, and the tick marks a change whenever a slot
		/// differs from the cleaner's current ChangeCount.
		/// </summary>
		private          int[]                    _cleanerVersions;
		/// <summary>
		/// Set by the JobChanged handler and consumed by the next timer tick, which re-resolves the
		/// cleaner handles there.
		/// </summary>
		private          bool                     _refreshCleaners;
		private          ITracker                 _trackerLoadSourceDocument;
		private          ITracker                 _trackerLoadSourceTable;
		private          int?                     _intLoadDataTime;
		private          ITracker                 _trackerDataProcess;
		/// <summary>
		/// Tracker duration of the last processing run, divided by 1,000 to give seconds in
		/// ProcessingTime.
		/// </summary>
		private          int?                     _intProcessDataTime;
		
		public WindowPreviewModel()
		{
			// The polling timer is only wired up outside design mode, so the designer never runs
			// the load and process cycle.
			if (!InDesignMode())
			{
				_timerUpdate.Tick     += _timerUpdate_Tick;
				_timerUpdate.Interval =  TimeSpan.FromMilliseconds(50);
				_timerUpdate.IsEnabled = true;
			}

			Window_UpdateTitle();
		}
		
		#region Class

		/// <summary>
		/// Unhooks the timer, then clears handles, descriptor and container through their setters,
		/// which unsubscribe events and dispose the cleaner handles they hold.
		/// </summary>
		protected override void DisposeObject()
		{
			if (!InDesignMode())
			{
				_timerUpdate.Tick -= _timerUpdate_Tick;
				_timerUpdate.IsEnabled = false;
			}

			this.CleanerHandles = null;
			this.PreviewDescriptor = null;
			this.JobContainer = null;
			
			base.DisposeObject();
		}

		/// <summary>
		/// Releases state tied to the outgoing zone before the zone is switched.
		/// </summary>
		protected override void OnZoneChanging()
		{
			if (Zone != null)
			{
				this.CleanerHandles = null;
				this.PreviewDescriptor = null;
				this.JobContainer = null;
			}
			
			base.OnZoneChanging();
		}

		protected override void OnZoneChanged()
		{
			if (Zone != null)
			{
				// Registers this instance in the new zone's registry under its own type, so other
				// code in the zone can find it.
				Zone.Registery.Set<WindowPreviewModel>(this);
			}

			base.OnZoneChanged();
		}
		
		#endregion

		#region Model

		public string InstanceTitle
		{
			get => _strInstanceTitle;
			set => SetAndNotify(ref _strInstanceTitle, value);
		}
		public string TableSourceTitle
		{
			get => _strTableSourceTitle;
			set => SetAndNotify( ref _strTableSourceTitle, value );
		}
		public string TableProcessedTitle
		{
			get => _strTableProcessedTitle;
			set => SetAndNotify( ref _strTableProcessedTitle, value );
		}
		
		enum PageIDBuffer : int
		{
			Table,
			Source
		}

		/// <summary>
		/// Integer face of the page enum for binding: 0 is Table and 1 is Source. The change
		/// notification is raised under this property's name.
		/// </summary>
		public int PageIndexBuffer
		{
			get => (int)_pageIndexBuffer;
			set => PageNameBuffer = (PageIDBuffer)value;
		}
		
		private PageIDBuffer _pageIndexBuffer;
		private PageIDBuffer PageNameBuffer
		{
			get => _pageIndexBuffer;
			set => SetAndNotify(ref _pageIndexBuffer, value, nameof(PageIndexBuffer));
		}

		#endregion
		#region Side Panel

		public SidePanelType PanelType
		{
			get => _sidePanelType;
			// Only CellChanges creates a panel. Any other value clears the panel and returns
			// early, skipping the updates below. A newly opened panel is given the job links, the
			// current hint message and the currently selected processed cell.
			private set
			{
				if (!Equals(_sidePanelType, value))
				{
					_sidePanelType = value;
					switch (_sidePanelType)
					{
						case SidePanelType.CellChanges: SidePanelCurrent = new Preview.PanelsSide.PanelCellChangesModel(Zone); break;
						default:
							SidePanelCurrent = null;
							return;
					}

					CellChange_UpdateLinks();
					CellChange_UpdateMessage();
					CellChange_Update(_previewCellLocation);
				}
			}
		}
		
		public ISidePanel SidePanelCurrent
		{
			get => _currentSidePanel;
			private set
			{
				if (!Equals(_currentSidePanel, value))
				{
					// The stored panel is whatever Zone.Registery.Set returns for it. Visibility
					// and width derive from it, so their notifications are raised together.
					_currentSidePanel = Zone.Registery.Set(value);
					RaisePropertyChanged(nameof(SidePanelCurrent));
					RaisePropertyChanged(nameof(SidePanelVisible));
					RaisePropertyChanged(nameof(SidePanelWidth));
				}
			}
		}
		private ISidePanel _currentSidePanel;
		
		public bool SidePanelVisible
			=> this.SidePanelCurrent != null;

		public GridLength SidePanelWidth
		{
			get => this.SidePanelCurrent == null ? GridLength.Auto : _intSidePanelWidth;
			// Ignored while no panel is open, where the getter reports Auto. Smaller widths are
			// clamped, so a drag to 90 stores 150.
			set
			{
				if (this.SidePanelCurrent == null)
				{
					return;
				}
				else if (value.Value < 150)
				{
					value = new GridLength(150);
				}

				this.SetAndNotify(ref _intSidePanelWidth, value);
			}
		}

		#endregion
		
		#region Preview Data

		/// <summary>
		/// Set by the timer tick to a clone of the side panel's descriptor. Its ID and Created
		/// values are what the tick compares to detect a new preview.
		/// </summary>
		public FileCleanPreview PreviewDescriptor
		{
			get => _fileCleanPreview;
			set
			{
				if (!Equals(_fileCleanPreview, value))
				{
					_fileCleanPreview = value;
					RaisePropertyChanged(nameof(PreviewDescriptor));
				}
			}
		}
		
		/// <summary>
		/// True only when parameters with a document are present and that document has at least one
		/// open job.
		/// </summary>
		public bool FilesJobEnabled
			=> this.Document is { OpenJobs.Count: > 0 };

		public IJobContainer JobContainer
		{
			get => _jobContainer;
			set
			{
				// A changed container cascades into JobRules, which re-resolves the cleaner
				// handles.
				if (SetAndNotify(ref _jobContainer, value))
				{
					this.JobRules = _jobContainer?.JobRules;
				}
			}
		}
		public JobRules JobRules
		{
			get => _jobRules;
			// Moves the JobChanged subscription from the old rules to the new ones. It then asks
			// the document to resolve cleaners for the new rules, so Document is dereferenced
			// here.
			private set
			{
				if (!Equals(_jobRules, value))
				{
					if (_jobRules != null)
					{
						_jobRules.JobChanged -= this._jobRules_JobChanged;
					}

					_jobRules = value;
					
					if (_jobRules != null)
					{
						_jobRules.JobChanged += this._jobRules_JobChanged;
					}

					RaisePropertyChanged(nameof(this.JobRules));
					this.CleanerHandles = this.Document.ResolveJobCleaners(_jobRules).ToArray();
				}
			}
		}

		public OpenCleanerHandle[] CleanerHandles
		{
			get => _cleanerHandles;
			// This model disposes every handle it replaces, after unsubscribing from its cleaner.
			// A fresh version array is built to match the new handles, and the side panel is given
			// the new set.
			private set
			{
				if (!Equals(_cleanerHandles, value))
				{
					if (_cleanerHandles != null)
					{
						for(int i = 0; i < _cleanerHandles.Length; i++)
						{
							_cleanerHandles[i].DataCleaner.CleanerChanged -= _DataStream_CleanerChanged;
							_cleanerHandles[i].Dispose();
						}
					}
					
					_cleanerHandles = value;
					_cleanerVersions = null;
					
					if (_cleanerHandles != null)
					{
						_cleanerVersions = new int[_cleanerHandles.Length];
						for(int i = 0; i < _cleanerHandles.Length; i++)
						{
							_cleanerVersions[i] = -1;
							_cleanerHandles[i].DataCleaner.CleanerChanged += _DataStream_CleanerChanged;
						}
					}
					
					RaisePropertyChanged(nameof(this.CleanerHandles));
					CellChange_UpdateLinks();
				}
			}
		}
		
		public PreviewParameters Parameters
		{
			get => _previewParameters;
			// Moves the OpenJobs and OpenCleaners CollectionChanged subscriptions from the old
			// document to the new one, then refreshes the job flag and table headers.
			set
			{
				if (!Equals(_previewParameters, value))
				{
					if (_previewParameters != null)
					{
						_previewParameters.Document.OpenJobs.CollectionChanged     -= OpenJobs_CollectionChanged;
						_previewParameters.Document.OpenCleaners.CollectionChanged -= OpenCleaners_CollectionChanged;
					}
					
					_previewParameters = value;
					
					if (_previewParameters != null)
					{
						_previewParameters.Document.OpenJobs.CollectionChanged     += OpenJobs_CollectionChanged;
						_previewParameters.Document.OpenCleaners.CollectionChanged += OpenCleaners_CollectionChanged;
					}

					RaisePropertyChanged(nameof(FilesJobEnabled));
					Window_UpdateHeaders();
				}
			}
		}
		public IDocumentContainer Document
			=> _previewParameters?.Document;
		
		public PreviewSourceGridModel SourceTable
			=> _sourceGridModel;
		public TextDocument SourceDocument
			=> _sourceDocument;
		
		public CellSelection StageCellCurrent
		{
			get => _stageCellLocation;
			// Setting this maps the source cell into the processed grid by ID; see
			// CellChange_SyncTarget.
			set
			{
				if (SetAndNotify(ref _stageCellLocation, value))
				{
					CellChange_SyncTarget(_stageCellLocation);
				}
			}
		}
		
		public PreviewTargetGridModel PreviewTable
			=> _targetGridModel;
		public TextDocument PreviewDocument
			=> _previewDocument;
		
		public CellSelection PreviewCellCurrent
		{
			get => _previewCellLocation;
			// Acts only when the processed grid has data and the new selection is not empty. It
			// then resets the side panel cell, refreshes its hint, shows the new cell's changes
			// and mirrors the cell into the source grid.
			set
			{
				if (SetAndNotify(ref _previewCellLocation, value) && _targetGridModel.DataSource != null && !_previewCellLocation.IsEmpty())
				{
					CellChange_Clear();
					CellChange_UpdateMessage();
					CellChange_Update(_previewCellLocation);
					CellChange_SyncSource(_previewCellLocation);
				}
			}
		}
		
		/// <summary>
		/// The first non-null tracker, checked in this order: source text load, source table load,
		/// processing.
		/// </summary>
		public ITracker TaskBackground
			=> _trackerLoadSourceDocument
			?? _trackerLoadSourceTable
			?? _trackerDataProcess;
		public ITracker TaskLoadSourceDocument
		{
			get => _trackerLoadSourceDocument;
			set
			{
				if (SetAndNotify(ref _trackerLoadSourceDocument, value))
				{
					this.RaisePropertyChanged(nameof(this.IsLoadingData));
					this.RaisePropertyChanged(nameof(this.TaskBackground));
				}
			}
		}
		public ITracker TaskLoadSourceTable
		{
			get => _trackerLoadSourceTable;
			set
			{
				if (SetAndNotify(ref _trackerLoadSourceTable, value))
				{
					this.RaisePropertyChanged(nameof(this.IsLoadingData));
					this.RaisePropertyChanged(nameof(this.TaskBackground));
				}
			}
		}
		/// <summary>
		/// Reflects only the source table tracker: false when there is none, true while it exists
		/// and is not completed. The source text load does not affect it.
		/// </summary>
		public InvertableBool IsLoadingData
			=> !_trackerLoadSourceTable?.IsCompleted() ?? false;
		
		public ITracker TaskProcessData
		{
			get => _trackerDataProcess;
			set
			{
				if (SetAndNotify(ref _trackerDataProcess, value))
				{
					this.RaisePropertyChanged(nameof(this.IsProcessingData));
					this.RaisePropertyChanged(nameof(this.TaskBackground));
				}
			}
		}
		public InvertableBool IsProcessingData
			=> !_trackerDataProcess?.IsCompleted() ?? false;

		public InvertableBool HaveStatusMessageSource
			=> !String.IsNullOrEmpty(_statusMessageSource);
		public string StatusMessageSource
		{
			get => _statusMessageSource;
			// Null is stored as an empty string. HaveStatusMessageSource is only re-raised when
			// emptiness flips: "" to "x" raises it, while "x" to "y" does not.
			set
			{
				int previousLength = _statusMessageSource.Length;
				value  = value ?? string.Empty;
				if (SetAndNotify(ref _statusMessageSource, value))
				{
					if ((previousLength != 0 && _statusMessageSource.Length == 0) || (previousLength == 0 && _statusMessageSource.Length != 0))
					{
						this.RaisePropertyChanged(nameof(this.HaveStatusMessageSource));
					}
				}
			}
		}
		
		public int? SourceColumnCount
			=> _sourceGridModel.DataSource?.Columns.Count;
		public int? SourceRowCount
			=> _sourceGridModel.DataSource?.Rows.Count;

		public int? ProcessedColumnCount
			=> _targetGridModel.DataSource?.Columns.Count;

		public int? ProcessedRowCount
			=> _targetGridModel.DataSource?.Rows.Count;
		/// <summary>
		/// Milliseconds to seconds, for example 2500 gives 2.5.
		/// </summary>
		public decimal? ProcessingTime
			=> _intProcessDataTime == null ? null : (decimal)_intProcessDataTime / 1_000.0m;
		public decimal? RowsPerSecond
		{
			// Null when there is no processed table or no positive time, including a null time,
			// since null > 0 is false. For example, 1,000 rows in 2500 ms gives 400.
			get
			{
				if (_targetGridModel.DataSource != null && _intProcessDataTime > 0)
				{
					decimal? rowCount = _targetGridModel.DataSource?.Rows.Count;
					decimal? seconds = ((decimal)_intProcessDataTime / 1_000.0m);
					if (rowCount != null && seconds != null)
					{
						return rowCount.Value / seconds.Value;
					}
				}
				
				return null;
			}
		}
		
		#endregion
		#endregion

		public bool ConfirmClose()
		{
			return true;
		}

		#region Class Event

		private void _timerUpdate_Tick(object? sender, EventArgs e)
		{
			// Without a preview-capable side panel in the document, the whole tick is skipped,
			// including the cleaner checks and any pending load.
			ISidePanelPreviewContainer ActualSidePanelCurrent = this.Document?.SidePanelCurrent as ISidePanelPreviewContainer;
			if (ActualSidePanelCurrent == null)
			{
				return;
			}

			// A preview counts as new when either its ID or its Created value differs from the one
			// held here.
			if (!(object.Equals(ActualSidePanelCurrent?.PreviewDescriptor?.ID, this.PreviewDescriptor?.ID) && object.Equals(ActualSidePanelCurrent?.PreviewDescriptor?.Created, this.PreviewDescriptor?.Created)))
			{
				// Falls back to the document's current page when the side panel offers no job
				// container.
				this.JobContainer = ActualSidePanelCurrent.JobContainer ?? this.Document?.PageCurrent as IJobContainer;
				this.PreviewDescriptor  = ActualSidePanelCurrent.PreviewDescriptor?.Clone();

				// A new descriptor always reloads the source, and processing is marked to run
				// without the usual debounce wait.
				_loadDataPending = true;
				_flagDataProcess.MarkChangeImmediate();
			}

			// Cleaner edits are detected by polling ChangeCount rather than through the
			// CleanerChanged handler, which does nothing.
			if (_cleanerHandles != null)
			{
				for(int i = 0; i < _cleanerHandles.Length; i++)
				{
					if (_cleanerHandles[i].DataCleaner.ChangeCount != _cleanerVersions[i])
					{
						_cleanerVersions[i] = _cleanerHandles[i].DataCleaner.ChangeCount;
						_flagDataProcess.MarkChange();
					}
				}
			}
			
			if (_refreshCleaners)
			{
				_refreshCleaners = false;
				this.CleanerHandles = this.Document?.ResolveJobCleaners(_jobRules)?.ToArray();
			}

			// Only one step starts per tick, and only while no table load or processing tracker
			// exists. A pending load wins over processing. The sync completion callbacks clear
			// these trackers, so the tick after a load finishes can start processing.
			if (_trackerLoadSourceTable == null && _trackerDataProcess == null)
			{
				if (_loadDataPending)
				{
					_loadDataPending = false;
					this.StartLoadSourceDocument();
					this.StartLoadSourceTable();
				}
				else if (_flagDataProcess.PerformChange())
				{
					this.StartProcessData();
				}
			}
		}
		
		/// <summary>
		/// The job count drives FilesJobEnabled, and the side panel links may need refreshing.
		/// </summary>
		private void OpenJobs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(this.FilesJobEnabled));
			CellChange_UpdateLinks();
		}
		private void OpenCleaners_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			CellChange_UpdateLinks();
		}

		private void _jobRules_JobChanged(JobRules sender, JobChangeEventArgs args)
		{
			// Only structural changes to the cleaner references matter; they defer re-resolving
			// the handles to the next timer tick.
			if (args.Container is CleanerReferenceCollection)
			{
				switch (args.Action)
				{
					case JobChangeAction.Add:
					case JobChangeAction.Remove:
					case JobChangeAction.Change:
					case JobChangeAction.AppendChild:
					case JobChangeAction.RemoveChild:
					case JobChangeAction.UpdateChild:
						_refreshCleaners = true;
						break;
				}
			}
		}

		private void _DataStream_CleanerChanged(object? sender, CleanerChangeEventArgs args) {}
				
		#endregion

		#region Action
		
		private          bool            _loadDataPending         = false;
		/// <summary>
		/// Used as the only cleaner when no handles are held, so processing still runs without a
		/// selected cleaner.
		/// </summary>
		private readonly DataCleanRules          _dataCleanerEmpty = DataCleanRules.CreateNew(false);

		/// <summary>
		/// Acts as a toggle: requesting the panel type that is already open sets it back to None,
		/// which closes it.
		/// </summary>
		private void ActionShowSidePanel(object objParam)
		{
			var ActiveParam = objParam.GetParameter<SidePanelType>(SidePanelType.None);
			if (ActiveParam == this.PanelType)
			{
				ActiveParam = SidePanelType.None;
			}
			this.PanelType = ActiveParam;
		}
		private bool CanShowSidePanel(object objParam)
		{
			var Param = objParam.GetParameter<SidePanelType>(SidePanelType.None);
			return true;
		}
		
		/// <summary>
		/// Does not load directly; it flags a reload and a reprocess for the timer tick to pick up.
		/// </summary>
		private void ActionLoadData(object obj)
		{
			_loadDataPending = true;
			_flagDataProcess.MarkChange();
		}
		private bool CanLoadData(object obj)
		{
			if (_fileCleanPreview?.Source == null)
			{
				return false;
			}

			return !this.IsLoadingData;
		}
		
		private void ActionRefresh(object objParam)
		{
			_flagDataProcess.MarkChange();
		}
		/// <summary>
		/// Enabled only when handles exist, auto refresh is off and no processing is running.
		/// </summary>
		private bool CanRefresh(object obj)
		{
			if (this.CleanerHandles == null)
			{
				return false;
			}

			return !_autoRefresh && !this.IsProcessingData;
		}
		
		#endregion

		#region Command

		private RelayCommand _cmdShowSidePanel;
		public ICommand CommandShowSidePanel
			=> _cmdShowSidePanel ?? (_cmdShowSidePanel = new RelayCommand(this.ActionShowSidePanel, this.CanShowSidePanel));

		public bool AutoRefresh
		{
			get => _autoRefresh;
			set => SetAndNotify(ref _autoRefresh, value);
		}
		public bool CanAutoRefresh
			=> true;
		
		public bool ShowRuleMarkers
		{
			get => _showRuleMarkers;
			set => SetAndNotify(ref _showRuleMarkers, value);
		}
		public bool CanShowRuleMarkers
			=> true;

		public bool ShowDeleted
		{
			get => _showDeleted;
			set => SetAndNotify(ref _showDeleted, value);
		}
		public bool CanShowDeleted
			=> true;

		private RelayCommand _relayCmdLoadData;
		public RelayCommand CommandLoadData
			=> _relayCmdLoadData ?? (_relayCmdLoadData = new RelayCommand(this.ActionLoadData, this.CanLoadData));

		private RelayCommand _relayCmdRefresh;
		public RelayCommand CommandRefresh
			=> _relayCmdRefresh ?? (_relayCmdRefresh = new RelayCommand(this.ActionRefresh, this.CanRefresh));

		#endregion


		#region Class Definition

		/// <summary>
		/// Does nothing while the source table is loading. An error source shows its error text, a
		/// text source loads up to 1,000 lines in the background, and anything else empties the
		/// document. The side panel cell and the headers are reset in every case.
		/// </summary>
		private void StartLoadSourceDocument()
		{
			if (!this.IsLoadingData)
			{
				if (_fileCleanPreview?.Source is ErrorSourceDescriptor ErrorSource)
				{
					_sourceDocument.Text  = ErrorSource.Error.ToString();
				}
				else if (_fileCleanPreview?.Source is ISourceDescriptorText RawSource)
				{
					LoadSourceTextParams P = new LoadSourceTextParams()
					{
						Source = RawSource,
						LineCount = _previewRowCount,
					};
					this.TaskLoadSourceDocument = Messenger.Start<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(P, this.AsyncLoadSourceDocumentComplete);
				}
				else
				{
					_sourceDocument.Text = string.Empty;
				}
				
				CellChange_Clear();
				CellChange_UpdateMessage();
				Window_UpdateHeaders();
			}
		}

		private void CancelLoadSourceDocument()
		{
			if (_trackerLoadSourceTable != null)
			{
				_trackerLoadSourceTable.Cancel();
			}
		}

		/// <summary>
		/// Runs on whatever thread completes the tracker; all state changes are posted to the UI
		/// dispatcher.
		/// </summary>
		private void AsyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
		{
			Delegate D = new Action<ITracker<LoadSourceTextResult>>(this.SyncLoadSourceDocumentComplete);
			Application.Current.Dispatcher.BeginInvoke(D, tracker);
		}
		
		private void SyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
		{
			// The tracker is cleared before the result is read, so the background indicators
			// update even if reading the result throws. A throw leaves the document empty.
			this.TaskLoadSourceDocument = null;
			try
			{
				LoadSourceTextResult? result = null;
				result = tracker.Result;
				if (result != null)
				{
					_sourceDocument.Text = result.Result;
				}
				else
				{
					_sourceDocument.Text = String.Empty;
				}
			}
			catch (Exception ex)
			{
				_sourceDocument.Text = String.Empty;
			}
			
			Window_UpdateHeaders();
		}

		/// <summary>
		/// Does nothing while the source table is loading. An error source puts its message in the
		/// status text and clears the grid, any other source loads up to 1,000 rows in the
		/// background, and no source clears the grid.
		/// </summary>
		private void StartLoadSourceTable()
		{
			if (!this.IsLoadingData)
			{
				if (_fileCleanPreview?.Source is ErrorSourceDescriptor ErrorSource)
				{
					this.StatusMessageSource = "Source Error:\n" + ErrorSource.Error.Message;
					_sourceGridModel.DataSource = null;
				}
				else if (_fileCleanPreview?.Source != null)
				{
					LoadBufferTableParams P = new LoadBufferTableParams()
					{
						Source   = _fileCleanPreview.Source,
						RowCount = _previewRowCount,
					};
					this.TaskLoadSourceTable = Messenger.Start<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(P, this.AsyncLoadSourceTableComplete);
				}
				else
				{
					_sourceGridModel.DataSource = null;
				}
				
				CellChange_Clear();
				CellChange_UpdateMessage();
				Window_UpdateHeaders();
			}
		}
		
		private void CancelLoadSourceTable()
		{
			if (_trackerLoadSourceTable != null)
			{
				_trackerLoadSourceTable.Cancel();
			}
		}

		private void AsyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
		{
			Delegate D = new Action<ITracker<LoadBufferTableResult>>(this.SyncLoadSourceTableComplete);
			// The duration is read on the callback thread, before the rest is posted to the UI
			// dispatcher.
			_intLoadDataTime  = tracker.Duration;
			Application.Current.Dispatcher.BeginInvoke(D, tracker);
		}
		
		private void SyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
		{
			// Clearing the tracker reopens the timer tick's gate for the next step. A throwing
			// result is reported in the status message instead of the grid.
			this.TaskLoadSourceTable = null;
			try
			{
				LoadBufferTableResult? result = null;
				result = tracker.Result;
				if (result != null)
				{
					_sourceGridModel.DataSource = result.Result;
				}
				else
				{
					_sourceGridModel.DataSource = null;
				}

				this.StatusMessageSource = String.Empty;
			}
			catch (Exception ex)
			{
				this.StatusMessageSource = "Unable to fetch source:\n" + ex.Message;
				_sourceGridModel.DataSource = null;
			}
			
			_sourceGridModel.AutoSizeColumns(true);
			RaisePropertyChanged(nameof(this.SourceColumnCount));
			RaisePropertyChanged(nameof(this.SourceRowCount));
			Window_UpdateHeaders();
		}
		
		/// <summary>
		/// Does nothing while processing runs. The cleaners run over the already loaded source grid
		/// table, wrapped as a buffer source, so only the previewed rows are processed.
		/// </summary>
		private void StartProcessData()
		{
			if (!this.IsProcessingData)
			{
				if (_fileCleanPreview != null)
				{
					DataCleanRules[]? cleaners = _cleanerHandles?.Select(hand => hand.DataCleaner).ToArray();
					// An empty handle array stays empty here; the empty rules are only used when
					// no handle array is held at all.
					if (cleaners == null)
					{
						cleaners = new[] {_dataCleanerEmpty};
					}
					
					ProcessPreviewTableParams P = new ProcessPreviewTableParams()
					{
						Source = new BufferSourceDescriptor(new BufferTableSourceContainer() { BufferTable = _sourceGridModel.DataSource }, new BufferSourceInstance() ),
						Target = _fileCleanPreview.Target,
						DataCleaners = cleaners,
					};
					this.TaskProcessData = Messenger.Start<ProcessPreviewTableAction, ProcessPreviewTableParams, ProcessPreviewTableResult>(P, this.AsyncProcessDataComplete);
				}
				else
				{
					this.PreviewTable.DataSource = null;
					_previewDocument.Text       = string.Empty;
				}
				
				CellChange_Clear();
				CellChange_UpdateMessage();
				Window_UpdateHeaders();
			}
		}
		
		private void CancelProcessData()
		{
			if (_trackerDataProcess != null)
			{
				_trackerDataProcess.Cancel();
			}
		}
		
		/// <summary>
		/// The result is read on the callback thread and any exception becomes a null result. The
		/// sync step then clears the processed grid.
		/// </summary>
		private void AsyncProcessDataComplete(ITracker<ProcessPreviewTableResult> tracker)
		{
			ProcessPreviewTableResult? result = null;
			try
			{
				result = tracker.Result;
			}
			catch (Exception ex) {}
			
			Delegate D = new Action<ProcessPreviewTableResult>(this.SyncProcessDataComplete);
			_intProcessDataTime  = tracker.Duration;
			Application.Current.Dispatcher.BeginInvoke(D, result);
		}

		private void SyncProcessDataComplete(ProcessPreviewTableResult sourceResult)
		{
			this.TaskProcessData = null;
			if (sourceResult != null)
			{
				_targetGridModel.DataSource = sourceResult.ResultTable;
				_previewDocument.Text = sourceResult.ResultText;
			}
			else
			{
				_targetGridModel.DataSource = null;
			}
			
			_targetGridModel.AutoSizeColumns(true);
			RaisePropertyChanged(nameof(this.ProcessedColumnCount));
			RaisePropertyChanged(nameof(this.ProcessedRowCount));
			RaisePropertyChanged(nameof(this.ProcessingTime));
			RaisePropertyChanged(nameof(this.RowsPerSecond));
			Window_UpdateHeaders();
		}
		
		#endregion

		#region Window Helpers
		
		private void Window_UpdateTitle()
		{
			InstanceTitle = TitleHelper.MakeApplicationTitle("Garridor Data Stream", "Preview", string.Empty, false);
		}
		
		/// <summary>
		/// A missing or error source shows "No Source" on both tables. Otherwise a row count is
		/// shown once data is present and idle, giving for example "Processed (No Cleaner): name -
		/// 250 rows", or "loading"/"processing" meanwhile.
		/// </summary>
		private void Window_UpdateHeaders()
		{
			if (_fileCleanPreview?.Source == null || _fileCleanPreview?.Source is ErrorSourceDescriptor)
			{
				TableSourceTitle    = "No Source";
				TableProcessedTitle = "No Source";
				return;
			}
			
			string  strTableSource    = "Source";
			string  strTableProcessed = "Processed";
			
			if (this.SourceTable.DataSource != null && !this.IsLoadingData)
			{
				TableSourceTitle = $"{strTableSource}: {_fileCleanPreview?.TargetName} - {this.SourceTable.DataSource.Rows.Count} rows";
			}
			else
			{
				TableSourceTitle = $"{strTableSource}: {_fileCleanPreview?.TargetName} - loading";
			}

			if (this.CleanerHandles == null)
			{
				strTableProcessed += " (No Cleaner)";
			}


			if (this.PreviewTable.DataSource != null && !this.IsProcessingData)
			{
				TableProcessedTitle = $"{strTableProcessed}: {_fileCleanPreview?.TargetName} - {this.PreviewTable.DataSource.Rows.Count} rows";
			}
			else
			{
				TableProcessedTitle = $"{strTableProcessed}: {_fileCleanPreview?.TargetName} - processing";
			}
		}
		
		/// <summary>
		/// Maps the top-left cell of a processed selection back to the source grid by column ID and
		/// row ID. Nothing changes unless both IDs are found there.
		/// </summary>
		private void CellChange_SyncSource(CellSelection cellSelection)
		{
			if (_sourceGridModel.DataSource != null && _targetGridModel.DataSource != null)
			{
				IDataColumn column = _targetGridModel.DataSource.Columns[cellSelection.Bounds.LeftColumn];
				IDataRow    row    = _targetGridModel.DataSource.Rows[cellSelection.Bounds.TopRow];

				int columnIndex = _sourceGridModel.DataSource.Columns.FindIDIndex(column.ID);
				int rowIndex    = _sourceGridModel.DataSource.Rows.FindIDIndex(row.ID);
				
				if (columnIndex != -1 && rowIndex != -1)
				{
					
					Cell          c = new Cell(columnIndex, rowIndex);
					CellSelection s = new CellSelection(c);
					
					this.StageCellCurrent = s;
					_sourceGridModel.ScrollModelIntoView(c);
				}
			}
		}

		/// <summary>
		/// The inverse mapping: the top-left source cell is located in the processed grid by IDs,
		/// and is selected and scrolled into view only when both IDs are found.
		/// </summary>
		private void CellChange_SyncTarget(CellSelection cellSelection)
		{
			if (_sourceGridModel.DataSource != null && _targetGridModel.DataSource != null)
			{
				IDataColumn column = _sourceGridModel.DataSource.Columns[cellSelection.Bounds.LeftColumn];
				ITextRow    row    = _sourceGridModel.DataSource.Rows[cellSelection.Bounds.TopRow];
				
				int columnIndex = _targetGridModel.DataSource.Columns.FindIDIndex(column.ID);
				int rowIndex    = _targetGridModel.DataSource.Rows.FindIDIndex(row.ID);
				
				if (columnIndex != -1 && rowIndex != -1)
				{
					
					Cell          c = new Cell(columnIndex, rowIndex);
					CellSelection s = new CellSelection(c);
					
					this.PreviewCellCurrent = s;
					_targetGridModel.ScrollModelIntoView(c);
				}
			}
		}

		/// <summary>
		/// Keeps an open cell-changes panel working on the same job rules and cleaner handles as
		/// this model.
		/// </summary>
		private void CellChange_UpdateLinks()
		{
			if (this.SidePanelCurrent is ISidePanelCellChanges Change)
			{
				Change.JobRules       = this.JobRules;
				Change.CleanerHandles = _cleanerHandles;
			}
		}
		
		private bool CellChange_Update(CellSelection cellSelection)
		{
			// Needs processed data, cleaner handles and a selection. It passes only the top-left
			// cell of the selection to the panel.
			if (_targetGridModel.DataSource != null && this.CleanerHandles != null && cellSelection != null)
			{
				if (this.SidePanelCurrent is ISidePanelCellChanges ChangePanel)
				{
					IDataColumn column = _targetGridModel.DataSource.Columns[cellSelection.Bounds.LeftColumn];
					IDataRow    row    = _targetGridModel.DataSource.Rows[cellSelection.Bounds.TopRow];
					
					ChangePanel.SetCell(_targetGridModel.DataSource, column, row);
				}
			}
			
			return false;
		}
		
		private void CellChange_Clear()
		{
			if (this.SidePanelCurrent is ISidePanelCellChanges ChangePanel)
			{
				ChangePanel.ClearCell();
			}
		}

		private void CellChange_UpdateMessage()
		{
			if (this.SidePanelCurrent is ISidePanelCellChanges ChangePanel)
			{
				// The first unmet requirement wins: source, then cleaner, then cell. An empty
				// message means all three are in place.
				string strMessage = string.Empty;
				if (_sourceGridModel.DataSource == null)
				{
					strMessage = "Please select a valid source";
				}
				else if (this.CleanerHandles == null)
				{
					strMessage = "Please select a Data Cleaner";
				}
				else if (_previewCellLocation == null || _previewCellLocation.IsEmpty())
				{
					strMessage = "Please select a cell";
				}
				
				ChangePanel.UpdateMessage(strMessage);
			}
		}
		
		#endregion
	}
}
