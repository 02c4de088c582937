/*
 * Drives a toolbox panel that previews and applies one cell-cleaning rule to the grid of the
 * current document, and searches the grid for cells the rule would change. The chosen rule lives
 * in a DataCleanCellRuleHost; whenever the rule, its edits, the scope or the display flags change,
 * UpdatePreview builds a fresh processor and gives it to the shared ProcessorContextRule, which
 * the ToolBoxHighlightEffect reads while the grid redraws. Navigation commands walk a cell
 * iterator over the search bounds and test each cell with IsCellMatch. Each rule type is kept as
 * its own JSON file under the user data folder, and the panel flags go to ViewSettings.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.Engine.DataCleanRule;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using DataEdit.Engine.Actions.Direct.Macro;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorDataCleaner;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.EntityRelationship.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
	public class PanelActivityToolboxModel : BasePanelActivityModel, Interface.IActivityPanelNavigable
	{
		/// <summary>
		/// Folder name under AppEnvironment.UserDataPath where Rule_GetPath keeps one JSON file per
		/// rule type.
		/// </summary>
		private readonly string					_rootStorePath = "ToolBox";
		private DataCleanCellRuleHost			_ruleHost = null;
		private IEditorPanel                    _currentCenterPanel;
		/// <summary>
		/// One context is shared by the highlight effect and IsCellMatch, so the preview and the
		/// search always judge cells with the same processor.
		/// </summary>
		private readonly ProcessorContextRule   _processorContext;
		private readonly ToolBoxHighlightEffect	_toolBoxHighlight;

		private string							_currentRuleCode = string.Empty;

		private Engine.Actions.Constant.Activity.EditScopeMulti _editScopeApply = Engine.Actions.Constant.Activity.EditScopeMulti.Document;

		private bool							_headerInclude = false;
		private bool							_bodyInclude = true;
		private bool							_wrapSearch = false;

		private bool							_showChanges = true;
		private bool							_highlightChanges = true;

		/// <summary>
		/// Holds a CellSelection only while the scope is Selection; otherwise null, which
		/// GetSearchBounds reads as the whole data view.
		/// </summary>
		private CellSelection					_selectionSnapShot = null;
		/// <summary>
		/// Kept up to date by UpdateViewBounds on document and data view changes; CellRect.Empty
		/// when no view is available.
		/// </summary>
		private CellRect						_viewBounds = CellRect.Empty;
		/// <summary>
		/// Set around selection changes made by the navigation commands so that SelectionChanged
		/// ignores them.
		/// </summary>
		private bool							_inNavigation = false;


		public PanelActivityToolboxModel(Interface.IDocumentView gridView)
			: 
			base(gridView)
		{
			// Settings are read first so that the flags copied into the highlight effect below
			// hold the stored values, not the field defaults.
			SettingsLoad();

			_ruleHost = new DataCleanCellRuleHost();
			_ruleHost.CleanerChanged += _ruleHost_CleanerChanged;

			_processorContext = new ProcessorContextRule(DocumentView.DataView);
			_toolBoxHighlight = new ToolBoxHighlightEffect(_processorContext);
						
			// A block selection at opening starts the panel in Selection scope; it must be set
			// before CaptureSelection so the snapshot is taken.
			if (GridView.Selection.IsBlock())
			{
				_editScopeApply = Engine.Actions.Constant.Activity.EditScopeMulti.Selection;
			}

			_toolBoxHighlight.ShowChanges = _showChanges;
			_toolBoxHighlight.HighlightChanges = _highlightChanges;

			CaptureSelection();

			// Done last because the setter loads the rule, builds its editor panel and runs
			// UpdatePreview, all of which need the host, context and snapshot above.
			CurrentRuleCode = ViewSettings.GetValue<string>("LastRule", "text_replace");
		}



		#region Disposable		

		protected override void DisposeObject()
		{
			// The held rule is saved by the CurrentCleanerRule setter below, which writes it to
			// file before clearing it and also disposes the editor panel.
			SettingsSave();

			// Remove highlight
			GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
			GridView.CellEffects.Remove<ToolBoxHighlightEffect>();			
			
			// Dispose of the Rule
			this.CurrentCleanerRule = null;

			// And the host
			if (_ruleHost != null)
			{
				_ruleHost.CleanerChanged -= _ruleHost_CleanerChanged;
				_ruleHost = null;
			}

			base.DisposeObject();
		}

		#endregion



		#region Properties

		/// <summary>
		/// Unlike the other values here, MinuminHeight (255) sets a minimum for the panel height.
		/// </summary>
		public override bool ShowClose => true;

		public override string Title => "Toolbox";

		public override DataEdit.WPFGUI.Constant.ActivityPanelType PanelType => DataEdit.WPFGUI.Constant.ActivityPanelType.Toolbox;

		public override int MinuminHeight => 255;


		public string CurrentRuleCode
		{
			get { return _currentRuleCode; }
			set 
			{
				// Codes are lowercased before comparison, so "Text_Replace" and "text_replace" are
				// the same value and do not reload the rule.
				value = value?.ToLower();
				if (SetAndNotify(ref _currentRuleCode, value)) 
				{
					// forceCreate is false, so a rule stored on disk for this type is loaded if
					// present; an unknown code leaves the current rule unchanged.
					ShowRule(_currentRuleCode, false);
					ApplicationInstance.Current.Mediator.SendOne<MsgShowIndex>(this, new MsgShowIndex(_currentRuleCode, -1));
				}
			}
		}

		
		public Engine.Actions.Constant.Activity.EditScopeMulti ApplyScope
		{
			get 
			{
				return _editScopeApply;
			}
			set
			{
				if (SetAndNotify(ref _editScopeApply, value))
				{
					// The snapshot is taken or cleared before the preview, since UpdatePreview
					// reads it to decide which cells to highlight.
					CaptureSelection();
					UpdatePreview();
				}
			}
		}

		public bool HeaderInclude
		{
			get { return _headerInclude; }
			set 
			{
				// HeaderInclude and BodyInclude keep the rule that at least one is true. Clearing
				// HeaderInclude while BodyInclude is false sets BodyInclude through its setter,
				// which redraws, and then this setter redraws again.
				if (SetAndNotify(ref _headerInclude, value))
				{
					// Body must be included
					if (!_headerInclude && !_bodyInclude)
					{
						BodyInclude = true;
					}
					CheckHighlight();
					GridView.RedrawAll();
				}
			}
		}

		public bool BodyInclude
		{
			get { return _bodyInclude; }
			set
			{
				// Mirror of HeaderInclude: clearing the body while the header is off turns the
				// header back on.
				if (SetAndNotify(ref _bodyInclude, value))
				{
					// Header must be included
					if (!_headerInclude && !_bodyInclude)
					{
						HeaderInclude = true;
					}
					CheckHighlight();
					GridView.RedrawAll();
				}
			}
		}

		public bool WrapSearch
		{
			get { return _wrapSearch; }
			set { SetAndNotify(ref _wrapSearch, value); }
		}

		public bool ShowChanges
		{
			get { return _showChanges; }
			set
			{
				if (SetAndNotify(ref _showChanges, value))
				{
					UpdatePreview();
				}
			}
		}

		public bool HighlightChanges
		{
			get { return _highlightChanges; }
			set
			{
				if (SetAndNotify(ref _highlightChanges, value))
				{
					UpdatePreview();
				}
			}
		}

		public CleanRule_Base CurrentCleanerRule
		{
			get { return _ruleHost.HostedCleanerRule; }
			private set
			{
				// Before switching, the outgoing rule is written to its own file, so the edits
				// made to it return the next time that rule type is shown.
				if (!Equals(_ruleHost.HostedCleanerRule, value))
				{
					// This is current being held
					if (_ruleHost.HostedCleanerRule != null)
						Rule_ToFile(_ruleHost.HostedCleanerRule);

					_ruleHost.HostedCleanerRule = value;
					if (_ruleHost.HostedCleanerRule != null)
					{
						// Create panel
						CurrentCenterPanel = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(_ruleHost, _ruleHost.HostedCleanerRule);
					}
					else
					{
						CurrentCenterPanel = null;
					}
					UpdatePreview();

					// Notifies with this property's name; CurrentCenterPanel raises its own change
					// as it is assigned.
					RaisePropertyChanged();
				}
			}
		}

		public IEditorPanel CurrentCenterPanel
		{
			get { return _currentCenterPanel; }
			private set
			{
				if (!Equals(_currentCenterPanel, value))
				{
					// The old editor panel is passed to ObjectHelper.TryDispose before being
					// replaced, so each panel is dropped once when the rule changes or the panel
					// closes.
					if (_currentCenterPanel != null)
					{
						ObjectHelper.TryDispose(_currentCenterPanel);
					}

					_currentCenterPanel = value;

					RaisePropertyChanged();
				}
			}
		}


		#endregion



		#region Commands

		private RelayCommand _cmdMoveFirst = null;
		public ICommand CommandMoveFirst => _cmdMoveFirst ?? (_cmdMoveFirst = new RelayCommand(ActionMoveFirst, CanMoveFirst));

		private void ActionMoveFirst(object objParam)
		{
			// MoveFirst places the iterator at the start of the search bounds; passing true lets
			// the cell at that start position match as well.
			var iterator = CreateIterator();
			if (iterator == null)
				return;

			iterator.MoveFirst(); 
			if (Engine.Helper.ViewFindHelper.FindNext(iterator, true, IsCellMatch))
			{
				// After a hit, _findCurrent is false so the next search moves past this cell
				// instead of finding it again.
				_findCurrent = false;
				// The flag stops SelectionChanged from treating this programmatic selection as a
				// user move, which would reset _findCurrent and replace the snapshot.
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("TBX", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("TBX", "No match found" );
			}
		}

		private bool CanMoveFirst(object objParam)
		{
			return true;
		}


		private RelayCommand _cmdMovePrevious = null;
		public ICommand CommandMovePrevious => _cmdMovePrevious ?? (_cmdMovePrevious = new RelayCommand(ActionMovePrevious, CanMovePrevious));

		private void ActionMovePrevious(object objParam)
		{
			var iterator = CreateIterator();
			if (iterator == null)
				return;

			// _findCurrent is true after the user moved the selection or the rule changed, so the
			// current cell itself may count as a match.
			if (Engine.Helper.ViewFindHelper.FindPrevious(iterator, _findCurrent, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("TBX", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("TBX", "No match found");
			}
		}

		private bool CanMovePrevious(object objParam)
		{
			return true;
		}

		private RelayCommand _cmdMoveNext = null;
		public ICommand CommandMoveNext => _cmdMoveNext ?? (_cmdMoveNext = new RelayCommand(ActionMoveNext, CanMoveNext));

		private void ActionMoveNext(object objParam)
		{
			var iterator = CreateIterator();
			if (iterator == null)
				return;

			if (Engine.Helper.ViewFindHelper.FindNext(iterator, _findCurrent, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("TBX", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("TBX", "No match found");
			}
		}

		private bool CanMoveNext(object objParam)
		{
			return true;
		}


		private RelayCommand _cmdMoveLast = null;
		public ICommand CommandMoveLast => _cmdMoveLast ?? (_cmdMoveLast = new RelayCommand(ActionMoveLast, CanMoveLast));

		private void ActionMoveLast(object objParam)
		{
			var iterator = CreateIterator();
			if (iterator == null)
				return;

			// Mirror of ActionMoveFirst: start from the last position and search backward, letting
			// that last cell match.
			iterator.MoveLast();
			if (Engine.Helper.ViewFindHelper.FindPrevious(iterator, true, IsCellMatch))
			{
				_findCurrent = false;
				_inNavigation = true;
				GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
				GridView.GotoCell(iterator.Position);
				_inNavigation = false;
				DocumentPage?.ShowNotification("TBX", "Match found at " + GridView.Selection?.MakeDescription());
			}
			else
			{
				DocumentPage?.ShowNotification("TBX", "No match found");
			}
		}

		private bool CanMoveLast(object objParam)
		{
			return true;
		}



		private RelayCommand _cmdUpdateSelected = null;
		public ICommand CommandUpdateSelected => _cmdUpdateSelected ?? (_cmdUpdateSelected = new RelayCommand(ActionReplace, CanReplace));

		private void ActionReplace(object objParam)
		{
			// A new processor is built for each run from the rule as it stands now; rules whose
			// processor is not a ProcessorOperationCell_Base do nothing.
			var cmp = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (cmp == null)
				return;

			// Only apply to doc view
			DocumentPage?.StartCommandAction<CmdActionApplyRule>(
				new CmdActionApplyRule()
				{
					ApplyScope = Engine.Actions.Constant.Activity.EditScopeMulti.Selection,
					IndlcudeHeader = _headerInclude,
					IndlcudeBody = _bodyInclude
				},
				cmp);
		}

		private bool CanReplace(object objParam)
		{
			if (_ruleHost?.HostedCleanerRule == null)
				return false;

			// Without a rule the command is off; otherwise the current page's action context
			// decides.
			return CmdActionApplyRule.CanExecute(DocumentPage?.ActionContext, objParam);
		}


		private RelayCommand _cmdUpdateAll = null;
		public override ICommand CommandUpdateAll => _cmdUpdateAll ?? (_cmdUpdateAll = new RelayCommand(ActionUpdate, CanUpdate));

		private void ActionUpdate(object objParam)
		{
			// One processor is built and passed to every page when the scope is AllDocuments.
			var cmp = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (cmp == null)
				return;

			// Apply depending upon scope
			if (_editScopeApply == Engine.Actions.Constant.Activity.EditScopeMulti.Selection)
			{
				DocumentPage?.StartCommandAction<CmdActionApplyRule>(
					new CmdActionApplyRule()
					{
						ApplyScope = _editScopeApply,
						IndlcudeHeader = _headerInclude,
						IndlcudeBody = _bodyInclude
					},
					cmp);
			}
			else if (_editScopeApply == Engine.Actions.Constant.Activity.EditScopeMulti.Document)
			{
				DocumentPage?.StartCommandAction<CmdActionApplyRule>(
					new CmdActionApplyRule()
					{
						ApplyScope = _editScopeApply,
						IndlcudeHeader = _headerInclude,
						IndlcudeBody = _bodyInclude
					},
					cmp);
			}
			else if (_editScopeApply == Engine.Actions.Constant.Activity.EditScopeMulti.AllDocuments)
			{
				// Each page starts its own command action with the same settings, so each document
				// gets its own action.
				foreach (var doc in DocumentContainer?.Pages.Iterate<IPageData>())
				{
					doc.StartCommandAction<CmdActionApplyRule>(
						new CmdActionApplyRule()
						{
							ApplyScope = _editScopeApply,
							IndlcudeHeader = _headerInclude,
							IndlcudeBody = _bodyInclude
						},
						cmp);
				}
			}
		}

		private bool CanUpdate(object objParam)
		{
			if (_ruleHost?.HostedCleanerRule == null)
				return false;

			var doc = DocumentPage;
			switch (_editScopeApply)
			{
				// AllDocuments is allowed whenever a rule exists; the other scopes defer to the
				// current page's action context.
				case Engine.Actions.Constant.Activity.EditScopeMulti.AllDocuments:
					return true;
				case Engine.Actions.Constant.Activity.EditScopeMulti.Document:
				case Engine.Actions.Constant.Activity.EditScopeMulti.Selection:
				default:
					return CmdActionApplyRule.CanExecute(doc?.ActionContext, objParam);
			}
		}


		private RelayCommand _cmdReset = null;
		public ICommand CommandReset => _cmdReset ?? (_cmdReset = new RelayCommand(ActionReset, CanReset));

		private void ActionReset(object objParam)
		{
			// Reset reloads the last shown rule type with forceCreate true, which skips the stored
			// file and starts from a new rule with default values.
			var lastRule = ViewSettings.GetValue<string>("LastRule", string.Empty);
			if (!string.IsNullOrEmpty(lastRule))
			{
				ShowRule(lastRule, true);
			}
		}

		private bool CanReset(object objParam)
		{
			var lastRule = ViewSettings.GetValue<string>("LastRule", string.Empty);
			return !string.IsNullOrEmpty(lastRule);
		}


		private RelayCommand _cmdAddRuleCleaner = null;
		public ICommand CommandAddRuleCleaner => _cmdAddRuleCleaner ?? (_cmdAddRuleCleaner = new RelayCommand(ActionAddRuleCleaner, CanAddRuleCleaner));

		private void ActionAddRuleCleaner(object objParam)
		{
			var cleaners = DocumentContainer?.DataCleaner_CheckEditor();
			if (cleaners == null)
				return;

			// Add copy of current rule to editor cleaners
			if (_ruleHost?.HostedCleanerRule is RuleOperationCell_Base rule)
			{
				var ruleNew = rule.Clone();

				// Do we tweak the rows or columns
				switch (_editScopeApply)
				{
					// In Selection scope the new rule covers all rows but only the columns now
					// selected in the current view; other scopes cover all rows and columns.
					case Engine.Actions.Constant.Activity.EditScopeMulti.Selection:
						CleanerRuleCreation.CheckRowSelectorAll(cleaners, ruleNew);
						CleanerRuleCreation.CheckColumnSelectorList(cleaners, ruleNew, DocumentPage?.ViewCurrent.SelectedColumnsNames());
						break;
					case Engine.Actions.Constant.Activity.EditScopeMulti.Document:
					default:
						CleanerRuleCreation.CheckRowSelectorAll(cleaners, ruleNew);
						CleanerRuleCreation.CheckColumnSelectorAll(cleaners, ruleNew);
						break;
					case Engine.Actions.Constant.Activity.EditScopeMulti.AllDocuments:
						CleanerRuleCreation.CheckRowSelectorAll(cleaners, ruleNew);
						CleanerRuleCreation.CheckColumnSelectorAll(cleaners, ruleNew);
						break;
				}

				cleaners.CellOperators.Add(ruleNew);
				// The Cleaner's editor hears of the rule, lists and selects it, and keeps the change for undo and save.
				cleaners.MarkChanged(ruleNew);
			}
		}

		private bool CanAddRuleCleaner(object objParam)
		{
			if (_ruleHost?.HostedCleanerRule == null)
				return false;

			return true;
		}


		public override ICommand CommandRefresh => null;


		#endregion



		#region Override panel

		public override void SaveState()
		{
			// The rule is written here as well as on rule change, so its latest edits survive
			// without a rule switch.
			if (_ruleHost.HostedCleanerRule != null)
				Rule_ToFile(_ruleHost.HostedCleanerRule);

			SettingsSave();
		}

		public override void LoadState()
		{
			// Only the panel flags are reloaded; the rule itself is read from file when ShowRule
			// runs.
			SettingsLoad();
		}

		protected override void OnDocumentChanging()
		{
			base.OnDocumentChanging();
		}

		protected override void OnDocumentChanged()
		{
			UpdateViewBounds();

			base.OnDocumentChanged();
		}

		protected override void OnDataViewChanging()
		{
			// The rule is saved before the data view changes so the edits made against the old
			// view are kept.
			if (_ruleHost.HostedCleanerRule != null)
				Rule_ToFile(_ruleHost.HostedCleanerRule);

			base.OnDataViewChanging();
		}

		protected override void OnDataViewChanged()
		{
			UpdateViewBounds();

			base.OnDataViewChanged();
		}

		protected override void OnActivated()
		{
			// Setup for other view
			if (GridView != null)
			{
				// Restores the highlight effects that OnDeActivated takes off, following the
				// current header and body flags.
				CheckHighlight();
			}

			base.OnActivated();
		}

		protected override void OnDeActivated()
		{
			if (GridView != null)
			{
				GridView.CellEffects.Remove<ToolBoxHighlightEffect>();
				GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
			}

			base.OnDeActivated();
		}

		#endregion



		#region Selection event handling

		protected override void SelectionChanged()
		{
			// Selections set by the navigation commands return here at once, keeping _findCurrent
			// false so the search moves on.
			if (_inNavigation)
				return;

			// The selection has changed (probably from the user)
			_findCurrent = true;

			CaptureSelection();

			if (_editScopeApply == Engine.Actions.Constant.Activity.EditScopeMulti.Selection)
			{
				// The preview is deferred through the dispatcher at Input priority; only Selection
				// scope needs it, since other scopes do not depend on the selection.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input,
					new Action(() => { UpdatePreview(); }));
			}
		}

		#endregion

		/// <summary>
		/// Tells FindNext and FindPrevious whether the current cell may itself be a match; see
		/// ActionMoveNext.
		/// </summary>
		private bool _findCurrent = true;

		/// <summary>
		/// Raised when the hosted rule is edited: the search may start again from the current cell,
		/// and the preview is rebuilt once the dispatcher runs it.
		/// </summary>
		private void _ruleHost_CleanerChanged(object sender, CleanerChangeEventArgs args)
		{
			_findCurrent = true;

			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input,
				new Action(() => { UpdatePreview(); }));
		}


		private void ShowRule(string strRuleType, bool forceCreate)
		{
			if (string.IsNullOrEmpty(strRuleType))
				return;

			RuleOperationCell_Base rc = null;
			// Maps each rule code to its rule type; "lookup_replace" and "text_replace_lookup"
			// both give the lookup rule. An unknown code gives null and changes nothing.
			switch(strRuleType.ToLower())
			{
				case "text_add":
					rc = Rule_FromFile(() => new RuleOperationCell_TextAdd(), forceCreate);
					break;

				case "text_expression":
					rc = Rule_FromFile(() => new RuleOperationCell_TextAddExpression(), forceCreate);
					break;

				case "text_random":
					rc = Rule_FromFile(() => new RuleOperationCell_TextAddRandom(), forceCreate);
					break;

				case "text_pad":
					rc = Rule_FromFile(() => new RuleOperationCell_TextPad(), forceCreate);
					break;

				case "text_remove":
					rc = Rule_FromFile(() => new RuleOperationCell_TextRemove(), forceCreate);
					break;

				case "text_replace":
					rc = Rule_FromFile(() => new RuleOperationCell_TextReplace(), forceCreate);
					break;

				case "lookup_replace":
				case "text_replace_lookup":
				{
					rc = Rule_FromFile(() => new RuleOperationCell_LookupReplace(), forceCreate);
					if (rc is RuleOperationCell_LookupReplace rcl)
					{
						// A lookup rule with no items gets one empty LookupItem, so its editor
						// starts with one row.
						if (rcl.LookupItems.Count <= 0)
						{
							rcl.LookupItems.Add(new LookupItem());
						}
					}
					break;
				}

				case "text_reverse":
					rc = Rule_FromFile(() => new RuleOperationCell_TextReverse(), forceCreate);
					break;

				case "text_format":
					rc = Rule_FromFile(() => new RuleOperationCell_TextFormat(), forceCreate);
					break;


				case "space_add":
					rc = Rule_FromFile(() => new RuleOperationCell_SpaceAdd(), forceCreate);
					break;

				case "space_remove":
					rc = Rule_FromFile(() => new RuleOperationCell_SpaceRemove(), forceCreate);
					break;


				case "number_add":
					rc = Rule_FromFile(() => new RuleOperationCell_NumbersAdd(), forceCreate);
					break;

				case "number_remove":
					rc = Rule_FromFile(() => new RuleOperationCell_NumbersRemove(), forceCreate);
					break;

				case "number_replace":
					rc = Rule_FromFile(() => new RuleOperationCell_NumbersReplace(), forceCreate);
					break;


				case "datetime_add":
					rc = Rule_FromFile(() => new RuleOperationCell_DateTimeAdd(), forceCreate);
					break;

				case "datetime_replace":
					rc = Rule_FromFile(() => new RuleOperationCell_DateTimeReplace(), forceCreate);
					break;


				case "change_case":
					rc = Rule_FromFile(() => new RuleOperationCell_ChangeCase(), forceCreate);
					break;


				case "name_split":
					rc = Rule_FromFile(() => new RuleOperationCell_SplitName(), forceCreate);
					break;

				case "url_split":
					rc = Rule_FromFile(() => new RuleOperationCell_SplitURL(), forceCreate);
					break;


				case "html_encode":
					rc = Rule_FromFile(() => new RuleOperationCell_HTMLEncode(), forceCreate);
					break;

				case "html_extract":
					rc = Rule_FromFile(() => new RuleOperationCell_HTMLExtract(), forceCreate);
					break;
			}

			if (rc != null)
			{
				// LastRule is saved only for a recognised code, so Reset and the next opening
				// always find a valid rule code.
				ViewSettings["LastRule"] = strRuleType;
				CurrentCleanerRule = rc;
			}
		}


		//  Load and Save rule for specific type
		private T Rule_FromFile<T>(Func<T> createRule, bool forceCreate) where T : CleanRule_Base
		{
			// The path comes from the requested type, e.g. RuleOperationCell_TextPad gives
			// UserDataPath\ToolBox\RuleOperationCell_TextPad.json, the same file Rule_ToFile
			// writes for that type.
			string strLoadPath = Rule_GetPath(typeof(T));
			T loadedRule = null;

			try
			{
				// Load the stored rule unless a new one is forced
				if (!forceCreate && File.Exists(strLoadPath))
				{
					// The reader honours a byte order mark if present and otherwise reads UTF-8.
					using(TextReader reader = new StreamReader(strLoadPath, Encoding.UTF8, detectEncodingFromByteOrderMarks: true))
						loadedRule = JSON.DecodeFrom<T>(reader);
				}
			}
			catch (Exception ex)
			{
				AppLog.Output.WriteError("Loading rule", "Panel Toolbox", ex);
				// If an error occurred while loading, delete the file and continue
				try
				{
					// Deleting the file means a bad file fails once; the next load finds no file
					// and builds a new rule.
					File.Delete(strLoadPath);
				}
				catch { }
			}

			// A missing file, forceCreate, a failed decode or a decode that returns null all end
			// in a new rule from the factory.
			if (loadedRule == null)
			{
				// Create new if not valid
				loadedRule = createRule();
			}

			return loadedRule;
		}


		private void Rule_ToFile<T>(T rcSave) where T : CleanRule_Base
		{
			if (rcSave == null)
				return;

			string strRuleSave = Rule_GetPath(rcSave.GetType());

			try
			{
				// The writer overwrites the file rather than appending, so each rule type keeps
				// one latest copy.
				using (TextWriter tw = new StreamWriter(strRuleSave, false, Encoding.UTF8))
					JSON.EncodeTo(rcSave, tw);
			}
			catch (Exception ex)
			{
				AppLog.Output.WriteError("Saving rule", "Panel Toolbox", ex);
				// If an error occurred while saving, delete the file and continue
				try
				{
					// A failed write may leave a partial file, which is removed so a later load
					// does not fail on it.
					File.Delete(strRuleSave);
				}
				catch { }
			}
		}

		private string Rule_GetPath(Type typeRule)
		{
			string strRulesPath = AppEnvironment.UserDataPath + @"\" + _rootStorePath;
			// Directory.CreateDirectory does nothing when the folder exists, so each call can make
			// sure the folder is there.
			Directory.CreateDirectory(strRulesPath);

			return strRulesPath + @"\" + typeRule.Name + ".json";
		}


		private ICellIterator CreateIterator()
		{
			// Header only walks column headers, body only walks data cells, and both walk headers
			// and cells together; the include rule above never leaves both off.
			if (_headerInclude && !_bodyInclude)
			{
				return GridView.CreateColumnIterator(GetSearchBounds(), _wrapSearch);
			}
			else if (!_headerInclude && _bodyInclude)
			{
				return GridView.CreateCellIterator(GetSearchBounds(), _wrapSearch);
			}
			else
			{
				return GridView.CreateCellColumnIterator(GetSearchBounds(), _wrapSearch);
			}
		}

		private void UpdatePreview()
		{
			// With no rule or no cell processor the context is cleared, which the highlight effect
			// reads as nothing to preview.
			var processor = _ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
			if (processor == null)
			{
				_processorContext.CellProcessor = null;
			}
			else
			{
				// is this for all or selection
				switch(_editScopeApply)
				{
					// Document scope highlights with no selection; Selection and AllDocuments pass
					// the snapshot, which CaptureSelection leaves null outside Selection scope.
					case Engine.Actions.Constant.Activity.EditScopeMulti.Document:
						_toolBoxHighlight.Selection = null;
						break;
					case Engine.Actions.Constant.Activity.EditScopeMulti.Selection:
						_toolBoxHighlight.Selection = _selectionSnapShot;
						break;
					case Engine.Actions.Constant.Activity.EditScopeMulti.AllDocuments:
					default:
						_toolBoxHighlight.Selection = _selectionSnapShot;
						break;
				}
				_toolBoxHighlight.ShowChanges = _showChanges;
				_toolBoxHighlight.HighlightChanges = _highlightChanges;

				// Setup and redraw
				_processorContext.CellProcessor = processor;
			}

			// Runs after the processor is set, so the redraw reads the new processor.
			GridView?.RedrawAll();
		}

		private bool IsCellMatch(ICell cell)
		{
			string strNew, strOriged;

			// Header cells are judged on the column name and body cells on the data value, both
			// through the same processor used for the preview.
			if (cell.IsColumnHead)
			{
				strOriged = DocumentView.DataView.Columns[cell.Column].Name;
			}
			else
			{
				strOriged = DocumentView.DataView[cell.Row, cell.Column];
			}

			strNew = _processorContext.ProcessValue(cell.Column, cell.Row, strOriged);

			// What was the difference
			return (!WordExtensions.NullEquals(strOriged, strNew));
		}

		private void CheckHighlight()
		{
			// AddIfAbsent keeps the same effect instance from being added twice; one instance
			// serves both header and cell effects.
			if (_headerInclude)
			{
				GridView.ColumnHeaderEffects.AddIfAbsent<ToolBoxHighlightEffect>(_toolBoxHighlight);
			}
			else
			{
				GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
			}
			if (_bodyInclude)
			{
				GridView.CellEffects.AddIfAbsent<ToolBoxHighlightEffect>(_toolBoxHighlight);
			}
			else
			{
				GridView.CellEffects.Remove<ToolBoxHighlightEffect>();
			}
		}

		private void CaptureSelection()
		{
			// Store snapshot
			if (_editScopeApply == Engine.Actions.Constant.Activity.EditScopeMulti.Selection)
			{
				// The snapshot is a new CellSelection built from the grid selection at this
				// moment; it is refreshed on each user selection change.
				_selectionSnapShot = new CellSelection(GridView.Selection);
			}
			else
			{
				_selectionSnapShot = null;
			}
		}

		private CellRect GetSearchBounds()
		{
			// Get range of cells to search within	
			if (_selectionSnapShot == null)
			{
				// Without a snapshot the search covers the whole data view.
				return new CellRect(DocumentView.DataView);
			}
			else
			{
				return _selectionSnapShot.Bounds;
			}
		}

		private void UpdateViewBounds()
		{
			var view = DocumentPage?.ViewCurrent?.DocumentView?.DataView;
			if (view != null)
			{
				_viewBounds = new CellRect(view);
			}
			else
			{
				_viewBounds = CellRect.Empty;
			}
		}


		private void SettingsLoad()
		{
			// The defaults match the field initialisers: header off, body on, wrap off, show and
			// highlight changes on.
			_headerInclude = ViewSettings.GetValue<bool>("HeaderInclude", false);
			_bodyInclude = ViewSettings.GetValue<bool>("BodyInclude", true);
			_wrapSearch = ViewSettings.GetValue<bool>("WrapSearch", false);

			_showChanges = ViewSettings.GetValue<bool>("ShowChanges", true);
			_highlightChanges = ViewSettings.GetValue<bool>("HighlightChanges", true);
		}


		private void SettingsSave()
		{
			// Written back under the same keys SettingsLoad reads, on SaveState and on dispose.
			ViewSettings["HeaderInclude"] = _headerInclude;
			ViewSettings["BodyInclude"] = _bodyInclude;
			ViewSettings["WrapSearch"] = _wrapSearch;
			ViewSettings["ShowChanges"] = _showChanges;
			ViewSettings["HighlightChanges"] = _highlightChanges;
		}

	}
}
