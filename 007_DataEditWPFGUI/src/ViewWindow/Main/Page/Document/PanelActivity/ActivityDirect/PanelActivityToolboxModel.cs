/*
 * Lets the user pick a cell-cleaning rule by code, edit it, preview its effect on the grid, step
 * through matching cells and apply the rule to the selection, the sheet or every sheet. Each rule
 * code maps to a rule type; the rule is loaded from or saved to a per-type JSON file and hosted in
 * _ruleHost, whose editor view model is exposed as CurrentCenterPanel. The hosted rule's processor
 * is placed in _processorContext, which both the highlight effect and IsCellMatch read, so preview
 * and navigation always use the same rule. Selection and scope changes refresh a selection
 * snapshot that bounds both the preview and the search. Option flags are kept in ViewSettings and
 * restored on construction.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.Macro;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.EditorDataCleaner;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Collections;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ZoneManager = WelmeLio.Core.Architecture.ZoneManager;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect
{
    public class PanelActivityToolboxModel :
        DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared.BasePanelActivityModel,
        DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface.IActivityPanelNavigable
    {
        /// <summary>
        /// Subfolder under the user data path that holds one JSON file per rule type.
        /// </summary>
        private readonly string _rootStorePath = @"ToolBox";

        /// <summary>
        /// Holds the rule being edited; its CleanerChanged event drives the preview refresh. Set to
        /// null on dispose.
        /// </summary>
        private DataCleanCellRuleHost _ruleHost;

        private IEditorPanel _currentCenterPanel;
        /// <summary>
        /// Shared by the highlight effect and IsCellMatch, so both evaluate cells with the same
        /// processor.
        /// </summary>
        private readonly ProcessorContextRule _processorContext;
        private readonly ToolBoxHighlightEffect _toolBoxHighlight;

        /// <summary>
        /// Starts empty, so the constructor's first non-empty assignment to CurrentRuleCode counts
        /// as a change and loads a rule.
        /// </summary>
        private string _currentRuleCode = string.Empty;
        private EditScopeMulti _editScopeApply;
        private bool _bodyInclude = true;
        private bool _headerInclude;
        private bool _wrapSearch;
        private bool _showChanges = true;
        private bool _highlightChanges = true;

        /// <summary>
        /// Copy of the grid selection taken only in Selection scope; null otherwise, which means
        /// the whole view.
        /// </summary>
        private CellSelection _selectionSnapShot;
        /// <summary>
        /// Passed to CellSelection.FromCell when navigation selects a match; recomputed when the
        /// document or data view changes.
        /// </summary>
        private CellRect _viewBounds = CellRect.Empty;

        /// <summary>
        /// True only while navigation sets the grid selection itself, so SelectionChanged can
        /// ignore that change.
        /// </summary>
        private bool _inNavigation;
        /// <summary>
        /// When true the next search may match the current cell. It is cleared after a match, so
        /// pressing Next again moves past it.
        /// </summary>
        private bool _findCurrent = true;

        private RelayCommand _cmdMoveFirst;
        private RelayCommand _cmdMovePrevious;
        private RelayCommand _cmdMoveNext;
        private RelayCommand _cmdMoveLast;
        private RelayCommand _cmdUpdateSelected;
        private RelayCommand _cmdUpdateAll;
        private RelayCommand _cmdReset;
        private RelayCommand _cmdAddRuleCleaner;

        public PanelActivityToolboxModel(ZoneManager.ZoneBase zoneParent,
            IDocumentView gridView)
            : base(zoneParent, gridView)
        {
            // Settings are loaded into the fields before the highlight effect copies the
            // ShowChanges and HighlightChanges flags below.
            InDesignMode();

            SettingsLoad();

            // The host and processor context must exist before CurrentRuleCode is set, because its
            // setter leads to CurrentCleanerRule and UpdatePreview, which use both.
            _ruleHost = new DataCleanCellRuleHost();
            _ruleHost.CleanerChanged += _ruleHost_CleanerChanged;

            _processorContext = new ProcessorContextRule(DocumentView.DataView);
            _toolBoxHighlight = new ToolBoxHighlightEffect(_processorContext);

            // The starting scope follows the grid: a block selection starts in Selection scope,
            // anything else in Sheet scope.
            _editScopeApply = this.GridView.Selection.IsBlock()
                ? EditScopeMulti.Selection
                : EditScopeMulti.Sheet;

            _toolBoxHighlight.ShowChanges = _showChanges;
            _toolBoxHighlight.HighlightChanges = _highlightChanges;

            // Taken after the scope is chosen, since only Selection scope keeps a snapshot.
            CaptureSelection();

            // Set last so the rule loads with every dependency ready; falls back to text_replace
            // when no last rule is stored.
            CurrentRuleCode = ViewSettings.GetValue("LastRule", "text_replace");
        }

        /// <summary>
        /// Order matters here: clearing CurrentCleanerRule writes the hosted rule to its file and
        /// drops the editor panel, and it dereferences _ruleHost, so it runs before the host is
        /// released.
        /// </summary>
        protected override void DisposeObject()
            {
            SettingsSave();

            this.GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
            this.GridView.CellEffects.Remove<ToolBoxHighlightEffect>();

            CurrentCleanerRule = null;

            if (_ruleHost != null)
            {
                _ruleHost.CleanerChanged -= _ruleHost_CleanerChanged;
                _ruleHost = null;
            }

            InDesignMode();

            base.DisposeObject();
        }

        //
        // -------------------  View
        //

        public override bool ShowClose => true;

        public override string Title => "Toolbox";

        public override ActivityPanelType PanelType => ActivityPanelType.Toolbox;

        public override int MinuminHeight => 255;

        public string CurrentRuleCode
        {
            get => _currentRuleCode;
            set
            {
                // Codes are lowercased, so "Text_Replace" and "text_replace" count as the same
                // value. An unknown code is still stored, but ShowRule leaves the current rule
                // unchanged.
                value = value?.ToLower();

                if (SetAndNotify(ref _currentRuleCode, value))
                {
                    ShowRule(_currentRuleCode, false);
                    // Runs only when the code actually changed; the message carries the new code
                    // and an index of -1.
                    ZoneManager.ZoneApplication.Current.Mediator.SendOne(this, new WelmeLio.Core.WPFGUI.Messages.MsgShowIndex(_currentRuleCode, -1));
                }
            }
        }

        public EditScopeMulti ApplyScope
        {
            get => _editScopeApply;
            set
            {
                // A new scope changes both the snapshot and the preview area, so both are
                // refreshed.
                if (SetAndNotify(ref _editScopeApply, value))
                {
                    CaptureSelection();
                    UpdatePreview();
                }
            }
        }

        public bool HeaderInclude
        {
            get => _headerInclude;
            set
            {
                // At least one of header and body must stay included. Clearing the header while
                // the body is off turns the body back on, and that nested setter also updates
                // highlights and redraws.
                if (SetAndNotify(ref _headerInclude, value))
                {
                    if (!_headerInclude && !_bodyInclude)
                    {
                        BodyInclude = true;
                    }

                    CheckHighlight();
                    this.GridView.RedrawAll();
                }
            }
        }

        public bool BodyInclude
        {
            get => _bodyInclude;
            set
            {
                // Mirror of HeaderInclude: with the header off, clearing the body turns the header
                // back on.
                if (SetAndNotify(ref _bodyInclude, value))
                {
                    if (!_headerInclude && !_bodyInclude)
                    {
                        HeaderInclude = true;
                    }

                    CheckHighlight();
                    this.GridView.RedrawAll();
                }
            }
        }

        public bool WrapSearch
        {
            get => _wrapSearch;
            set => SetAndNotify(ref _wrapSearch, value);
        }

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
        /// Exposes the rule held by _ruleHost; only ShowRule and disposal replace it.
        /// </summary>
        public CleanRule_Base CurrentCleanerRule
        {
            get => _ruleHost.HostedCleanerRule;
            private set
            {
                // Before a different rule replaces it, the outgoing rule is written to its type's
                // file so its edits survive. A null outgoing rule is skipped.
                if (!Equals(_ruleHost.HostedCleanerRule, value))
                {
                    if (_ruleHost.HostedCleanerRule != null)
                    {
                        Rule_ToFile(_ruleHost.HostedCleanerRule);
                    }

                    _ruleHost.HostedCleanerRule = value;

                    if (_ruleHost.HostedCleanerRule != null)
                    {
                        // The mapper builds the editor view model for the hosted rule; with no
                        // rule the editor panel is cleared.
                        CurrentCenterPanel = CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>
                            (null, _ruleHost.HostedCleanerRule);
                    }
                    else
                    {
                        CurrentCenterPanel = null;
                    }

                    // The new rule's processor has to reach the preview before listeners see the
                    // property change.
                    UpdatePreview();

                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Editor view model for the hosted rule.
        /// </summary>
        public IEditorPanel CurrentCenterPanel
        {
            get => _currentCenterPanel;
            private set
            {
                if (!Equals(_currentCenterPanel, value))
                {
                    _currentCenterPanel = value;

                    RaisePropertyChanged();
                }
            }
        }
        //
        // -------------------  Commands
        //

        public ICommand CommandMoveFirst
        {
            get
            {
                // Each command is created on first read and then reused.
                return _cmdMoveFirst
                    ?? (_cmdMoveFirst = new RelayCommand(ActionMoveFirst, CanMoveFirst));
            }
        }

        public ICommand CommandMovePrevious
        {
            get
            {
                return _cmdMovePrevious
                    ?? (_cmdMovePrevious = new RelayCommand(ActionMovePrevious, CanMovePrevious));
            }
        }

        public ICommand CommandMoveNext
        {
            get
            {
                return _cmdMoveNext
                    ?? (_cmdMoveNext = new RelayCommand(ActionMoveNext, CanMoveNext));
            }
        }

        public ICommand CommandMoveLast
        {
            get
            {
                return _cmdMoveLast
                    ?? (_cmdMoveLast = new RelayCommand(ActionMoveLast, CanMoveLast));
            }
        }

        /// <summary>
        /// Bound to ActionReplace, which applies to the selection whatever ApplyScope says.
        /// </summary>
        public ICommand CommandUpdateSelected
        {
            get
            {
                return _cmdUpdateSelected
                    ?? (_cmdUpdateSelected = new RelayCommand(ActionReplace, CanReplace));
            }
        }

        public override ICommand CommandUpdateAll
        {
            get
            {
                return _cmdUpdateAll
                    ?? (_cmdUpdateAll = new RelayCommand(ActionUpdate, CanUpdate));
            }
        }

        public ICommand CommandReset
        {
            get
            {
                return _cmdReset
                    ?? (_cmdReset = new RelayCommand(ActionReset, CanReset));
            }
        }

        public ICommand CommandAddRuleCleaner
        {
            get
            {
                return _cmdAddRuleCleaner
                    ?? (_cmdAddRuleCleaner = new RelayCommand(ActionAddRuleCleaner, CanAddRuleCleaner));
            }
        }

        /// <summary>
        /// This panel offers no refresh command.
        /// </summary>
        public override ICommand CommandRefresh => null;

        /// <summary>
        /// Searches from the start of the search bounds. After MoveFirst the search includes the
        /// current position, so a match in the very first cell is found.
        /// </summary>
        private void ActionMoveFirst(object objParam)
        {
            var iterator = CreateIterator();
            if (iterator == null)
            {
                return;
            }

            iterator.MoveFirst();

            if (ViewFindHelper.FindNext(iterator, true, IsCellMatch))
            {
                // The selection is set inside the _inNavigation window so SelectionChanged does
                // not reset _findCurrent or retake the snapshot. Otherwise the search area would
                // shrink to the single matched cell.
                _findCurrent = false;
                _inNavigation = true;
                this.GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
                this.GridView.GotoCell(iterator.Position);
                _inNavigation = false;

                DocumentPage?.ShowNotification("TBX", $"Match found at {this.GridView.Selection?.MakeDescription()}");
                return;
            }

            DocumentPage?.ShowNotification("TBX", $"No match found");
        }
        private bool CanMoveFirst(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Searches backwards from the iterator's position; _findCurrent decides whether that
        /// position itself can match.
        /// </summary>
        private void ActionMovePrevious(object objParam)
        {
            var iterator = CreateIterator();
            if (iterator == null)
            {
                return;
            }

            if (ViewFindHelper.FindPrevious(iterator, _findCurrent, IsCellMatch))
            {
                _findCurrent = false;
                _inNavigation = true;
                this.GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
                this.GridView.GotoCell(iterator.Position);
                _inNavigation = false;

                DocumentPage?.ShowNotification("TBX", $"Match found at {this.GridView.Selection?.MakeDescription()}");
                return;
            }

            DocumentPage?.ShowNotification("TBX", $"No match found");
        }

        private bool CanMovePrevious(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Searches forwards, as ActionMovePrevious does backwards. After a match, _findCurrent is
        /// false, so repeated presses step from match to match.
        /// </summary>
        private void ActionMoveNext(object objParam)
        {
            var iterator = CreateIterator();
            if (iterator == null)
            {
                return;
            }

            if (ViewFindHelper.FindNext(iterator, _findCurrent, IsCellMatch))
            {
                _findCurrent = false;
                _inNavigation = true;
                this.GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
                this.GridView.GotoCell(iterator.Position);
                _inNavigation = false;

                DocumentPage?.ShowNotification("TBX", $"Match found at {this.GridView.Selection?.MakeDescription()}");
                return;
            }

            DocumentPage?.ShowNotification("TBX", $"No match found");
        }

        private bool CanMoveNext(object objParam)
        {
            return true;
        }
        /// <summary>
        /// Searches backwards from the end of the bounds, including the last position.
        /// </summary>
        private void ActionMoveLast(object objParam)
        {
            var iterator = CreateIterator();
            if (iterator == null)
            {
                return;
            }

            iterator.MoveLast();

            if (ViewFindHelper.FindPrevious(iterator, true, IsCellMatch))
            {
                _findCurrent = false;
                _inNavigation = true;
                this.GridView.Selection = CellSelection.FromCell(iterator.Position, _viewBounds);
                this.GridView.GotoCell(iterator.Position);
                _inNavigation = false;

                DocumentPage?.ShowNotification("TBX", $"Match found at {this.GridView.Selection?.MakeDescription()}");
                return;
            }

            DocumentPage?.ShowNotification("TBX", $"No match found");
        }

        private bool CanMoveLast(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Returns without acting when there is no rule or its processor is not a cell processor.
        /// The scope is fixed to Selection, and the header and body flags are passed on.
        /// </summary>
        private void ActionReplace(object objParam)
        {
            if (_ruleHost?.HostedCleanerRule?.CreateProcessor() is not ProcessorOperationCell_Base processor)
            {
                return;
            }

            DocumentPage?.StartCommandAction(new CmdActionApplyRule()
            {
                ApplyScope = EditScopeMulti.Selection,
                IndlcudeHeader = _headerInclude,
                IndlcudeBody = _bodyInclude
            }, processor);
        }

        /// <summary>
        /// Disabled without a hosted rule; otherwise the command's own CanExecute decides using the
        /// page's action context.
        /// </summary>
        private bool CanReplace(object objParam)
        {
            if (_ruleHost?.HostedCleanerRule == null)
            {
                return false;
            }

            return CmdActionApplyRule.CanExecute(DocumentPage?.ActionContext, objParam);
        }

        /// <summary>
        /// Sheet and Selection start the apply command on the current page with the current scope.
        /// AllSheets starts one command per page of the container, all sharing the same processor
        /// instance.
        /// </summary>
        private void ActionUpdate(object objParam)
        {
            if (_ruleHost?.HostedCleanerRule?.CreateProcessor() is not ProcessorOperationCell_Base processor)
            {
                return;
            }

            switch (_editScopeApply)
            {
                case EditScopeMulti.Sheet:
                    DocumentPage?.StartCommandAction(new CmdActionApplyRule()
                    {
                        ApplyScope = _editScopeApply,
                        IndlcudeHeader = _headerInclude,
                        IndlcudeBody = _bodyInclude
                    }, processor);
                    break;
                case EditScopeMulti.Selection:
                    DocumentPage?.StartCommandAction(new CmdActionApplyRule()
                    {
                        ApplyScope = _editScopeApply,
                        IndlcudeHeader = _headerInclude,
                        IndlcudeBody = _bodyInclude
                    }, processor);
                    break;
                case EditScopeMulti.AllSheets:
                foreach (var page in DocumentContainer?.Pages.Iterate())
                    {
                        page.StartCommandAction(new CmdActionApplyRule()
                        {
                            ApplyScope = _editScopeApply,
                            IndlcudeHeader = _headerInclude,
                            IndlcudeBody = _bodyInclude
                        }, processor);
                    }
                    break;
            }
        }

        /// <summary>
        /// AllSheets is enabled whenever a rule exists and skips the action-context check made for
        /// the other scopes.
        /// </summary>
        private bool CanUpdate(object objParam)
        {
            if (_ruleHost?.HostedCleanerRule == null)
            {
                return false;
            }

            switch (_editScopeApply)
            {
                case EditScopeMulti.Sheet:
                    return CmdActionApplyRule.CanExecute(DocumentPage?.ActionContext, objParam);

                case EditScopeMulti.Selection:
                    return CmdActionApplyRule.CanExecute(DocumentPage?.ActionContext, objParam);

                case EditScopeMulti.AllSheets:
                    return true;

                default:
                    return CmdActionApplyRule.CanExecute(DocumentPage?.ActionContext, objParam);
            }
        }

        /// <summary>
        /// Rebuilds the last rule type with default settings, since forceCreate skips the file. The
        /// setter first writes the current rule to its file, but later saves overwrite that file
        /// with the defaults.
        /// </summary>
        private void ActionReset(object objParam)
        {
            string ruleType = ViewSettings.GetValue("LastRule", string.Empty);

            if (!string.IsNullOrEmpty(ruleType))
            {
                ShowRule(ruleType, true);
            }
        }

        private bool CanReset(object objParam)
        {
            return !string.IsNullOrEmpty(ViewSettings.GetValue("LastRule", string.Empty));
        }

        /// <summary>
        /// Adds the toolbox rule to the editor's rule set as a clone, not the hosted instance. The
        /// clone gets an all-rows selector, and a column selector chosen by scope.
        /// </summary>
        private void ActionAddRuleCleaner(object objParam)
        {
            if (DocumentContainer?.DataCleaner_CheckEditor() is DataCleanRules rules)
            {
                if (_ruleHost?.HostedCleanerRule is RuleOperationCell_Base ruleBase)
                {
                    if (ruleBase.Clone() is RuleOperationCell_Base ruleClone)
                    {
                        CleanerRuleCreation.CheckRowSelectorAll(rules, ruleClone);

                        switch (_editScopeApply)
                        {
                            // Selection scope limits the clone to the columns selected in the
                            // current view; every other scope targets all columns.
                            case EditScopeMulti.Selection:
                                CleanerRuleCreation.CheckColumnSelectorList(rules, ruleClone, DocumentPage?.ViewCurrent.SelectedColumnsNames());
                                break;

                            case EditScopeMulti.Sheet:
                            case EditScopeMulti.AllSheets:
                            default:
                                CleanerRuleCreation.CheckColumnSelectorAll(rules, ruleClone);
                                break;
                        }

                        rules.CellOperators.Add(ruleClone);
                    }
                }
            }
        }

        private bool CanAddRuleCleaner(object objParam)
        {
            if (_ruleHost?.HostedCleanerRule == null)
            {
                return false;
            }

            return true;
        }

        //
        // -------------------  Command actions
        //

        public override void SaveState()
        {
            if (_ruleHost.HostedCleanerRule != null)
            {
                Rule_ToFile(_ruleHost.HostedCleanerRule);
            }

            SettingsSave();
        }
        /// <summary>
        /// Reloads only the option fields; it raises no change notifications and does not update
        /// highlights.
        /// </summary>
        public override void LoadState()
        {
            SettingsLoad();
        }

        protected override void OnDocumentChanging()
        {
            base.OnDocumentChanging();
        }

        protected override void OnDocumentChanged()
        {
            // The view bounds used by navigation are recomputed after the document switches.
            UpdateViewBounds();
            base.OnDocumentChanged();
        }
        protected override void OnDataViewChanging()
        {
            // Saves the hosted rule before the data view changes.
            if (_ruleHost.HostedCleanerRule != null)
            {
                Rule_ToFile(_ruleHost.HostedCleanerRule);
            }
            base.OnDataViewChanging();
        }

        protected override void OnDataViewChanged()
        {
            UpdateViewBounds();
            base.OnDataViewChanged();
        }
        protected override void OnActivated()
        {
            // Adds the highlight effect back to header and body as the include flags require.
            // Deactivation removes it.
            if (this.GridView != null)
            {
                CheckHighlight();
            }

            base.OnActivated();
        }

        protected override void OnDeActivated()
        {
            if (this.GridView != null)
            {
                this.GridView.CellEffects.Remove<ToolBoxHighlightEffect>();
                this.GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
            }

            base.OnDeActivated();
        }

        //
        // -------------------  Events
        //

        protected override void SelectionChanged()
        {
            // Selection changes made by navigation are ignored here.
            if (_inNavigation)
            {
                return;
            }

            // A selection made by the user restarts the search at the current cell and retakes the
            // snapshot.
            _findCurrent = true;

            CaptureSelection();

            if (_editScopeApply == EditScopeMulti.Selection)
            {
                // Queued at Input priority, so the preview is rebuilt after the current selection
                // handling finishes. Only Selection scope previews depend on the selection.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => { UpdatePreview(); }));
            }
        }

        /// <summary>
        /// Any edit to the rule resets the search start and queues a preview rebuild on the
        /// dispatcher.
        /// </summary>
        private void _ruleHost_CleanerChanged(object sender, CleanerChangeEventArgs args)
        {
            _findCurrent = true;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(UpdatePreview));
            
         }

        //
        // -------------------  Load and Save Rules
        //

        private void ShowRule(string strRuleType, bool forceCreate)
        {
            // Maps a rule code to a rule type. With forceCreate the stored file is ignored and a
            // fresh rule is built.
            if (string.IsNullOrEmpty(strRuleType))
            {
                return;
            }

            RuleOperationCell_Base rule = null;

            switch (strRuleType.ToLower())
            {
                case "text_add":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextAdd()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_expression":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextAddExpression()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_random":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextAddRandom()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_pad":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextPad()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_remove":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextRemove()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_replace":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextReplace()
                        {

                        };
                    }, forceCreate);
                    break;

                case "lookup_replace":
                // Both codes map to the same rule type and therefore share one file. A lookup rule
                // loaded with no items gets one empty item, so its editor has a row to show.
                case "text_replace_lookup":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_LookupReplace()
                        {

                        };
                    }, forceCreate);

                    if (rule is RuleOperationCell_LookupReplace ruleLookup)
                    {
                        if (ruleLookup.LookupItems.Count == 0)
                        {
                            ruleLookup.LookupItems.Add(new LookupItem());
                        }
                    }
                    break;

                case "text_reverse":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextReverse()
                        {

                        };
                    }, forceCreate);
                    break;

                case "text_format":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_TextFormat()
                        {

                        };
                    }, forceCreate);
                    break;

                case "space_add":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_SpaceAdd()
                        {

                        };
                    }, forceCreate);
                    break;

                case "space_remove":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_SpaceRemove()
                        {

                        };
                    }, forceCreate);
                    break;

                case "number_add":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_NumbersAdd()
                        {

                        };
                    }, forceCreate);
                    break;

                case "number_remove":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_NumbersRemove()
                        {

                        };
                    }, forceCreate);
                    break;

                case "number_replace":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_NumbersReplace()
                        {

                        };
                    }, forceCreate);
                    break;

                case "datetime_add":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_DateTimeAdd()
                        {

                        };
                    }, forceCreate);
                    break;

                case "datetime_replace":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_DateTimeReplace()
                        {

                        };
                    }, forceCreate);
                    break;

                case "change_case":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_ChangeCase()
                        {

                        };
                    }, forceCreate);
                    break;

                case "name_split":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_SplitName()
                        {

                        };
                    }, forceCreate);
                    break;

                case "url_split":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_SplitURL()
                        {

                        };
                    }, forceCreate);
                    break;

                case "html_encode":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_HTMLEncode()
                        {

                        };
                    }, forceCreate);
                    break;

                case "html_extract":
                    rule = Rule_FromFile(() =>
                    {
                        return new RuleOperationCell_HTMLExtract()
                        {

                        };
                    }, forceCreate);
                    break;
            }

            // An unmatched code leaves rule null, so both LastRule and the hosted rule stay
            // unchanged.
            if (rule != null)
            {
                ViewSettings[@"LastRule"] = strRuleType;
                CurrentCleanerRule = rule;
            }
        }

        /// <summary>
        /// Loads the rule for T from its JSON file unless forceCreate is set. If reading or
        /// decoding throws, the error is logged and the file deleted so it is not retried. Whenever
        /// no rule results, the factory supplies a new one.
        /// </summary>
        private T Rule_FromFile<T>(Func<T> createRule, bool forceCreate) where T : CleanRule_Base
        {
            string filename = Rule_GetPath(typeof(T));

            T rule = default(T);

            try
            {
                if (!forceCreate && File.Exists(filename))
                {
                    // The reader honours a byte order mark and otherwise reads UTF-8.
                    using (TextReader reader = new StreamReader(filename, Encoding.UTF8, true))
                    {
                        rule = JSON.DecodeFrom<T>(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Loading rule", "Panel Toolbox", ex);
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                    //do nothing
                }
            }

            if (rule == null)
            {
                rule = createRule();
            }

            return (rule);
        }

        /// <summary>
        /// Overwrites the file for the rule's runtime type; a null rule is ignored. If writing
        /// fails, the error is logged and the file deleted, so no partial file is left to load.
        /// </summary>
        private void Rule_ToFile<T>(T rcSave) where T : CleanRule_Base
        {
            if (rcSave == null)
            {
                return;
            }

            string filename = Rule_GetPath(rcSave.GetType());

            try
            {
                using (TextWriter writer = new StreamWriter(filename, false, Encoding.UTF8))
                {
                    JSON.EncodeTo(rcSave, writer);
                }
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Saving rule", "Panel Toolbox", ex);
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                    //do nothing
                }
            }
        }

        /// <summary>
        /// Builds UserDataPath\ToolBox\&lt;type name&gt;.json and creates the folder if missing.
        /// For example, RuleOperationCell_TextReplace maps to
        /// ...\ToolBox\RuleOperationCell_TextReplace.json.
        /// </summary>
        private string Rule_GetPath(Type typeRule)
        {
            string BasePath = AppEnvironment.UserDataPath + '\\' + _rootStorePath;

            Directory.CreateDirectory(BasePath);

            return BasePath + '\\' + typeRule.Name + ".json";
        }

        /// <summary>
        /// Header only walks column headers, body only walks cells, and any other combination uses
        /// the iterator that covers both. All three stay inside GetSearchBounds and honour
        /// WrapSearch.
        /// </summary>
        private ICellIterator CreateIterator()
        {
            if (_headerInclude && !_bodyInclude)
            {
                return this.GridView.CreateColumnIterator(GetSearchBounds(), _wrapSearch);
            }
            else if (!_headerInclude && _bodyInclude)
            {
                return this.GridView.CreateCellIterator(GetSearchBounds(), _wrapSearch);
            }
            else
            {
                return this.GridView.CreateCellColumnIterator(GetSearchBounds(), _wrapSearch);
            }
        }

        /// <summary>
        /// Clears the processor when there is no usable rule, so the preview shows no changes. The
        /// highlight selection is the snapshot, which is null in Sheet and AllSheets scope, and
        /// null means the whole view.
        /// </summary>
        private void UpdatePreview()
        {
            if (_ruleHost?.HostedCleanerRule?.CreateProcessor() is not ProcessorOperationCell_Base processorBase)
            {
                _processorContext.CellProcessor = null;
            }
            else
            {
                _toolBoxHighlight.Selection = _editScopeApply == EditScopeMulti.Sheet ? null : _selectionSnapShot;
                _toolBoxHighlight.ShowChanges = _showChanges;
                _toolBoxHighlight.HighlightChanges = _highlightChanges;
                _processorContext.CellProcessor = processorBase;
            }

            this.GridView?.RedrawAll();
        }

        /// <summary>
        /// A cell matches when the rule would change it: the current text is run through the shared
        /// processor and compared with the result. Header cells use the column name, body cells the
        /// stored value.
        /// </summary>
        private bool IsCellMatch(ICell cell)
        {
            string strBefore;
            string strAfter;

            if (cell.IsColumnHead)
            {
                strBefore = DocumentView.DataView.Columns[cell.Column].Name;
            }
            else
            {
                strBefore = DocumentView.DataView[cell.Row, cell.Column];
            }

            strAfter = _processorContext.ProcessValue(cell.Column, cell.Row, strBefore);

            return !strBefore.NullEquals(strAfter);
        }

        /// <summary>
        /// Header and cell effect lists each hold the highlight only while that area is included.
        /// AddIfAbsent keeps repeated calls from adding it twice.
        /// </summary>
        private void CheckHighlight()
        {
            if (_headerInclude)
            {
                this.GridView.ColumnHeaderEffects.AddIfAbsent(_toolBoxHighlight);
            }
            else
            {
                this.GridView.ColumnHeaderEffects.Remove<ToolBoxHighlightEffect>();
            }

            if (_bodyInclude)
            {
                this.GridView.CellEffects.AddIfAbsent(_toolBoxHighlight);
            }
            else
            {
                this.GridView.CellEffects.Remove<ToolBoxHighlightEffect>();
            }
        }

        private void CaptureSelection()
        {
            // Only Selection scope keeps a snapshot; other scopes clear it so the search and
            // preview cover the whole view.
            if (_editScopeApply == EditScopeMulti.Selection)
            {
                _selectionSnapShot = new CellSelection(this.GridView.Selection);//intentionally deep copy
            }
            else
            {
                _selectionSnapShot = null;
            }
        }

        /// <summary>
        /// With no snapshot the bounds are the whole data view; otherwise the bounding rectangle of
        /// the snapshot.
        /// </summary>
        private CellRect GetSearchBounds()
        {
            if (_selectionSnapShot == null)
            {
                return new CellRect(DocumentView.DataView);
            }
            return _selectionSnapShot.Bounds;
        }

        private void UpdateViewBounds()
        {
            // An empty rect is used when no page, view or data view is available.
            View view = DocumentPage?.ViewCurrent?.DocumentView?.DataView;

            if (view == null)
            {
                _viewBounds = CellRect.Empty;
                return;
            }

            _viewBounds = new CellRect(view);
        }

        /// <summary>
        /// Writes straight to the fields without running the setters, so none of their side effects
        /// run here. Defaults are body only, no wrap, and both change displays on.
        /// </summary>
        private void SettingsLoad()
        {
            _headerInclude = ViewSettings.GetValue("HeaderInclude", false);
            _bodyInclude = ViewSettings.GetValue("BodyInclude", true);
            _wrapSearch = ViewSettings.GetValue("WrapSearch", false);
            _showChanges = ViewSettings.GetValue("ShowChanges", true);
            _highlightChanges = ViewSettings.GetValue("HighlightChanges", true);
        }

        /// <summary>
        /// The counterpart of SettingsLoad, using the same keys.
        /// </summary>
        private void SettingsSave()
        {
            ViewSettings["HeaderInclude"] = _headerInclude;
            ViewSettings["BodyInclude"] = _bodyInclude;
            ViewSettings["WrapSearch"] = _wrapSearch;
            ViewSettings["ShowChanges"] = _showChanges;
            ViewSettings["HighlightChanges"] = _highlightChanges;
        }
    }
}
