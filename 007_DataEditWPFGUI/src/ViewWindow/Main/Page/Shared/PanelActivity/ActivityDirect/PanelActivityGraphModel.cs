/*
 * Backs the graph activity panel. Choosing a graph type swaps in a matching data-selection
 * sub-model. The calculate command asks that selector for parameters, adds the source view, type
 * and region, and starts a background GraphCalculateAction through the page's processor. Its
 * completion is marshalled to the UI dispatcher, where the returned records are stored. GraphData
 * is built lazily from those records, the current type and the summary from GetSummary, and is
 * cached until a new result or a type change clears it. Only one calculation tracker is held:
 * replacing it cancels the old one, and completions from replaced trackers are ignored.
 */
using DataEdit.Engine.SummaryFrame.Constant;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.Model.GraphData;
using DataEdit.WPFGUI.ViewWindow.GraphViewer;
using DataEdit.WPFGUI.ViewWindow.GraphViewer.Params;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.Graph.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DataEdit.Engine.Actions.AsyncView;
using DataEdit.Engine.SummaryFrame.Model;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
    public class PanelActivityGraphModel : BasePanelActivityModel
	{
		#region Member Data

		/// <summary>
		/// Display entries for every GraphType value, built once in the constructor and exposed
		/// unchanged through GraphTypes.
		/// </summary>
		private readonly List<ListEntry<GraphType>> _graphTypes;
		private GraphType _graphType;
		private IGraphDataSelection _dataSelector;
		private ITracker _taskGraphCalculate;
        private readonly IDataEditResourceService _sharedResource;
        /// <summary>
        /// Records from the last successful calculation; null means there is nothing to copy or
        /// save, which disables those commands.
        /// </summary>
        private List<GraphRecord> _graphRecords;
		/// <summary>
		/// Lazily built graph cache; any code that sets it to null makes the next GraphData read
		/// rebuild it.
		/// </summary>
		private GraphDataBase _graphData;
		private RelayCommand _cmdCopy;
		private RelayCommand _cmdSaveAs;
		private RelayCommand _cmdShowWindow;
        private RelayCommand _cmdCalculate;
        /// <summary>
        /// Supplied from outside through InjectCopyAction and InjectSaveAsAction; while either is
        /// null, its command reports it cannot execute.
        /// </summary>
        private Action _injectCopyAction;
        private Action<string> _injectSaveAsAction;

        #endregion
        #region Constructor

        public PanelActivityGraphModel(IDocumentView gridView)
			: base(gridView)
		{
			_graphTypes = Enum<GraphType>.GetDisplayList().ToList();
            EnvironmentHelper.InDesignMode();

            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();

            // Assigned through the property rather than the field, so the setter's selector
            // creation and graph clearing run when the value changes.
            GraphType = GraphType.Bar;
        }

		#endregion

		protected override void DisposeObject()
		{
            EnvironmentHelper.InDesignMode();

            // Assigning null through the setter disposes the current selector, so no separate
            // dispose call is needed here.
            DataSelector = null;
			base.DisposeObject();
		}

		#region Public Properties

		public override bool ShowClose { get { return true; } }
        public override string Title { get { return "Data Graph"; } }
        public override ActivityPanelType PanelType { get { return ActivityPanelType.Graph; } }
        public override int MinuminHeight { get { return 245; } }
        public IEnumerable<ListEntry<GraphType>> GraphTypes { get { return _graphTypes; } }

        public GraphType GraphType
		{
			get { return _graphType; }
			set { if (SetAndNotify(ref _graphType, value))
                {
                    // Plot gets a plot selector, while Bar and Line share a group selector. For
                    // any other type the selector stays null and the previous one is kept, but the
                    // graph is still cleared.
                    IGraphDataSelection selector = null;

                    switch (_graphType)
                    {
                        case GraphType.Plot:
                            selector = new SubGraph_PlotModel(this);
                            break;
                        case GraphType.Bar:
                        case GraphType.Line:
                            selector = new SubGraph_GroupModel(this);
                            break;
                    }

                    if (selector != null) DataSelector = selector;
                    // Any records already held were calculated for the previous type, so they are
                    // discarded.
                    ClearGraph();
                }
            }
		}

		public IGraphDataSelection DataSelector
        {
			get { return _dataSelector; }
			// The outgoing selector is disposed before replacement, and the new one is initialised
			// before the change is raised, so bindings only see an initialised selector.
			private set { if (!Equals(_dataSelector, value))
                {
                    if (_dataSelector != null)
                    {
                        _dataSelector.Dispose();
                        _dataSelector = null;
                    }

                    _dataSelector = value;
                    if (_dataSelector != null) _dataSelector.Initialise();
                    RaisePropertyChanged("DataSelector");
                }
            }
        }

        public ITracker TaskGraphCalculate
        {
            get { return _taskGraphCalculate; }
            // The outgoing tracker is cancelled, so assigning null or a new tracker stops a
            // calculation that is still running.
            private set
            {
                if (!Equals(_taskGraphCalculate, value))
                {
                    if (_taskGraphCalculate != null)
                    {
                        _taskGraphCalculate.Cancel();
                        _taskGraphCalculate = null;
                    }

                    _taskGraphCalculate = value;

                    RaisePropertyChanged("TaskGraphCalculate");
                }
            }
        }

        public GraphDataBase GraphData
        {
            get
            {
                if (_graphData == null)
                {
                    // Built on the first read after a reset, and reused until _graphData is nulled
                    // again.
                    _graphData = GraphDataHelper.ToGraph(_graphRecords, GetSummary(), _graphType);
                }

                return _graphData;
            }
        }

        public Action InjectCopyAction { get { return _injectCopyAction; } set { _injectCopyAction = value; } }
        public Action<string> InjectSaveAsAction { get { return _injectSaveAsAction; } set { _injectSaveAsAction = value; } }


        public ICommand CommandCopy { get { return _cmdCopy ?? (_cmdCopy = new RelayCommand(ActionCopy, CanCopy)); } }
        public ICommand CommandSaveAs { get { return _cmdSaveAs ?? (_cmdSaveAs = new RelayCommand(ActionSaveAs, CanSaveAs)); } }
        public ICommand CommandShowWindow { get { return _cmdShowWindow ?? (_cmdShowWindow = new RelayCommand(ActionShowWindow, CanShowWindow)); } }
        public ICommand CommandCalculate { get { return _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate)); } }
        /// <summary>
        /// Shares the _cmdCalculate field with CommandCalculate, so whichever getter runs first
        /// creates the single RelayCommand that both return.
        /// </summary>
        public override ICommand CommandUpdateAll { get { return _cmdCalculate ?? (_cmdCalculate = new RelayCommand(ActionCalculate, CanCalculate)); } }
        public override ICommand CommandRefresh { get { return null; } }

        #endregion
        #region Public Methods

        public override void SaveState()
        {
        }

        public override void LoadState()
        {
        }

        #endregion
        #region Private Methods


        #region ActionCopy

        private void ActionCopy(object objParam)
        {
            if (_injectCopyAction == null) return;
            _injectCopyAction();
        }

        private bool CanCopy(object objParam)
        {
            if (_injectCopyAction == null) return false;
            // Both conditions must hold: an injected action and a completed result.
            return _graphRecords != null;
        }

        #endregion
        #region ActionSaveAs

        private void ActionSaveAs(object objParam)
        {
            if (_injectSaveAsAction == null) return;

            // The initial folder comes from the remembered "Application/LastUtilityOpened"
            // location, falling back to the user's Personal folder.
            var message = new MsgShowSaveFile
            {
                Title = "Save Graph Image",
                Filter = "PNG Files (*.png)|*.png|JPG Files (*.jpg, *.jpeg)|*.jpg;*.jpeg|Bitmap Files (*.bmp)|*.bmp|All Files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation("Application/LastUtilityOpened", Environment.SpecialFolder.Personal)
            };

            // The message must be handled and the user must confirm. Only then is the file written
            // through the injected action and its location remembered for next time.
            if (ApplicationInstance.Current.Mediator.SendOne(this, message) && message.Proceed)
            {
                _injectSaveAsAction(message.FileName);
                AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", message.FileName);
            }
        }

        private bool CanSaveAs(object objParam)
        {
            if (_injectSaveAsAction == null) return false;
            return _graphRecords != null;
        }

        #endregion
        #region ActionShowWindow

        private void ActionShowWindow(object objParam)
        {
            var importParameters = new GraphViewerParams()
            {
                GraphName = "View Graph",
                GraphSource = () => GraphDataHelper.ToGraph(_graphRecords, GetSummary(), _graphType)
            };

            ViewManager.ShowViewInline<WindowGraphViewerModel>(DocumentContainer as BaseViewModel, re => re.Parameters = importParameters);
        }

        private bool CanShowWindow(object objParam)
        {
            return true;
        }

        #endregion
        #region ActionCalculate

        private void ActionCalculate(object objParam)
        {
            StopGraphCalculate();
            StartGraphCalculate();
        }

        private bool CanCalculate(object objParam)
        {
            // Requires a data view with at least one column and one row, plus a selector to build
            // parameters.
            if (DocumentView?.DataView == null) return false;
            if (_dataSelector == null) return false;
            return (DocumentView.DataView.Columns.Count > 0 && DocumentView.DataView.Rows.Count > 0);
        }

        #endregion

        /// <summary>
        /// Tells the selector when background work starts and completes, then lets the base class
        /// handle the same event.
        /// </summary>
        protected override void OnAsyncAction(ExecutionType execution)
        {
            switch (execution)
            {
                case ExecutionType.AsyncStart:
                    _dataSelector?.OnBackgroundUpdate(true);
                    break;

                case ExecutionType.AsyncComplete:
                    _dataSelector?.OnBackgroundUpdate(false);
                    break;
            }

            base.OnAsyncAction(execution);
        }

        #region StopGraphCalculate

        private void StopGraphCalculate()
        {
            TaskGraphCalculate = null;
        }

        #endregion
        #region StartGraphCalculate

        private void StartGraphCalculate()
        {
            // If there is no selector or it returns no parameters, nothing starts and the tracker
            // stays cleared.
            var parameters = _dataSelector?.MakeActionParameters();

            TaskGraphCalculate = null;
            if (parameters != null)
            {
                // These fields are filled here rather than by the selector. Region is null when
                // the page or its document is missing.
                parameters.Source = DocumentView.DataView;
                parameters.GraphType = _graphType;
                parameters.Region = DocumentPage?.DataDocument?.DocumentRegion;

                // If DocumentPage is null, this stores null and no calculation runs.
                TaskGraphCalculate = DocumentPage?.Processor.Start<GraphCalculateAction, GraphCalculateParams, GraphCalculateResult>(
                    parameters, 
                    AsyncGraphCalculateComplete);
            }
        }

        private void AsyncGraphCalculateComplete(ITracker<GraphCalculateResult> tracker)
        {
            // The completion callback may arrive off the UI thread. It is queued on the
            // application dispatcher so fields and change notifications are touched there.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<GraphCalculateResult>>(SyncGraphCalculateComplete), tracker);
        }

        private void SyncGraphCalculateComplete(ITracker<GraphCalculateResult> tracker)
        {
            // Drops stale results. For example, if calculate is clicked twice, the first tracker's
            // late completion finds _taskGraphCalculate pointing at the second tracker and
            // returns.
            if (!ReferenceEquals(_taskGraphCalculate, tracker)) return;
            // Releases the tracker first; the setter calls Cancel on it even though it has already
            // completed.
            TaskGraphCalculate = null;

            try
            {
                // Reading Result or its Data may throw. Any exception leaves no records, which
                // also disables copy and save.
                var graphResult = tracker.Result;
                _graphRecords = graphResult.Data;
                // Invalidates the cache so the next GraphData read rebuilds it from the new
                // records.
                _graphData = null;
            }
            catch (Exception)
            {
                _graphRecords = null;
                _graphData = null;
            }

            RaisePropertyChanged("GraphData");
            AppEnvironment.StartMemoryCleanup();
        }

        private void ClearGraph()
        {
            _graphData = null;
            _graphRecords = null;
            RaisePropertyChanged("GraphData");
        }

        private SummaryCalculation GetSummary()
        {
            // A group selector supplies its own summary. A plot uses Average when its Y type is
            // Long or Double and Count otherwise. Any other selector, or none, gives Count.
            if (_dataSelector is SubGraph_GroupModel group) return group.SummaryPresent;
            if (_dataSelector is SubGraph_PlotModel plot)
            {
                if (plot.TypeY == TextType.Long || plot.TypeY == TextType.Double)
                {
                    return SummaryCalculation.Average;
                }
            }

            return SummaryCalculation.Count;
        }

        #endregion


        #endregion
    }
}
