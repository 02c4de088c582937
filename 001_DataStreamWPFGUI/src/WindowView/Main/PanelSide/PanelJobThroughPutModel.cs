/*
 * View model for a side panel that lists file-clean previews for the current job. The job is taken
 * from the document's current page at construction and again on each MsgSourceJobChanged. Changing
 * the job clears both lists and marks a debounce flag. A 50 ms dispatcher timer polls that flag
 * and starts a PreviewFindDescriptorsAction through the messenger when no load is running. The
 * completion callback hands the result to the UI dispatcher, which processes conflicts, applies
 * the search filter into the bound collection, restores the previous selection and reports the
 * count. The ID of the last selected item is kept in view settings between instances.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataStream.Engine.Actions.Preview;
using DataStream.Engine.Job;
using DataStream.Engine.Job.Events;
using DataStream.Engine.Model;
using DataStream.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using DataStream.WPFGUI.WindowView.Preview.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.IO;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelListSync;
using WelmeLio.Core.MVVM.ViewModelListSync.Embellisher;
using WelmeLio.Core.MVVM.ViewModelListSync.Events;
using WelmeLio.Core.Text.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace DataStream.WPFGUI.WindowView.Main.PanelSide
{
    public class PanelJobThroughPutModel : BaseComponentViewModel, ISidePanelPreviewContainer
    {
		private IDocumentContainer _documentContainer;
		private IJobContainer _jobContainer;
        private JobRules _jobRules;
		/// <summary>
		/// Holds the full, unfiltered result of the last load. It is null until a load completes
		/// and is reset to null whenever the job rules change; while it is null,
		/// UpdateFilteredDescriptors does nothing.
		/// </summary>
		private List<FileCleanPreview> _listPreviewDescriptors;

		/// <summary>
		/// The bound view list, keyed by long, which wraps each FileCleanPreview in an
		/// ItemSourceFile. It is refilled from _listPreviewDescriptors through the search
		/// predicate.
		/// </summary>
		private readonly BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile> _viewPreviewDescriptors;
		private FileCleanPreview _previewDescriptorCurrent;
        private string _searchText = string.Empty;
        /// <summary>
        /// ID of the last selected preview. It is read from view settings at start and written back
        /// on dispose, so CheckSelection can reselect that item after a reload.
        /// </summary>
        private long _lastSelectedSource = 0;
        private ITracker _trackerLoadList;

        /// <summary>
        /// Supplies container, profile and format indexes for each list item. It is kept on the
        /// same JobRules as this model.
        /// </summary>
        private readonly JobIndexCache _profileIndexes = new JobIndexCache();
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();
        /// <summary>
        /// Marked when the job rules change and checked on each timer tick. A successful
        /// PerformChange triggers a forced reload.
        /// </summary>
        private readonly DebounceFlag _flagDataProcess = new DebounceFlag(100);

        #region Construction

        public PanelJobThroughPutModel(ZoneBase modelZone) : base(modelZone)
        {
			_viewPreviewDescriptors = new BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile>(source => new ItemSourceFile(source));
			// Keeps the view list sorted with FileCleanPreviewComparer regardless of the order the
			// loader returns.
			_viewPreviewDescriptors.SortComparer = new FileCleanPreviewComparer();
			_viewPreviewDescriptors.CollectionChanged += _viewPreviewDescriptors_CollectionChanged;
			_viewPreviewDescriptors.SelectionChanged += _viewPreviewDescriptors_SelectionChanged;

			// Lets job switches made elsewhere in the zone repoint this panel, through
			// Handler_MsgSourceJobChanged.
			Zone.Mediator.Register<MsgSourceJobChanged>(this, Handler_MsgSourceJobChanged);
			// Settings and the polling timer are skipped in design mode, so nothing polls for
			// reloads in the designer.
			if (!InDesignMode())
            {
                SettingsLoad();

                _timerUpdate.Tick += _timerUpdate_Tick;
                _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
                _timerUpdate.IsEnabled = true;
            }

            // Picks up the job of the page that is already current. If that page is not an
            // IJobContainer, the as-cast yields null and the panel stays empty.
            JobContainer =  Document.PageCurrent as IJobContainer;
		}

		/// <summary>
		/// Unhooks the timer and collection events, then saves the last selected ID, before base
		/// disposal runs.
		/// </summary>
		protected override void DisposeObject()
		{
            if (!InDesignMode())
            {
                _timerUpdate.Tick -= _timerUpdate_Tick;
                _timerUpdate.IsEnabled = false;
            }

			_viewPreviewDescriptors.CollectionChanged -= _viewPreviewDescriptors_CollectionChanged;
			_viewPreviewDescriptors.SelectionChanged -= _viewPreviewDescriptors_SelectionChanged;
			SettingsSave();

			base.DisposeObject();
		}

		#endregion

		#region Properties

		public IJobContainer JobContainer { get => _jobContainer;
            set
            {
                // JobRules is refreshed only when the container actually changes. A null container
                // clears the rules.
                if (this.SetAndNotify(ref _jobContainer, value))
                    JobRules = _jobContainer?.JobRules;
            }
        }

		public JobRules JobRules
        {
            get => _jobRules;
            private set
            {
				// Swapping the rules moves the JobChanged subscription and drops both the loaded
				// and the shown lists. It then points the index cache at the new rules and marks
				// the flag, so the next idle tick reloads.
				if (!Equals(_jobRules, value))
				{
					if (_jobRules is not null)
					{
                        _jobRules.JobChanged -= _jobRules_JobChanged;
					}

					_jobRules = value;
					_listPreviewDescriptors = null;
					_viewPreviewDescriptors.Clear();

					if (_jobRules is not null)
					{
                        _jobRules.JobChanged += _jobRules_JobChanged;
					}

                    _profileIndexes.JobRules = value;
                    RaisePropertyChanged(nameof(JobRules));

					_flagDataProcess.MarkChange();
				}
			}
        }

        public bool HaveJob => _jobRules is not null;

		public FileCleanPreview PreviewDescriptor
		{
			get => _previewDescriptorCurrent;
			set
			{
				// This is a reference comparison. A null selection leaves _lastSelectedSource
				// unchanged, so the earlier ID can still be restored.
				if (_previewDescriptorCurrent != value)
				{
                    _previewDescriptorCurrent = value;

                    if (_previewDescriptorCurrent is not null)
					{
						_lastSelectedSource = _previewDescriptorCurrent.ID;
					}

					RaisePropertyChanged(nameof(PreviewDescriptor));
				}
			}
		}

		public BoundItemCollectionSelectSync<long, FileCleanPreview, ItemSourceFile> PreviewDescriptors => _viewPreviewDescriptors;

		public ITracker TaskLoadList
		{
			get => _trackerLoadList;
			set
			{
				if (this.SetAndNotify(ref _trackerLoadList, value))
				{
					RaisePropertyChanged(nameof(IsLoadingList));
				}
			}
		}

		/// <summary>
		/// Returns false when no tracker is set; otherwise it is true until the tracker reports
		/// completion.
		/// </summary>
		public InvertableBool IsLoadingList => _trackerLoadList is not null ? !_trackerLoadList.IsCompleted() : false;

		/// <summary>
		/// The container is located from the zone on first access and then cached.
		/// </summary>
		public IDocumentContainer Document
		{
			get
			{
				if (_documentContainer is null)
				{
					_documentContainer = Zone.Locate<IDocumentContainer>();
				}

				return _documentContainer;
			}
		}

		public string SearchText
		{
			get => _searchText;
			set
			{
				if (this.SetAndNotify(ref _searchText, value))
				{
					// Each change re-filters the list that is already loaded, without starting a
					// new load.
					UpdateFilteredDescriptors();
				}
			}
		}

        #endregion

        #region Methods

		/// <summary>
		/// Asks for a load when the view list is empty or forceRefresh is set. StartLoadList still
		/// declines while a load is running or no job is set.
		/// </summary>
		public void Refresh(bool forceRefresh)
		{
			// Load profiles on first request
			if ((_viewPreviewDescriptors.Count == 0) | forceRefresh)
			{
				StartLoadList();
			}
		}

        #endregion

        #region EventHandlers

        private void _jobRules_JobChanged(JobRules sender, JobChangeEventArgs args)
        {
		}

        /// <summary>
        /// Because of the &amp;&amp; short-circuit, PerformChange is not called while a load is
        /// running. A marked change therefore waits for the first idle tick.
        /// </summary>
        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
			if (!IsLoadingList && _flagDataProcess.PerformChange())
			{
				Refresh(forceRefresh: true);
			}
		}
     
        private void _viewPreviewDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
		}
        private void _viewPreviewDescriptors_SelectionChanged(BoundItemCollectionSync<long, FileCleanPreview, ItemSourceFile> sender, BoundSelectChangeSyncEventArgs<long, FileCleanPreview> args)
        {
			// Only selections update PreviewDescriptor, not deselections, so deselecting an item
			// keeps the last preview shown.
			if( args.Item is not null && args.Item.IsSelected )
			{
				PreviewDescriptor = args.Item.Model;
			}
		}
		#endregion

		/// <summary>
		/// When the current page holds a job, this adopts it and returns true. Otherwise it returns
		/// false and the current job is kept.
		/// </summary>
		private bool Handler_MsgSourceJobChanged(object sender, MsgSourceJobChanged sourceChanged)
		{
			if( Document.PageCurrent is IJobContainer container)
			{
				JobContainer = container;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The executor comes from the current JobRules. Storing the returned tracker in
		/// TaskLoadList makes IsLoadingList true until SyncLoadListComplete clears it.
		/// </summary>
		private void StartLoadList()
		{		
			if (!IsLoadingList && HaveJob)
			{
				PreviewFindDescriptorsParams arguments = new PreviewFindDescriptorsParams()
				{
					ProcessorExecutor = JobRules.CreateExecutor()
				};			

				TaskLoadList = Messenger.Start<PreviewFindDescriptorsAction, 
                                               PreviewFindDescriptorsParams, 
                                               PreviewFindDescriptorsResult>(arguments, AsyncLoadListComplete);
            }
		}

		/// <summary>
		/// If reading tracker.Result throws, the exception is swallowed and null is passed on.
		/// Either way the result is marshalled to the UI dispatcher, because the bound collections
		/// are changed there.
		/// </summary>
		private void AsyncLoadListComplete(ITracker<PreviewFindDescriptorsResult> tracker)
		{
			// Tracker complete, only the dispatcher object is valid
			PreviewFindDescriptorsResult caseResult = null;

			try
			{
				caseResult = tracker.Result;
			}
			catch (Exception)
			{
			}

			Application.Current.Dispatcher.BeginInvoke(SyncLoadListComplete, caseResult);
		}
		/// <summary>
		/// Clears the tracker first, so IsLoadingList turns false even when the load failed and
		/// sourceResult is null.
		/// </summary>
		private void SyncLoadListComplete(PreviewFindDescriptorsResult sourceResult)
		{
			TaskLoadList = null;

			if (sourceResult is not null)
			{
				FileCleanConflictCheck fileCleanHandler = new FileCleanConflictCheck();

				// The order matters here. Conflicts are processed on the full list, then the
				// filtered view is rebuilt from it, and only then is the selection restored
				// against the rebuilt view.
				_listPreviewDescriptors = sourceResult.Result;
				fileCleanHandler.ProcessTasksInline(_listPreviewDescriptors);
				UpdateFilteredDescriptors();
                CheckSelection();

                // Reports the total number of loaded previews, not the number shown after
                // filtering.
                _documentContainer.UpdateLiteMessage(_listPreviewDescriptors.Count);
            }
        }	

		private void UpdateFilteredDescriptors()
		{
			if (_listPreviewDescriptors is null)
			{
				return;
			}

			// Create filtered selection
			Func<FileCleanPreview, bool> predicate;

			// An empty search text keeps every loaded item.
			if (string.IsNullOrEmpty(_searchText))
			{
				predicate = item => true;
			}
			else
			{
				// An item is kept when its source location, source name or target name matches the
				// wildcard built from the search text.
				string searchWildCard = _searchText.MakeOpenWildcard();

				predicate = item => item.SourceLocation.IsWildcardMatch(searchWildCard, true) ||
									item.SourceName.IsWildcardMatch(searchWildCard, true) ||
									item.TargetName.IsWildcardMatch(searchWildCard, true);
			}

			// Hands the filtered items to Load, with UpdateProfileIndex as the callback for each
			// ItemSourceFile.
			_viewPreviewDescriptors.Load(_listPreviewDescriptors.Where(predicate), UpdateProfileIndex);
		}

		/// <summary>
		/// Select item that was previously selected
		/// Required on a refresh
		/// </summary>
		private void CheckSelection()
        {
            if (_viewPreviewDescriptors.Count == 0)
            {
                return;
            }

            // For example, if _lastSelectedSource is 42 and an item with ID 42 passed the filter,
            // that item is reselected. Otherwise the first item in sorted order is selected.
            FileCleanPreview userPrevious = _viewPreviewDescriptors.Find(file => Equals(file.ID, _lastSelectedSource));

            if (userPrevious is not null)
            {
                _viewPreviewDescriptors.SetSelectedItem(userPrevious);
            }
            else
            {
                _viewPreviewDescriptors[0].IsSelected = true;
            }
        }

        /// <summary>
        /// Fills four indexes on the wrapper: container and profile indexes from the model's
        /// Source, and container and format indexes from its Target.
        /// </summary>
        private void UpdateProfileIndex(ItemSourceFile sourceFile)
        {
            sourceFile.SourceContainerIndex = _profileIndexes.GetSourceContainerIndex(sourceFile.Model.Source);
			sourceFile.SourceProfileIndex   = _profileIndexes.GetSourceProfileIndex(sourceFile.Model.Source);
			sourceFile.OutputContainerIndex = _profileIndexes.GetOutputContainerIndex(sourceFile.Model.Target);
			sourceFile.OutputFormatIndex    = _profileIndexes.GetOutputFormatIndex(sourceFile.Model.Target);
        }

        #region Commands
        private RelayCommand _relayCmdSearchClear;
        private RelayCommand _relayCmdLoadFiles;
        private RelayCommand _relayCmdShowPreview;


        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public RelayCommand CommandSearchClear => _relayCmdSearchClear ?? (_relayCmdSearchClear = new RelayCommand(ActionSearchClear, ActionCanSearchClear));
        public RelayCommand CommandLoadFiles => _relayCmdLoadFiles ?? (_relayCmdLoadFiles = new RelayCommand(ActionLoadFiles, CanLoadFiles));
		public RelayCommand CommandShowPreview => _relayCmdShowPreview ?? (_relayCmdShowPreview = new RelayCommand(ActionShowPreview, CanShowPreview));

        private void ActionSearchClear(object objParam) => SearchText = string.Empty;
        /// <summary>
        /// Clearing is offered only when there is search text and no load is running.
        /// </summary>
        private bool ActionCanSearchClear(object objParam) => !IsLoadingList && !string.IsNullOrEmpty(_searchText);

		private void ActionLoadFiles(object obj) => Refresh(forceRefresh: true);
        private bool CanLoadFiles(object obj) => !IsLoadingList;

		/// <summary>
		/// Shows the clicked item's preview, then sends MsgShowPreview with Open set to true to all
		/// mediator listeners. Parameters of any other type are ignored.
		/// </summary>
		private void ActionShowPreview(object obj)
		{
			if( obj is ItemSourceFile sourceFile)
			{
				PreviewDescriptor = sourceFile.Model;

				Zone.Mediator.SendAll(this, new MsgShowPreview()
				{
					Open = true
				});
			}
        }
		private bool CanShowPreview(object obj) => obj is ItemSourceFile;

        #endregion

		#region Settings

		private void SettingsLoad()
		{
			// Defaults to 0 when nothing is saved. CheckSelection then matches only an item whose
			// ID is 0, or else falls back to the first item.
			_lastSelectedSource = ViewSettings.GetValue("SourceLastSelected", 0);
		}

		private void SettingsSave()
		{
			ViewSettings["SourceLastSelected"] = _lastSelectedSource;
		}

		#endregion
	}
}
