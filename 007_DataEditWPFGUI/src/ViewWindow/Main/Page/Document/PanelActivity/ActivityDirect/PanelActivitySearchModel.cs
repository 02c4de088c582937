/*
 * Runs the search and replace activity panel for a document grid. A rule code picks a cell rule
 * type, and the rule is loaded from a per-type JSON file and placed in a rule host. Whenever the
 * rule, scope or options change, UpdatePreview builds a fresh processor into the shared processor
 * context. The highlight effect and IsCellMatch both read that context, SearchChanged is raised,
 * and a background match count restarts. The navigation commands walk cell iterators built from
 * the header and body flags and the captured selection bounds. The replace commands hand a
 * processor to document command actions, and panel options persist through ViewSettings.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Macro;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.EditorDataCleaner;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ActionView.GridView;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Collections;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
	/// <summary>
	/// Logical activity panel workspace for <see cref="DocumentPageModel"/>
	/// </summary>
	public class PanelActivitySearchModel : BasePanelActivityModel, IActivityPanelSearch
	{
		/// <summary>
		/// Subfolder under the user data path that holds the saved rules, one JSON file per rule
		/// class name.
		/// </summary>
		private readonly string _rootStorePath;
		/// <summary>
		/// Holds the rule being edited; its CleanerChanged event drives the deferred preview
		/// refresh and recount.
		/// </summary>
		private DataCleanCellRuleHost? _ruleHost;
		private IEditorPanel? _currentCenterPanel;
		/// <summary>
		/// Shared by the highlight effect and IsCellMatch; its CellProcessor is replaced by
		/// UpdatePreview and set to null when no rule is hosted.
		/// </summary>
		private readonly ProcessorContextRule _processorContext;
		private readonly SearchHighlightEffect _searchHighlight;
		private string _currentRuleCode = string.Empty;
		private bool _enableReplace = true;
		/// <summary>
		/// Starts as Selected when the grid has a block selection at construction time, otherwise
		/// Document.
		/// </summary>
		private EditScopeMulti _editScopeApply;
		private bool _headerInclude;
		private bool _bodyInclude = true;
		private bool _wrapSearch;
		private bool _showChanges = true;
		private bool _highlightMatches = true;
		private bool _highlightChanges = true;
		/// <summary>
		/// Copy of the grid selection taken only while the scope is Selected; null means the whole
		/// data view is searched.
		/// </summary>
		private CellSelection? _selectionSnapShot;
		/// <summary>
		/// Passed with each found position when navigation selects a cell; refreshed when the
		/// document or data view changes and Empty when there is no view.
		/// </summary>
		private CellRect _viewBounds = CellRect.Empty;
		/// <summary>
		/// True when the next find should test the current cell itself; navigation sets it false so
		/// repeated Next or Previous moves past the last match, and user selection or rule edits
		/// set it back to true.
		/// </summary>
		private bool _findCurrent = true;
		/// <summary>
		/// Set only while navigation changes the grid selection, so SelectionChanged ignores that
		/// change and keeps _findCurrent false and the snapshot unchanged.
		/// </summary>
		private bool _inNavigation;
		/// <summary>
		/// Null while a count is running or when none has completed.
		/// </summary>
		private long? _matchCount;
		private IAnalysisTracker? _taskMatchCount;
		private RelayCommand? _cmdMoveFirst;
		private RelayCommand? _cmdMovePrevious;
		private RelayCommand? _cmdMoveNext;
		private RelayCommand? _cmdMoveLast;
		private RelayCommand? _cmdUpdateSelected;
		private RelayCommand? _cmdUpdateAll;
		private event EventHandler? _searchChanged;
		/// <summary>
		/// Creates a new instance of <see cref="PanelActivitySearchModel"/>
		/// </summary>
		/// <param name="zoneParent">Application zone instance</param>
		/// <param name="gridView">Document view instance</param>
		public PanelActivitySearchModel(ZoneBase zoneParent, IDocumentView gridView)
			: base(zoneParent, gridView)
		{
			BaseCoreViewModel.InDesignMode();
			_rootStorePath = "Search";
			// Fills the option fields directly before the host and effect exist, so no setter side
			// effects run here.
			SettingsLoad();
			_ruleHost = new DataCleanCellRuleHost();
			_ruleHost.CleanerChanged += _ruleHost_CleanerChanged;
			_processorContext = new ProcessorContextRule(DocumentView.DataView);
			_searchHighlight = new SearchHighlightEffect(_processorContext);
			// Must come before CaptureSelection, which reads the scope to decide whether to
			// snapshot.
			_editScopeApply = GridView.Selection.IsBlock() ? EditScopeMulti.Selected : EditScopeMulti.Document;
			CaptureSelection();
			// Going through the property runs ShowRule, which loads the rule, builds the preview
			// and starts the first count.
			CurrentRuleCode = ViewSettings.GetValue<string>("LastRule", "text_replace");
		}


		/// <summary>
		/// Disposes the object when overridden
		/// </summary>
		protected override void DisposeObject()
		{
			// Options are saved before teardown, and both effect lists are cleared so the grid
			// stops drawing search highlights.
			SettingsSave();
			GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();
			GridView.CellEffects.Remove<SearchHighlightEffect>();

			// The private setter saves the outgoing rule to file, clears the center panel and
			// cancels any running count.
			CurrentCleanerRule = null;
			if (_ruleHost != null)
			{
				_ruleHost.CleanerChanged -= _ruleHost_CleanerChanged;
				_ruleHost = null;
			}
			BaseCoreViewModel.InDesignMode();
			base.DisposeObject();
		}
		/// <inheritdoc/>
		public override bool ShowClose => true;
		/// <inheritdoc/>
		public override string Title => _enableReplace ? "Replace" : "Search";
		/// <summary>
		/// The panel type for this instance
		/// </summary>
		public override ActivityPanelType PanelType => _enableReplace ? ActivityPanelType.Replace : ActivityPanelType.Search;
		/// <summary>
		/// Gets the minimum height
		/// </summary>
		public override int MinuminHeight => 220;
		/// <summary>
		/// Gets or sets rule code for to use
		/// </summary>
		public string CurrentRuleCode
		{
			get => _currentRuleCode;
			set
			{
				// Lowercasing makes codes that differ only in case compare equal, so they do not
				// reload the rule.
				value = value?.ToLower();
				if (SetAndNotify(ref _currentRuleCode, value))
				{
					ShowRule(_currentRuleCode);

					ZoneApplication.Current.Mediator.SendOne(this, new MsgShowIndex(_currentRuleCode, -1));
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to use replace or not
		/// </summary>
		public bool EnableReplace
		{
			get => _enableReplace;
			set
			{
				if (SetAndNotify(ref _enableReplace, value))
				{
					// Each step reads _enableReplace, so the panel, preview and titles follow the
					// new mode.
					SyncReplaceMode(CurrentCenterPanel);
					UpdatePreview();
					RaisePropertyChanged(nameof(Title));
					RaisePropertyChanged(nameof(PanelType));
					RaisePropertyChanged(nameof(ActionTitle));
					// ShowRule is also called directly because the code may be unchanged while its
					// mapping is not; "text_replace_lookup" maps to a different rule type
					// depending on _enableReplace.
					CurrentRuleCode = ViewSettings.GetValue<string>("LastRule", "text_replace");
					ShowRule(_currentRuleCode);
				}
			}
		}
		/// <summary>
		/// Gets update action title
		/// </summary>
		public string ActionTitle => _enableReplace ? "Replace All" : "Find All";
		/// <summary>
		/// Gets or sets on popup panel apply
		/// </summary>
		public EditScopeMulti ApplyScope
		{
			get => _editScopeApply;
			set
			{
				if (SetAndNotify(ref _editScopeApply, value))
				{
					// The snapshot is recaptured first so the preview and count use the bounds of
					// the new scope.
					CaptureSelection();
					UpdatePreview();
					StartMatchCount();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to include header
		/// </summary>
		public bool HeaderInclude
		{
			get => _headerInclude;
			set
			{
				if (SetAndNotify(ref _headerInclude, value))
				{
					// Keeps at least one area searched; with body already off, turning header off
					// turns body on, and the nested setter then sees body true and does not
					// recurse again.
					if (_headerInclude == false && _bodyInclude == false)
						BodyInclude = true;
					// Effects are attached or removed to match the flags, and the grid is redrawn
					// because header highlighting may have changed.
					CheckHighlight();
					GridView.RedrawAll();
					StartMatchCount();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to search body area
		/// </summary>
		public bool BodyInclude
		{
			get => _bodyInclude;
			set
			{
				if (SetAndNotify(ref _bodyInclude, value))
				{
					// Mirror of the HeaderInclude rule: turning off body while header is off turns
					// header back on.
					if (_headerInclude == false && _bodyInclude == false)
						HeaderInclude = true;
					CheckHighlight();
					GridView.RedrawAll();
					StartMatchCount();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to wrap search
		/// </summary>
		public bool WrapSearch
		{
			get => _wrapSearch;
			// Affects only the navigation iterators; the match count always builds a non-wrapping
			// iterator.
			set => SetAndNotify(ref _wrapSearch, value);
		}
		/// <summary>
		/// Get or sets whether potential changes should be displayed
		/// </summary>
		public bool ShowChanges
		{
			get => _showChanges;
			set
			{
				if (SetAndNotify(ref _showChanges, value))
				{
					UpdatePreview();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to highlight matches
		/// </summary>
		public bool HighlightMatches
		{
			get => _highlightMatches;
			set
			{
				if (SetAndNotify(ref _highlightMatches, value))
				{
					UpdatePreview();
					// SearchChanged is raised because GetMatchExpression returns null while
					// highlighting is off, so listeners must re-read the pattern.
					OnSearchChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether to highlight changes
		/// </summary>
		public bool HighlightChanges
		{
			get => _highlightChanges;
			set
			{
				if (SetAndNotify(ref _highlightChanges, value))
				{
					UpdatePreview();
				}
			}
		}
		/// <summary>
		/// Gets current editor rule for creating
		/// a new editor instance when required
		/// </summary>
		public RuleOperationCell_Base? CurrentCleanerRule
		{
			get => _ruleHost.HostedCleanerRule as RuleOperationCell_Base;
			private set
			{
				if (Equals(_ruleHost.HostedCleanerRule, value) == false)
				{
					// The outgoing rule is written to its JSON file before replacement, so its
					// edits return when that rule type is chosen again.
					if (_ruleHost.HostedCleanerRule != null)
						this.Rule_ToFile(_ruleHost.HostedCleanerRule);

					_ruleHost.HostedCleanerRule = value;
					// The processor is rebuilt before the editor panel is created, so the preview
					// matches the new rule.
					UpdatePreview();
					OnSearchChanged();
					if (_ruleHost.HostedCleanerRule != null)
					{
						// Builds the editor view model for the rule through the mapper; the
						// CurrentCenterPanel setter then syncs its replace mode.
						CurrentCenterPanel = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(null, _ruleHost.HostedCleanerRule);

						StartMatchCount();
					}
					else
					{
						CurrentCenterPanel = null;
						// With no rule there is nothing to count, so any running count action is
						// cancelled.
						StopMatchCount();
					}

					RaisePropertyChanged(nameof(CurrentCleanerRule));

				}
			}
		}
		/// <summary>
		/// Gets current active editor panel for this filter instance
		/// </summary>
		public IEditorPanel? CurrentCenterPanel
		{
			get => _currentCenterPanel;
			private set
			{
				if (Equals(_currentCenterPanel, value) == false)
				{
					_currentCenterPanel = value;

					// A new panel gets its replace visibility synced; a null panel needs none.
					if (_currentCenterPanel is not null)
						SyncReplaceMode(_currentCenterPanel);

					RaisePropertyChanged(nameof(CurrentCenterPanel));
				}
			}
		}
		/// <summary>
		/// Gets current match count
		/// </summary>
		public long? MatchCount
		{
			get => _matchCount;
			private set => SetAndNotify(ref _matchCount, value);
		}
		/// <summary>
		/// Gets match count task
		/// </summary>
		public IAnalysisTracker? TaskMatchCount
		{
			get => _taskMatchCount;
			private set
			{
				if (Equals(_taskMatchCount, value) == false)
				{
					// Replacing or clearing the tracker cancels the previous count, so only the
					// latest count stays current.
					if (_taskMatchCount is not null)
						_taskMatchCount.Cancel();

					_taskMatchCount = value;

					RaisePropertyChanged(nameof(TaskMatchCountRunning));
				}
			}
		}
		/// <summary>
		/// Gets current pattern matcher for search and replace
		/// </summary>
		/// <see cref="System.Text.RegularExpressions.Regex"/>
		public Regex? GetMatchExpression()
		{
			// A null result tells SearchChanged listeners that no pattern should be highlighted.
			if (_highlightMatches == false)
				return null;

			return _processorContext?.CellProcessor?.GetMatchExpression();
		}
		/// <summary>
		/// Gets editor rule for clean
		/// </summary>
		/// <returns>Returns the rule</returns>
		public ProcessorOperationCell_Base? CreateCellProcessor() => _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
		/// <summary>
		/// Gets whether match count task is running
		/// </summary>
		public bool TaskMatchCountRunning => _taskMatchCount is not null;
		/// <summary>
		/// Gets search selection bounds
		/// </summary>
		/// <returns>Returns selection bounds</returns>
		public CellRect GetSearchBounds()
		{
			// No snapshot means the scope is not Selected, so bounds cover the whole data view.
			if (_selectionSnapShot == null)
				return new CellRect(DocumentView.DataView);
			return _selectionSnapShot.Bounds;
		}
		/// <summary>
		/// Occurs when match pattern has changed
		/// </summary>
		public event EventHandler SearchChanged
		{
			add => _searchChanged += value;
			remove => _searchChanged -= value;
		}
		/// <summary>
		/// Fires on search changed
		/// </summary>
		protected virtual void OnSearchChanged()
		{
			_searchChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Move to first instance of matched text
		/// </summary>
		public ICommand CommandMoveFirst => _cmdMoveFirst ?? (_cmdMoveFirst = new RelayCommand(ActionMoveFirst, CanMoveFirst));
		/// <summary>
		/// Move to previous instance of matched text
		/// </summary>
		public ICommand CommandMovePrevious => _cmdMovePrevious ?? (_cmdMovePrevious = new RelayCommand(ActionMovePrevious, CanMovePrevious));
		/// <summary>
		/// Move to next instance of matched text
		/// </summary>
		public ICommand CommandMoveNext => _cmdMoveNext ?? (_cmdMoveNext = new RelayCommand(ActionMoveNext, CanMoveNext));
		/// <summary>
		/// Move to last instance of matched text
		/// </summary>
		public ICommand CommandMoveLast => _cmdMoveLast ?? (_cmdMoveLast = new RelayCommand(ActionMoveLast, CanMoveLast));
		/// <summary>
		/// Updates selected text with replacment text
		/// </summary>
		public ICommand CommandUpdateSelected => _cmdUpdateSelected ?? (_cmdUpdateSelected = new RelayCommand(ActionReplace, CanReplace));
		/// <summary>
		/// Updates all matched text with replacment text
		/// </summary>
		public override ICommand CommandUpdateAll => _cmdUpdateAll ?? (_cmdUpdateAll = new RelayCommand(ActionUpdate, CanUpdate));
		/// <summary>
		/// Gets the refresh command
		/// </summary>
		public override ICommand CommandRefresh => null;

		#region CommandMove
		private void ActionMoveFirst(object objParam)
		{
			// The wrap setting is passed to the iterator, and a null iterator means nothing can be
			// searched.
			var iterator = CreateIterator(_wrapSearch);
			if (iterator == null)
				return;

			// Starting at the first position with the current cell included lets a match in the
			// very first cell be found.
			iterator.MoveFirst();
			if (ViewFindHelper.FindNext(iterator, true, IsCellMatch))
			{
				_findCurrent = false;
				// Brackets the selection change so SelectionChanged does not reset _findCurrent or
				// the snapshot.
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("SRCH", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("SRCH", "No match found");
			}
		}
		private bool CanMoveFirst(object objParam) => true;
		private void ActionMovePrevious(object objParam)
		{
			var iterator = CreateIterator(_wrapSearch);
			if (iterator == null)
				return;

			// _findCurrent decides whether the starting cell counts; it is true right after a user
			// selection and false after a previous match, so repeated presses step backwards.
			if (ViewFindHelper.FindPrevious(iterator, _findCurrent, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("SRCH", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("SRCH", "No match found");
			}
		}
		private bool CanMovePrevious(object objParam) => true;
		private void ActionMoveNext(object objParam)
		{
			var iterator = CreateIterator(_wrapSearch);
			if (iterator == null)
				return;

			// Same as previous but searching forward; after a match, _findCurrent stays false so
			// the next press moves on.
			if (ViewFindHelper.FindNext(iterator, _findCurrent, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("SRCH", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("SRCH", "No match found");
			}
		}
		private bool CanMoveNext(object objParam) => true;
		private void ActionMoveLast(object objParam)
		{
			var iterator = CreateIterator(_wrapSearch);
			if (iterator == null)
				return;

			// Starting at the last position with the current cell included lets a match in the
			// final cell be found.
			iterator.MoveLast();
			if (ViewFindHelper.FindPrevious(iterator, true, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("SRCH", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("SRCH", "No match found");
			}
		}
		private bool CanMoveLast(object objParam) => true;
		#endregion CommandMove
		#region CommandUpdateSelected
		private void ActionReplace(object objParam)
		{
			// A fresh processor is created for each action from the hosted rule.
			ProcessorOperationCell_Base? processor = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (processor == null)
				return;

			// Always replaces within the current selection, whatever ApplyScope is; search mode
			// does nothing here.
			if (_enableReplace)
				DocumentPage?.StartCommandAction(new CmdActionApplyRuleReplace()
				{
					ApplyScope = EditScopeMulti.Selected,
					IndlcudeHeader = _headerInclude,
					IndlcudeBody = _bodyInclude,
				}, processor);

		}
		private bool CanReplace(object objParam)
		{

			if (_ruleHost?.HostedCleanerRule == null)
				return false;
			var page = DocumentPage;
			if (_enableReplace)
				return CmdActionApplyRule.CanExecute(page?.ActionContext, objParam);
			return false;
		}

		#endregion CommandUpdateSelected		
		#region CommandUpdateAll
		private void ActionUpdate(object objParam)
		{
			ProcessorOperationCell_Base? processor = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (processor == null)
				return;

			if (_enableReplace)
			{
				// Document and Selected act on the current page only; AllOpen starts the same
				// action, sharing one processor, on every document page in the container; any
				// other scope does nothing.
				switch (_editScopeApply)
				{
					case EditScopeMulti.Document:
					case EditScopeMulti.Selected:
						DocumentPage?.StartCommandAction(new CmdActionApplyRuleReplace()
						{
							ApplyScope = _editScopeApply,
							IndlcudeHeader = _headerInclude,
							IndlcudeBody = _bodyInclude,
						}, processor);
						break;
					case EditScopeMulti.AllOpen:
						foreach (var item in DocumentContainer?.Pages.Iterate<IPageDocument>())
						{
							item.StartCommandAction(new CmdActionApplyRuleReplace()
							{
								ApplyScope = _editScopeApply,
								IndlcudeHeader = _headerInclude,
								IndlcudeBody = _bodyInclude,
							}, processor);
						}
						break;
					default:
						return;
				}
			}
			else
			{
				// In search mode the "Find All" button runs CmdActionConstructSendSearch on the
				// current page instead of replacing.
				DocumentPage?.ProcessCommandAction(new CmdActionConstructSendSearch(), objParam);
			}
		}
		private bool CanUpdate(object objParam)
		{
			if (_ruleHost?.HostedCleanerRule == null)
				return false;
			var page = DocumentPage;
			if (_enableReplace)
			{
				// AllOpen is enabled without checking any page context; other scopes ask
				// CmdActionApplyRule about the current page.
				return _editScopeApply switch
				{
					EditScopeMulti.Document => CmdActionApplyRule.CanExecute(page?.ActionContext, objParam),
					EditScopeMulti.Selected => CmdActionApplyRule.CanExecute(page?.ActionContext, objParam),
					EditScopeMulti.AllOpen => true,
					_ => CmdActionApplyRule.CanExecute(page?.ActionContext, objParam),
				};
			}
			else
				return CmdActionConstructSendSearch.CanExecute(page?.ActionContext, objParam);
		}
		#endregion CommandUpdateAll

		/// <summary>
		/// Can save activity state
		/// </summary>
		public override void SaveState()
		{
			// Persists both the rule file and the panel options so a later LoadState or new panel
			// restores them.
			if (_ruleHost.HostedCleanerRule != null)
				this.Rule_ToFile(_ruleHost.HostedCleanerRule);

			SettingsSave();
		}
		/// <summary>
		/// Can load activity state
		/// </summary>
		public override void LoadState()
		{
			SettingsLoad();
		}

		/// <summary>
		/// Called by owner when loop timer has an event and the instance should check refresh
		/// </summary>
		/// <returns>Returns true when updated</returns>
		protected override bool PeriodCallback()
		{
			// This panel does no timed refresh.
			return false;
		}
		/// <summary>
		/// Called when the document is changing
		/// </summary>
		protected override void OnDocumentChanging()
		{
			base.OnDocumentChanging();
		}
		/// <summary>
		/// Called when the document has changed
		/// </summary>
		protected override void OnDocumentChanged()
		{
			UpdateViewBounds();
			base.OnDocumentChanged();
		}
		/// <summary>
		/// Called when data view is about to change
		/// </summary>
		protected override void OnDataViewChanging()
		{
			// The rule is saved before the data view changes.
			if (_ruleHost.HostedCleanerRule != null)
				this.Rule_ToFile(_ruleHost.HostedCleanerRule);

			base.OnDataViewChanging();
		}
		/// <summary>
		/// Called when data view has changed
		/// </summary>
		protected override void OnDataViewChanged()
		{
			// View bounds follow the new data view so navigation selections stay within it.
			UpdateViewBounds();
			base.OnDataViewChanged();
		}
		/// <summary>
		/// Called when instance has been activated
		/// </summary>
		protected override void OnActivated()
		{
			if (this.GridView != null)
			{
				// Re-attaches highlight effects per the header and body flags, because
				// deactivation removed them.
				CheckHighlight();
			}
			base.OnActivated();
		}
		/// <summary>
		/// Called when instance has been de-activated
		/// </summary>
		protected override void OnDeActivated()
		{
			if (this.GridView != null)
			{
				// Removes the highlights while the panel is inactive.
				GridView.CellEffects.Remove<SearchHighlightEffect>();
				GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();
			}
			base.OnDeActivated();
		}
		/// <summary>
		/// Called when async action has completed state
		/// </summary>
		/// <param name="execution">Execution type</param>
		protected override void OnAsyncAction(ExecutionType execution)
		{
			switch (execution)
			{
				case ExecutionType.Start:
					break;
				case ExecutionType.AsyncStart:
					break;
				case ExecutionType.AsyncComplete:
					break;
				case ExecutionType.Complete:
					// After an action completes, for example a replace, the data may have changed,
					// so matches are counted again.
					StartMatchCount();
					break;
			}
			base.OnAsyncAction(execution);
		}

		/// <inheritdoc/>
		protected override void SelectionChanged()
		{
			// Selection changes made by navigation are ignored.
			if (_inNavigation)
				return;

			_findCurrent = true;
			CaptureSelection();
			// Only the Selected scope depends on the selection; the refresh is deferred at Input
			// priority so it runs after the selection change is processed.
			if (_editScopeApply == EditScopeMulti.Selected)
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
				{
					UpdatePreview();
					StartMatchCount();
				});
		}

		private void _ruleHost_CleanerChanged(object sender, CleanerChangeEventArgs args)
		{
			// A rule edit invalidates the last match position, so the next find tests the current
			// cell again.
			_findCurrent = true;
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
			{
				UpdatePreview();
				OnSearchChanged();
				StartMatchCount();
			});
		}

		private void ShowRule(string? strRuleType)
		{
			if (string.IsNullOrEmpty(strRuleType))
				return;

			RuleOperationCell_Base? rcNew = null;
			// Maps the code to a rule type; unknown codes fall back to the text rule, and
			// "text_replace_lookup" in search mode also falls back, e.g. lookup with replace off
			// gives TextRemoveDuplicates and so RuleOperationCell_TextReplace.
			var ruletype = strRuleType.ToLower() switch
			{
				"text_replace" => RuleTypeOperatorCell.TextRemoveDuplicates,
				"number_replace" => RuleTypeOperatorCell.NumbersAlter,
				"datetime_replace" => RuleTypeOperatorCell.DateTimeAlter,
				"text_replace_lookup" => _enableReplace ? RuleTypeOperatorCell.TextAlterLookup : RuleTypeOperatorCell.TextRemoveDuplicates,
				_ => RuleTypeOperatorCell.TextRemoveDuplicates
			};
			// A new rule is loaded only when the type differs, so choosing the same type again
			// keeps the rule being edited.
			if (CurrentCleanerRule?.RuleType != ruletype)
			{
				switch (ruletype)
				{
					case RuleTypeOperatorCell.TextRemoveDuplicates:
						rcNew = Rule_FromFile(() => new RuleOperationCell_TextReplace());
						break;
					case RuleTypeOperatorCell.NumbersAlter:
						rcNew = Rule_FromFile(() => new RuleOperationCell_NumbersReplace());
						break;
					case RuleTypeOperatorCell.DateTimeAlter:
						rcNew = Rule_FromFile(() => new RuleOperationCell_DateTimeReplace());
						break;
					case RuleTypeOperatorCell.TextAlterLookup:
						rcNew = Rule_FromFile(() => new RuleOperationCell_LookupReplace());
						// An empty lookup rule gets one blank item.
						if (rcNew is RuleOperationCell_LookupReplace rclu && rclu.LookupItems.Count == 0)
						{
							rclu.LookupItems.Add(new LookupItem());
						}
						break;
				}
				if (rcNew != null)
				{
					// Stores the code string, not the type, so the lookup choice is remembered
					// even when search mode maps it to the text rule.
					ViewSettings["LastRule"] = strRuleType;
					CurrentCleanerRule = rcNew;
				}
			}
		}

		private T Rule_FromFile<T>(Func<T> createRule) where T : CleanRule_Base
		{
			// initialise
			var fileName = Rule_GetPath(typeof(T));
			// Stays null when the file is missing or cannot be decoded, so the factory supplies a
			// default rule.
			T? result = default;

			try
			{
				if (File.Exists(fileName))
				{
					using (TextReader Reader = new StreamReader(fileName, Encoding.UTF8, true))
					{
						result = JSON.DecodeFrom<T>(Reader);
					}
				}

			}
			catch (Exception ex)
			{
				// A file that fails to load is logged and deleted, so the next load starts from a
				// default rule.
				AppLog.Output.WriteError("Loading rule", "Panel Search", ex);
				try
				{
					File.Delete(fileName);
				}
				catch { }
			}
			// A null result, from a missing or failed file, falls back to the factory.
			if (result is null)
				result = createRule();
			return result;
		}

		private void Rule_ToFile<T>(T rcSave) where T : CleanRule_Base
		{
			// track
			if (rcSave is null)
				return;

			// save
			var fileName = Rule_GetPath(rcSave.GetType());
			try
			{
				// The false argument overwrites the file rather than appending.
				using (TextWriter Writer = new StreamWriter(fileName, false, Encoding.UTF8))
				{
					JSON.EncodeTo(rcSave, Writer);
				}
			}
			catch (Exception ex)
			{
				// A failed write deletes the file so a partial JSON file is not left to be loaded
				// later.
				AppLog.Output.WriteError("Saving rule", "Panel Search", ex);
				try
				{
					File.Delete(fileName);
				}
				catch { }
			}
		}

		private string Rule_GetPath(Type typeRule)
		{
			var folderPath = AppEnvironment.UserDataPath + "\\" + _rootStorePath;
			// CreateDirectory does nothing when the folder already exists; e.g.
			// RuleOperationCell_TextReplace is stored as
			// UserDataPath\Search\RuleOperationCell_TextReplace.json.
			Directory.CreateDirectory(folderPath);
			return folderPath + "\\" + typeRule.Name + ".json";
		}

		private void StartMatchCount()
		{
			// Without a processor there is no pattern to count.
			if (_processorContext?.CellProcessor == null)
				return;

			// Clears the shown count and cancels the previous tracker before the new count starts.
			MatchCount = null;
			TaskMatchCount = null;
			// Wrapping is off so each cell in the bounds is visited once.
			var iterator = CreateIterator(false);
			if (iterator != null)
			{
				CountMatchesAction action = new CountMatchesAction(iterator, IsCellMatch);
				// The stored tracker identifies the current count; completion reports back through
				// AsyncMatchCountComplete.
				TaskMatchCount = DocumentPage.AnalysisManager.StartAction(action, AsyncMatchCountComplete);
			}
		}

		private void StopMatchCount()
		{
			DocumentPage.AnalysisManager?.CancelAction(typeof(CountMatchesAction));
		}

		void AsyncMatchCountComplete(IAnalysisTracker<long?> tracker)
		{
			// The callback is posted to the UI dispatcher before it touches bound properties.
			Application.Current.Dispatcher.BeginInvoke(new Action<IAnalysisTracker<long?>>(SyncMatchCountComplete), tracker);
		}

		void SyncMatchCountComplete(IAnalysisTracker<long?> tracker)
		{
			// ignore message
			if (ReferenceEquals(_taskMatchCount, tracker) == false)
				return;

			TaskMatchCount = null;
			try
			{
				// Reading Result may throw; the error is logged and MatchCount stays null.
				MatchCount = tracker.Result;
			}
			catch (Exception ex)
			{
				AppLog.Output.WriteError("Calculation error", "Sync Match Count", ex);
			}
		}

		private void SyncReplaceMode(IEditorPanel editorPanel)
		{
			if (editorPanel is IEditorPanelReplace panelReplace)
				panelReplace.ShowReplace = _enableReplace;
			// AllOpen is allowed only in replace mode; switching to search falls back to Document
			// through the ApplyScope setter, which recaptures, refreshes and recounts.
			if (_enableReplace == false && _editScopeApply == EditScopeMulti.AllOpen)
				ApplyScope = EditScopeMulti.Document;
		}

		private ICellIterator? CreateIterator(bool wrapSearch)
		{
			// Header only searches column heads, body only searches data cells, and the final case
			// covers both areas and any other combination.
			if (_headerInclude && !_bodyInclude)
			{
				return GridView.CreateColumnIterator(GetSearchBounds(), wrapSearch);
			}

			if (!_headerInclude && _bodyInclude)
			{
				return GridView.CreateCellIterator(GetSearchBounds(), wrapSearch);
			}

			return GridView.CreateCellColumnIterator(GetSearchBounds(), wrapSearch);
		}

		void UpdatePreview()
		{
			var editor = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (editor == null)
				_processorContext.CellProcessor = null;
			else
			{
				// Highlighting is limited to the snapshot unless the scope is Document; the
				// snapshot is null for any scope other than Selected.
				_searchHighlight.Selection = _editScopeApply == EditScopeMulti.Document ? null : _selectionSnapShot;
				if (_enableReplace)
				{
					_searchHighlight.ShowChanges = _showChanges;
					_searchHighlight.HighlightChanges = _highlightChanges;
				}
				else
				{
					// Search mode never previews changes, whatever the saved options say.
					_searchHighlight.ShowChanges = false;
					_searchHighlight.HighlightChanges = false;
				}
				_searchHighlight.HighlightMatches = _highlightMatches;
				// The processor is assigned after the effect options, and the redraw below then
				// uses all of them.
				_processorContext.CellProcessor = editor;
			}
			GridView?.RedrawAll();
		}

		bool IsCellMatch(ICell cell)
		{
			string value;
			// Column head cells are matched against the column name, body cells against the cell
			// text.
			if (cell.IsColumnHead)
				value = DocumentView.DataView.Columns[cell.Column].Name;
			else
				value = DocumentView.DataView[cell.Row, cell.Column];
			return _processorContext.IsMatch(cell.Column, cell.Row, value);
		}

		private void CheckHighlight()
		{

			// The same effect instance serves both the header and cell effect lists.
			if (_headerInclude)
				GridView.ColumnHeaderEffects.AddIfAbsent(_searchHighlight);
			else
				GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();

			if (_bodyInclude)
				GridView.CellEffects.AddIfAbsent(_searchHighlight);
			else
				GridView.CellEffects.Remove<SearchHighlightEffect>();
		}

		private void CaptureSelection()
		{
			if (_editScopeApply == EditScopeMulti.Selected)
				_selectionSnapShot = new CellSelection(GridView.Selection);
			else
				_selectionSnapShot = null;
		}

		private void UpdateViewBounds()
		{
			var view = DocumentPage?.ViewCurrent?.DocumentView?.DataView;
			if (view is null)
			{
				// With no view, bounds are Empty.
				_viewBounds = CellRect.Empty;
				return;
			}
			_viewBounds = new CellRect(view);
		}

		private void SettingsLoad()
		{
			// The defaults match the field initializers; fields are set directly so no
			// notifications or refreshes fire.
			_headerInclude = ViewSettings.GetValue(nameof(HeaderInclude), false);
			_bodyInclude = ViewSettings.GetValue(nameof(BodyInclude), true);
			_wrapSearch = ViewSettings.GetValue(nameof(WrapSearch), false);
			_showChanges = ViewSettings.GetValue(nameof(ShowChanges), true);
			_highlightMatches = ViewSettings.GetValue(nameof(HighlightMatches), true);
			_highlightChanges = ViewSettings.GetValue(nameof(HighlightChanges), true);
		}

		private void SettingsSave()
		{

			// Keys are the property names, matching SettingsLoad so each value round-trips.
			ViewSettings[nameof(HeaderInclude)] = _headerInclude;
			ViewSettings[nameof(BodyInclude)] = _bodyInclude;
			ViewSettings[nameof(WrapSearch)] = _wrapSearch;
			ViewSettings[nameof(ShowChanges)] = _showChanges;
			ViewSettings[nameof(HighlightMatches)] = _highlightMatches;
			ViewSettings[nameof(HighlightChanges)] = _highlightChanges;
		}
	}
}
