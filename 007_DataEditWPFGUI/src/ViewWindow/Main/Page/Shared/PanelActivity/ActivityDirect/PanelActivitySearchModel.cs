/*
 * Drives a search-and-replace panel over a grid document: it hosts one editable cell rule, turns
 * it into a processor, and shows matches or changes on the grid. The rule lives in a rule host,
 * and each edit rebuilds the preview processor inside a processor context that the highlight
 * effect and the match test share. The navigation commands build a cell iterator over the header,
 * the body or both, limited to the search bounds, then select and scroll to the next match. A
 * background analysis action counts matches, and its result is passed back to the UI dispatcher.
 * Each rule is saved as JSON in a file per rule type, and the panel options are kept in the view
 * settings.
 */
namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
    using DataApp.Shared.Engine.DataClean;
    using DataEdit.Engine.DataCleanRule;
    using DataApp.Shared.Engine.DataClean.Constant;
    using DataApp.Shared.Engine.DataClean.Events;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataClean.Rules;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
    using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
    using DataApp.Shared.WPFGUI.EditorDataCleaner;
    using DataApp.Shared.WPFGUI.EditorCleanerGroup.Mapper;
    using DataEdit.Engine.Actions.Constant.Activity;
    using DataEdit.Engine.Actions.Direct.Macro;
    using DataEdit.Engine.Actions.Interface;
    using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Actions;
    using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
    using DataEdit.Engine.Helper;
    using DataEdit.WPFGUI.ActionView.GridView;
    using DataEdit.WPFGUI.Constant;
    using DataEdit.WPFGUI.Messages.Constant;
    using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
    using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
    using WelmeLio.ApplicationCore.WPF.Helper;
    using WelmeLio.Core.Architecture.EntityRelationship;
    using WelmeLio.Core.Architecture.Logging;
    using WelmeLio.Core.Architecture.Logging.Extentions;
    using WelmeLio.Core.MVVM.Helper;
    using WelmeLio.Core.Text.SerialObject.SerialJSON;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
    using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
    using WelmeLio.Core.WPFGUI.Messages;
    using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
    using System;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Rules specific model for the rules.
    /// </summary>
    public class PanelActivitySearchModel :
        BasePanelActivityModel,
        IActivityPanelSearch
    {
        /// <summary>
        /// Name of the sub folder under the user data path where each rule type's JSON file is
        /// kept.
        /// </summary>
        private readonly string _rootStorePath;
        /// <summary>
        /// Holds the rule being edited; its CleanerChanged event drives preview and count
        /// refreshes, and it is cleared on dispose.
        /// </summary>
        private DataCleanCellRuleHost _ruleHost;
        private IEditorPanel _currentCenterPanel;
        /// <summary>
        /// Shared with the highlight effect, so setting its CellProcessor changes both what is
        /// drawn and what IsCellMatch accepts; a null processor also stops match counting from
        /// starting.
        /// </summary>
        private readonly ProcessorContextRule _processorContext;
        private readonly SearchHighlightEffect _searchHighlight;

        /// <summary>
        /// Always stored lower case by the CurrentRuleCode setter.
        /// </summary>
        private string _currentRuleCode = string.Empty;
        private bool _enableReplace = true;
        private EditScopeMulti _editScopeApply;
        /// <summary>
        /// The header and body flags choose which iterator is built and which effect lists get the
        /// highlight; the setters never leave both off.
        /// </summary>
        private bool _headerInclude;
        private bool _bodyInclude = true;
        private bool _wrapSearch;
        private bool _showChanges = true;
        private bool _highlightMatches = true;
        private bool _highlightChanges = true;

        /// <summary>
        /// Non-null only while the scope is Selection; it then limits the search bounds and the
        /// highlight area.
        /// </summary>
        private CellSelection _selectionSnapShot;
        /// <summary>
        /// Limits the single-cell selection made when a match is reached; empty when no data view
        /// is current.
        /// </summary>
        private CellRect _viewBounds = CellRect.Empty;

        /// <summary>
        /// True only while a navigation command moves the selection, so SelectionChanged skips its
        /// reset for that move.
        /// </summary>
        private bool _inNavigation;
        /// <summary>
        /// When true the next find tests the current cell itself first; a hit clears it so repeated
        /// presses move past the found cell, and user selection changes or rule edits set it again.
        /// </summary>
        private bool _findCurrent = true;
        /// <summary>
        /// Null while no count has finished or a new count is running.
        /// </summary>
        private long? _matchCount;
        /// <summary>
        /// The running count; replacing it through the property cancels the one before.
        /// </summary>
        private IAnalysisTracker _taskMatchCount;

        private RelayCommand _cmdMoveFirst;
        private RelayCommand _cmdMovePrevious;
        private RelayCommand _cmdMoveNext;
        private RelayCommand _cmdMoveLast;
        private RelayCommand _cmdUpdateSelected;
        private RelayCommand _cmdUpdateAll;

        /// <summary>
        /// Private backing event behind the SearchChanged accessors.
        /// </summary>
        private event EventHandler _searchChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelActivitySearchModel"/> class.
        /// </summary>
        /// <param name="gridView">Data view for the panel.</param>
        public PanelActivitySearchModel(IDocumentView gridView)
            : base(gridView)
        {
            EnvironmentHelper.InDesignMode();

            this._rootStorePath = "Search";

            // Loads options straight into the fields, so no setter side effects run before the
            // rule host and context exist.
            this.SettingsLoad();

            this._ruleHost = new DataCleanCellRuleHost();
            this._ruleHost.CleanerChanged += this._ruleHost_CleanerChanged;

            // The highlight effect is built over the same context, so both always see the same
            // processor.
            this._processorContext = new ProcessorContextRule(this.DocumentView.DataView);
            this._searchHighlight = new SearchHighlightEffect(this._processorContext);

            // Starts in Selection scope only when the grid already has a block selection,
            // otherwise the whole document.
            this._editScopeApply = this.GridView.Selection.IsBlock()
                ? EditScopeMulti.Selection
                : EditScopeMulti.Document;

            // Must follow the scope choice, because the snapshot is taken only in Selection scope.
            this.CaptureSelection();

            // Runs last because the setter calls ShowRule, which needs the rule host, context and
            // effect built above; "text_replace" is the fallback when no rule was remembered.
            this.CurrentRuleCode = this.ViewSettings.GetValue("LastRule", "text_replace");
        }

        /// <inheritdoc />
        protected override void DisposeObject()
        {
            // Writes the panel options back to the view settings before teardown.
            this.SettingsSave();

            // clear off effect
            this.GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();
            // Removes the effect from both lists, because either may hold it depending on the
            // header and body flags.
            this.GridView.CellEffects.Remove<SearchHighlightEffect>();

            // also un-hook from the rule change
            this.CurrentCleanerRule = null;

            // The rule must be cleared before the host is dropped, since the CurrentCleanerRule
            // setter saves the old rule to file, clears the editor panel and stops the count
            // through the host.
            if (this._ruleHost != null)
            {
                this._ruleHost.CleanerChanged -= this._ruleHost_CleanerChanged;
                this._ruleHost = null;
            }

            EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        /// <summary>
        /// Gets a value indicating whether the close button is shown.
        /// </summary>
        public override bool ShowClose => true;

        /// <summary>
        /// Gets the title of the panel.
        /// </summary>
        public override string Title => this._enableReplace ? "Replace" : "Search";

        /// <summary>
        /// Gets the type of panel.
        /// </summary>
        public override ActivityPanelType PanelType => this._enableReplace ? ActivityPanelType.Replace : ActivityPanelType.Search;

        /// <summary>
        /// Gets the accepted minimum height of the panel.
        /// </summary>
        public override int MinuminHeight => 220;

        /// <summary>
        /// Gets or sets the current selected rule.
        /// </summary>
        public string CurrentRuleCode
        {
            get
            {
                return this._currentRuleCode;
            }

            set
            {
                // Lower cases the code, so "Text_Replace" and "text_replace" count as the same
                // value and do not rebuild the rule.
                value = value?.ToLower();
                if (this.SetAndNotify(ref this._currentRuleCode, value))
                {
                    // Runs only when the code really changed, so setting the same code twice
                    // builds no second rule.
                    this.ShowRule(this._currentRuleCode);

                    // let mouse controller know what rule is showing
                    ApplicationInstance.Current.Mediator.SendOne<MsgShowIndex>(
                        this,
                        new MsgShowIndex(this._currentRuleCode));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the replace functions should be enabled.
        /// </summary>
        public bool EnableReplace
        {
            get => this._enableReplace;
            set
            {
                if (this.SetAndNotify(ref this._enableReplace, value))
                {
                    // Shows or hides the editor panel's replace fields; in search mode it may also
                    // move the scope off AllDocuments.
                    this.SyncReplaceMode(this.CurrentCenterPanel);
                    this.UpdatePreview();

                    // Title, panel type and action title all depend on the mode flag and have no
                    // setters of their own.
                    this.RaisePropertyChanged(nameof(this.Title));
                    this.RaisePropertyChanged(nameof(this.PanelType));
                    this.RaisePropertyChanged(nameof(this.ActionTitle));

                    // since this is direct replace type, go back to old version
                    this.CurrentRuleCode = this.ViewSettings.GetValue("LastRule", "text_replace");
                    this.ShowRule(this._currentRuleCode);
                }
            }
        }

        /// <summary>
        /// Gets the action title.
        /// </summary>
        public string ActionTitle => this._enableReplace ? "Replace All" : "Find All";

        /// <summary>
        /// Gets or sets the scope of cell replace to be applied.
        /// </summary>
        public EditScopeMulti ApplyScope
        {
            get => this._editScopeApply;
            set
            {
                if (this.SetAndNotify(ref this._editScopeApply, value))
                {
                    // The snapshot exists only in Selection scope, so it is retaken before the
                    // preview and count use it.
                    this.CaptureSelection();

                    this.UpdatePreview();
                    this.StartMatchCount();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether accepted search values should be included from the header.
        /// </summary>
        public bool HeaderInclude
        {
            get => this._headerInclude;
            set
            {
                if (this.SetAndNotify(ref this._headerInclude, value))
                {
                    // make sure both are not off
                    if (!this._headerInclude && !this._bodyInclude)
                    {
                        // Forcing the other flag on goes through its setter, which runs its own
                        // highlight, redraw and count; for example, header on and body off, then
                        // header set off, ends with the body on and the header off.
                        this.BodyInclude = true;
                    }

                    // Adds or removes the effect on the header and cell lists to match the new
                    // flags.
                    this.CheckHighlight();

                    this.GridView.RedrawAll();
                    // Header inclusion changes which cells the iterator visits, so the count is
                    // redone.
                    this.StartMatchCount();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether accepted search values should be included from the body.
        /// </summary>
        public bool BodyInclude
        {
            get => this._bodyInclude;
            set
            {
                if (this.SetAndNotify(ref this._bodyInclude, value))
                {
                    // make sure both are not off
                    if (!this._headerInclude && !this._bodyInclude)
                    {
                        // Same guard as HeaderInclude from the other side, so at least one area is
                        // always searched.
                        this.HeaderInclude = true;
                    }

                    this.CheckHighlight();

                    this.GridView.RedrawAll();
                    this.StartMatchCount();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search should wrap around to the start or end.
        /// </summary>
        public bool WrapSearch
        {
            get => this._wrapSearch;
            // Only the navigation commands use this; counting always builds a non-wrapping
            // iterator.
            set => this.SetAndNotify(ref this._wrapSearch, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the changes or the cells should be shown in replace mode.
        /// </summary>
        public bool ShowChanges
        {
            get => this._showChanges;
            set
            {
                if (this.SetAndNotify(ref this._showChanges, value))
                {
                    // ShowChanges only changes what the highlight effect draws, so no recount is
                    // needed.
                    this.UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there should be per cell highlight
        /// on search matches.
        /// </summary>
        public bool HighlightMatches
        {
            get => this._highlightMatches;
            set
            {
                if (this.SetAndNotify(ref this._highlightMatches, value))
                {
                    this.UpdatePreview();
                    // Listeners are told because GetMatchExpression returns null while this is
                    // off.
                    this.OnSearchChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there should be per cell highlight
        /// on search changes.
        /// </summary>
        public bool HighlightChanges
        {
            get => this._highlightChanges;
            set
            {
                if (this.SetAndNotify(ref this._highlightChanges, value))
                {
                    this.UpdatePreview();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current rule selected.
        /// </summary>
        public RuleOperationCell_Base CurrentCleanerRule
        {
            // Null when no rule is hosted or the hosted rule is not a RuleOperationCell_Base.
            get => this._ruleHost.HostedCleanerRule as RuleOperationCell_Base;
            private set
            {
                // Saves the outgoing rule to its type's file before replacing it, so edits survive
                // a switch of rule type.
                if (!Equals(this._ruleHost.HostedCleanerRule, value))
                {
                    if (this._ruleHost.HostedCleanerRule != null)
                    {
                        this.Rule_ToFile(this._ruleHost.HostedCleanerRule);
                    }

                    this._ruleHost.HostedCleanerRule = value;

                    // The preview takes its processor from the new rule, or clears it when the
                    // rule is null.
                    this.UpdatePreview();
                    this.OnSearchChanged();

                    if (this._ruleHost.HostedCleanerRule != null)
                    {
                        // Builds the editor view model for the new rule through the mapper; the
                        // CurrentCenterPanel setter then matches its replace fields to the mode.
                        this.CurrentCenterPanel =
                            CleanerViewMapper.CreateEditorViewModel<CleanRule_Base, IEditorPanel>(
                                this._ruleHost,
                                this._ruleHost.HostedCleanerRule);

                        this.StartMatchCount();
                    }
                    else
                    {
                        // With no rule there is nothing to edit or count, so the panel is cleared
                        // and any count is cancelled.
                        this.CurrentCenterPanel = null;
                        this.StopMatchCount();
                    }

                    this.RaisePropertyChanged(nameof(this.CurrentCleanerRule));
                }
            }
        }

        /// <summary>
        /// Gets the center editing panel.
        /// </summary>
        public IEditorPanel CurrentCenterPanel
        {
            get => this._currentCenterPanel;
            private set
            {
                if (!Equals(this._currentCenterPanel, value))
                {
                    this._currentCenterPanel = value;

                    if (this._currentCenterPanel != null)
                    {
                        // Each new panel gets the current replace mode, since it is created
                        // without it.
                        this.SyncReplaceMode(this._currentCenterPanel);
                    }

                    this.RaisePropertyChanged(nameof(this.CurrentCenterPanel));
                }
            }
        }

        /// <summary>
        /// Gets the match count.
        /// </summary>
        public long? MatchCount
        {
            get => this._matchCount;
            private set => this.SetAndNotify(ref this._matchCount, value);
        }

        /// <summary>
        /// Gets the task running.
        /// </summary>
        public IAnalysisTracker TaskMatchCount
        {
            get => this._taskMatchCount;
            private set
            {
                if (!Equals(this._taskMatchCount, value))
                {
                    if (this._taskMatchCount != null)
                    {
                        // Cancels the earlier tracker, so setting the property to null also stops
                        // a running count.
                        this._taskMatchCount.Cancel();
                    }

                    this._taskMatchCount = value;

                    // TaskMatchCountRunning depends only on this field, so it is refreshed here.
                    this.RaisePropertyChanged(nameof(this.TaskMatchCountRunning));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the task is running.
        /// </summary>
        public bool TaskMatchCountRunning => this._taskMatchCount != null;

        /// <summary>
        /// Returns null while match highlighting is off; otherwise the current processor gives the
        /// expression, and null comes back when there is no processor.
        /// </summary>
        public Regex GetMatchExpression()
        {
            if (!this._highlightMatches)
            {
                return null;
            }

            return this._processorContext?.CellProcessor?.GetMatchExpression();
        }

        /// <summary>
        /// Builds a new processor from the hosted rule on each call; null when no rule is hosted or
        /// the processor is of another type.
        /// </summary>
        public ProcessorOperationCell_Base CreateCellProcessor()
        {
            return this._ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
        }

        /// <summary>
        /// Outside Selection scope there is no snapshot, so the whole data view is searched;
        /// otherwise the bounds of the selection taken at capture time are used.
        /// </summary>
        public CellRect GetSearchBounds()
        {
            if (this._selectionSnapShot == null)
            {
                return new CellRect(this.DocumentView.DataView);
            }

            return this._selectionSnapShot.Bounds;
        }

        public event EventHandler SearchChanged
        {
            add
            {
                this._searchChanged += value;
            }
            remove
            {
                this._searchChanged -= value;
            }
        }

        /// <summary>
        /// Called after the rule, its content or match highlighting changes.
        /// </summary>
        protected virtual void OnSearchChanged()
        {
            this._searchChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Command Processing

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public ICommand CommandMoveFirst => this._cmdMoveFirst
            ?? (this._cmdMoveFirst = new RelayCommand(this.ActionMoveFirst, this.CanMoveFirst));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public ICommand CommandMovePrevious => this._cmdMovePrevious
            ?? (this._cmdMovePrevious = new RelayCommand(this.ActionMovePrevious, this.CanMovePrevious));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public ICommand CommandMoveNext => this._cmdMoveNext
            ?? (this._cmdMoveNext = new RelayCommand(this.ActionMoveNext, this.CanMoveNext));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public ICommand CommandMoveLast => this._cmdMoveLast
            ?? (this._cmdMoveLast = new RelayCommand(this.ActionMoveLast, this.CanMoveLast));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public ICommand CommandUpdateSelected => this._cmdUpdateSelected
            ?? (this._cmdUpdateSelected = new RelayCommand(this.ActionReplace, this.CanReplace));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public override ICommand CommandUpdateAll => this._cmdUpdateAll
            ?? (this._cmdUpdateAll = new RelayCommand(this.ActionUpdate, this.CanUpdate));

        /// <summary>
        /// Gets command definition.
        /// </summary>
        public override ICommand CommandRefresh => null;

        /// <summary>
        /// A null iterator means nothing can be searched, so the command does nothing.
        /// </summary>
        private void ActionMoveFirst(object objParam)
        {
            var itr = this.CreateIterator(this._wrapSearch);
            if (itr == null)
            {
                return;
            }

            // Starts at the first cell and passes true, so the first cell itself can be the match.
            itr.MoveFirst();
            if (ViewFindHelper.FindNext(itr, true, this.IsCellMatch))
            {
                // The next FindNext or FindPrevious now steps past the found cell and does not
                // report it again.
                this._findCurrent = false;

                // Guards the selection change below, so SelectionChanged keeps _findCurrent and
                // the snapshot as they are.
                this._inNavigation = true;

                // The selection is made from the found cell within the view bounds, then the grid
                // scrolls to it.
                this.GridView.Selection = CellSelection.FromCell(itr.Position, this._viewBounds);
                this.GridView.GotoCell(itr.Position);

                this._inNavigation = false;

                // The message is built from the new selection's description; nothing is shown when
                // there is no document page.
                this.DocumentPage?.ShowNotification("SRCH", "Match found at " + this.GridView.Selection?.MakeDescription());
            }
            else
            {
                this.DocumentPage?.ShowNotification("SRCH", "No match found");
            }
        }

        private bool CanMoveFirst(object objParam)
        {
            return true;
        }

        private void ActionMovePrevious(object objParam)
        {
            var itr = this.CreateIterator(this._wrapSearch);
            if (itr == null)
            {
                return;
            }

            // Whether the current cell is tested first depends on _findCurrent: after a user click
            // on a matching cell the first Previous stops there, and the next press moves on.
            if (ViewFindHelper.FindPrevious(itr, this._findCurrent, this.IsCellMatch))
            {
                this._findCurrent = false;

                this._inNavigation = true;

                this.GridView.Selection = CellSelection.FromCell(itr.Position, this._viewBounds);
                this.GridView.GotoCell(itr.Position);

                this._inNavigation = false;

                this.DocumentPage?.ShowNotification("SRCH", "Match found at " + this.GridView.Selection?.MakeDescription());
            }
            else
            {
                this.DocumentPage?.ShowNotification("SRCH", "No match found");
            }
        }

        private bool CanMovePrevious(object objParam)
        {
            return true;
        }

        private void ActionMoveNext(object objParam)
        {
            var itr = this.CreateIterator(this._wrapSearch);
            if (itr == null)
            {
                return;
            }

            // Same rule as Previous: if the user selected a matching cell, Next first reports that
            // cell and then moves past it on the next press.
            if (ViewFindHelper.FindNext(itr, this._findCurrent, this.IsCellMatch))
            {
                this._findCurrent = false;

                this._inNavigation = true;

                this.GridView.Selection = CellSelection.FromCell(itr.Position, this._viewBounds);
                this.GridView.GotoCell(itr.Position);

                this._inNavigation = false;

                this.DocumentPage?.ShowNotification("SRCH", "Match found at " + this.GridView.Selection?.MakeDescription());
            }
            else
            {
                this.DocumentPage?.ShowNotification("SRCH", "No match found");
            }
        }

        private bool CanMoveNext(object objParam)
        {
            return true;
        }

        private void ActionMoveLast(object objParam)
        {
            var itr = this.CreateIterator(this._wrapSearch);
            if (itr == null)
            {
                return;
            }

            // go backwards which is where we know the match must start
            itr.MoveLast();
            // Starts at the last cell and passes true, so the last cell itself can be the match.
            if (ViewFindHelper.FindPrevious(itr, true, this.IsCellMatch))
            {
                this._findCurrent = false;

                this._inNavigation = true;

                this.GridView.Selection = CellSelection.FromCell(itr.Position, this._viewBounds);
                this.GridView.GotoCell(itr.Position);

                this._inNavigation = false;

                this.DocumentPage?.ShowNotification("SRCH", "Match found at " + this.GridView.Selection?.MakeDescription());
            }
            else
            {
                this.DocumentPage?.ShowNotification("SRCH", "No match found");
            }
        }

        private bool CanMoveLast(object objParam)
        {
            // The four navigation commands are always enabled; a failed search only shows a
            // notification.
            return true;
        }

        private void ActionReplace(object objParam)
        {
            // Builds a new processor for each run, so the command works on the rule as it is at
            // the moment of the press.
            var proc = this._ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
            if (proc == null)
            {
                return;
            }

            // Acts only in replace mode, and always within the current selection, whatever
            // ApplyScope is set to.
            if (this._enableReplace)
            {
                this.DocumentPage?.StartCommandAction(
                    new CmdActionApplyRuleReplace
                    {
                        ApplyScope = EditScopeMulti.Selection,
                        IndlcudeHeader = this._headerInclude,
                        IndlcudeBody = this._bodyInclude,
                    },
                    proc);
            }
        }

        /// <summary>
        /// Disabled when no rule is hosted and in search mode; otherwise the current page's action
        /// context decides.
        /// </summary>
        private bool CanReplace(object objParam)
        {
            if (this._ruleHost?.HostedCleanerRule == null)
            {
                return false;
            }

            var doc = this.DocumentPage;

            if (this._enableReplace)
            {
                return CmdActionApplyRule.CanExecute(doc?.ActionContext, objParam);
            }

            return false;
        }

        private void ActionUpdate(object objParam)
        {
            var proc = this._ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
            if (proc == null)
            {
                return;
            }

            if (this._enableReplace)
            {
                // regular replace call
                switch (this._editScopeApply)
                {
                    default:
                        this.DocumentPage?.StartCommandAction(
                            new CmdActionApplyRuleReplace
                            {
                                ApplyScope = this._editScopeApply,
                                IndlcudeHeader = this._headerInclude,
                                IndlcudeBody = this._bodyInclude,
                            },
                            proc);
                        break;
                    case EditScopeMulti.AllDocuments:
                        foreach (var itrPage in this.DocumentContainer?.Pages.Iterate<IPageData>())
                        {
                            itrPage.StartCommandAction(
                                new CmdActionApplyRuleReplace
                                {
                                    ApplyScope = this._editScopeApply,
                                    IndlcudeHeader = this._headerInclude,
                                    IndlcudeBody = this._bodyInclude,
                                },
                                proc);
                        }

                        break;
                }
            }
            else
            {
                // In search mode the primary action sends a search command to the current page and
                // not a replace.
                this.DocumentPage?.ProcessCommandAction(new CmdActionConstructSendSearch(), objParam);
            }
        }

        private bool CanUpdate(object objParam)
        {
            if (this._ruleHost?.HostedCleanerRule == null)
            {
                return false;
            }

            var doc = this.DocumentPage;

            if (this._enableReplace)
            {
                // AllDocuments is always enabled because it spans every page; the other scopes ask
                // the current page's action context.
                switch (this._editScopeApply)
                {
                    default:
                        return CmdActionApplyRule.CanExecute(doc?.ActionContext, objParam);
                    case EditScopeMulti.Selection:
                        return CmdActionApplyRule.CanExecute(doc?.ActionContext, objParam);
                    case EditScopeMulti.AllDocuments:
                        return true;
                }
            }

            // In search mode the search command's own check decides.
            return CmdActionConstructSendSearch.CanExecute(doc?.ActionContext, objParam);
        }

        #endregion

        /// <inheritdoc />
        public override void SaveState()
        {
            // Writes both the rule file and the panel options, so state survives a restart.
            if (this._ruleHost.HostedCleanerRule != null)
            {
                this.Rule_ToFile(this._ruleHost.HostedCleanerRule);
            }

            this.SettingsSave();
        }

        /// <inheritdoc />
        public override void LoadState()
        {
            // Refreshes the option fields directly, without raising property changes.
            this.SettingsLoad();
        }

        /// <inheritdoc />
        protected override bool PeriodCallback()
        {
            return false;
        }

        /// <inheritdoc />
        protected override void OnDocumentChanging()
        {
            base.OnDocumentChanging();
        }

        /// <inheritdoc />
        protected override void OnDocumentChanged()
        {
            // The view bounds follow the current view, so they are recomputed whenever the
            // document or data view changes.
            this.UpdateViewBounds();
            base.OnDocumentChanged();
        }

        /// <inheritdoc />
        protected override void OnDataViewChanging()
        {
            // Saves the rule before the data view switches, so its state is kept in its file.
            if (this._ruleHost.HostedCleanerRule != null)
            {
                this.Rule_ToFile(this._ruleHost.HostedCleanerRule);
            }

            base.OnDataViewChanging();
        }

        /// <inheritdoc />
        protected override void OnDataViewChanged()
        {
            this.UpdateViewBounds();
            base.OnDataViewChanged();
        }

        /// <inheritdoc />
        protected override void OnActivated()
        {
            // hook to the grid - if allowed
            if (this.GridView != null)
            {
                // Adds the shared highlight effect to the header list, the cell list or both, as
                // the include flags say.
                this.CheckHighlight();
            }

            base.OnActivated();
        }

        /// <inheritdoc />
        protected override void OnDeActivated()
        {
            // remove from the controller - if not
            if (this.GridView != null)
            {
                // Takes the highlight off the grid while the panel is not active.
                this.GridView.CellEffects.Remove<SearchHighlightEffect>();
                this.GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();
            }

            base.OnDeActivated();
        }

        /// <inheritdoc />
        protected override void OnAsyncAction(ExecutionType execution)
        {
            // to prevent multiple actions on save, just run after completion to
            // figure out what tey are
            switch (execution)
            {
                // Counting only after completion means a run of changes, such as a save, leads to
                // one recount and not one per step.
                case ExecutionType.Complete:
                    this.StartMatchCount();
                    break;
            }

            base.OnAsyncAction(execution);
        }

        /// <inheritdoc />
        protected override void SelectionChanged()
        {
            // no need to update highlights if it's just the cursor location
            if (this._inNavigation)
            {
                // Moves made by the navigation commands must not reset _findCurrent, or the next
                // find would report the same cell again.
                return;
            }

            // look / search at the current position - as this could be indirectly repsonding to the move
            // buttons and would set the next find at the end of the current position
            this._findCurrent = true;

            // this will update the selection snapshot and grap it
            // for current reasons. THe only element of change would be
            // off the grid - which is lost so only the count is affected
            this.CaptureSelection();

            // if block mode
            // update highlight / count - as the selction is what we use for search area
            if (this._editScopeApply == EditScopeMulti.Selection)
            {
                // run this async - as before it would select would have that to start
                // with and not update the count
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Input,
                    new Action(
                        () =>
                        {
                            this.UpdatePreview();
                            this.StartMatchCount();
                        }));
            }
        }

        /// <summary>
        /// Called on each edit of the hosted rule; the edited rule may now match the current cell,
        /// so it is tested again on the next find.
        /// </summary>
        private void _ruleHost_CleanerChanged(object sender, CleanerChangeEventArgs args)
        {
            this._findCurrent = true;

            // need to be async - otherwise it cuases anomleys in the placement of the caret as it's
            // outputs in circular recursivie pattern - lots of deadlocks mentioned on wpf discussions
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Input,
                new Action(
                    () =>
                    {
                        this.UpdatePreview();
                        this.OnSearchChanged();

                        this.StartMatchCount();
                    }));
        }

        /// <summary>
        /// Maps a rule code to a rule type and swaps in a rule of that type, loaded from its file
        /// when one exists; empty or null codes are ignored.
        /// </summary>
        private void ShowRule(string strRuleType)
        {
            if (string.IsNullOrEmpty(strRuleType))
            {
                return;
            }

            // create a new rule
            RuleOperationCell_Base rcNew = null;

            // Unknown codes keep this default, so they give a text replace rule.
            var type = RuleTypeOperatorCell.OperatorCellTextReplace;
            switch (strRuleType.ToLower())
            {
                case "text_replace":
                    type = RuleTypeOperatorCell.OperatorCellTextReplace;
                    break;
                case "number_replace":
                    type = RuleTypeOperatorCell.OperatorCellNumberReplace;
                    break;
                case "datetime_replace":
                    type = RuleTypeOperatorCell.OperatorCellDateTimeReplace;
                    break;
                case "text_replace_lookup":
                    // The lookup rule is offered only in replace mode; in search mode the same
                    // code gives a plain text replace rule.
                    if (this._enableReplace)
                    {
                        type = RuleTypeOperatorCell.OperatorCellLookupTextReplace;
                    }
                    else
                    {
                        type = RuleTypeOperatorCell.OperatorCellTextReplace;
                    }

                    break;
            }

            // When the hosted rule is already of the chosen type, nothing is built and the
            // remembered code is left as it was.
            if (this.CurrentCleanerRule?.RuleType != type)
            {
                switch (type)
                {
                    default:
                        // Each factory gives the concrete rule type, so the generic type, and with
                        // it the file name, is inferred as that type.
                        rcNew = this.Rule_FromFile(
                            () =>
                            {
                                return new RuleOperationCell_TextReplace();
                            });
                        break;
                    case RuleTypeOperatorCell.OperatorCellNumberReplace:
                        rcNew = this.Rule_FromFile(
                            () =>
                            {
                                return new RuleOperationCell_NumbersReplace();
                            });
                        break;
                    case RuleTypeOperatorCell.OperatorCellDateTimeReplace:
                        rcNew = this.Rule_FromFile(
                            () =>
                            {
                                return new RuleOperationCell_DateTimeReplace();
                            });
                        break;
                    case RuleTypeOperatorCell.OperatorCellLookupTextReplace:
                        rcNew = this.Rule_FromFile(
                            () =>
                            {
                                return new RuleOperationCell_LookupReplace();
                            });

                        // A lookup rule loaded empty or newly created gets one blank item, so the
                        // editor has a row to start from.
                        if (rcNew is RuleOperationCell_LookupReplace rcLook
                            && rcLook.LookupItems.Count == 0)
                        {
                            rcLook.LookupItems.Add(new LookupItem());
                        }

                        break;
                }
            }

            if (rcNew != null)
            {
                // The code is remembered only when a rule is actually swapped in.
                this.ViewSettings["LastRule"] = strRuleType;
                this.CurrentCleanerRule = rcNew;
            }
        }

        /// <summary>
        /// Reads a rule of type T from its JSON file and falls back to the factory when the file is
        /// missing, unreadable or decodes to null.
        /// </summary>
        private T Rule_FromFile<T>(Func<T> createRule)
            where T : CleanRule_Base
        {
            // The path comes from typeof(T), which matches the runtime type that Rule_ToFile uses,
            // because T is inferred from the concrete factory.
            var strPath = this.Rule_GetPath(typeof(T));

            T rcImport = default(T);

            try
            {
                if (File.Exists(strPath))
                {
                    // Reads as UTF-8, and the true flag lets a byte order mark in the file choose
                    // the encoding.
                    using (TextReader trRead = new StreamReader(strPath, Encoding.UTF8, true))
                    {
                        rcImport = JSON.DecodeFrom<T>(trRead);
                    }
                }
            }
            catch (Exception ex)
            {
                // A file that fails to load is logged and deleted, so the next load falls back to
                // a new default rule; errors on delete are ignored.
                AppLog.Output.WriteError("Loading rule", "Panel Search", ex);
                try
                {
                    File.Delete(strPath);
                }
                catch
                {
                }
            }

            if (rcImport == null)
            {
                rcImport = createRule();
            }

            return rcImport;
        }

        /// <summary>
        /// Writes the rule as JSON to the file named after its runtime type; a null rule writes
        /// nothing.
        /// </summary>
        private void Rule_ToFile<T>(T rcSave)
            where T : CleanRule_Base
        {
            if (rcSave == null)
            {
                return;
            }

            var strPath = this.Rule_GetPath(rcSave.GetType());
            try
            {
                // Passing false overwrites any earlier file.
                using (TextWriter twWrite = new StreamWriter(strPath, false, Encoding.UTF8))
                {
                    JSON.EncodeTo(rcSave, twWrite);
                }
            }
            catch (Exception ex)
            {
                // On a write failure the file is removed, so no part-written JSON stays for
                // Rule_FromFile to read; errors on delete are ignored.
                AppLog.Output.WriteError("Saving rule", "Panel Search", ex);
                try
                {
                    File.Delete(strPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds a path such as UserDataPath\Search\RuleOperationCell_TextReplace.json, creating
        /// the folder first; Directory.CreateDirectory does nothing when it already exists.
        /// </summary>
        private string Rule_GetPath(Type typeRule)
        {
            // make sure it exists
            var strDirectory = this.AppEnvironment.UserDataPath + @"\" + this._rootStorePath;
            Directory.CreateDirectory(strDirectory);

            return strDirectory + @"\" + typeRule.Name + ".json";
        }

        /// <summary>
        /// Needs a processor in the shared context, since IsCellMatch tests through it; with none,
        /// the earlier count and tracker are left alone.
        /// </summary>
        private void StartMatchCount()
        {
            // counter required two things to work, a rule view and iterator function
            if (this._processorContext?.CellProcessor == null)
            {
                return;
            }

            // kill existing state
            this.MatchCount = null;
            this.TaskMatchCount = null;

            // create both required
            CountMatchesAction actCount;

            // Never wraps, so each cell in the bounds is visited and counted once.
            var itr = this.CreateIterator(false);
            if (itr != null)
            {
                actCount = new CountMatchesAction(itr, this.IsCellMatch);
                // The completion callback may run off the UI thread, so it only posts the result
                // to the dispatcher.
                this.TaskMatchCount = this.DocumentPage.AnalysisManager.StartAction(
                    actCount,
                    this.AsyncMatchCountComplete);
            }
        }

        private void StopMatchCount()
        {
            // Cancels by action type in the page's analysis manager and does nothing when there is
            // no manager.
            this.DocumentPage.AnalysisManager?.CancelAction(typeof(CountMatchesAction));
        }

        private void AsyncMatchCountComplete(IAnalysisTracker<long?> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action<IAnalysisTracker<long?>>(this.SyncMatchCountComplete),
                tracker);
        }

        /// <summary>
        /// Runs on the UI thread; a tracker that is no longer current belongs to a count that has
        /// been replaced, so its result is dropped.
        /// </summary>
        private void SyncMatchCountComplete(IAnalysisTracker<long?> tracker)
        {
            if (this._taskMatchCount != tracker)
            {
                return;
            }

            // Clearing the tracker first sets TaskMatchCountRunning to false even if reading the
            // result throws.
            this.TaskMatchCount = null;

            try
            {
                this.MatchCount = tracker.Result;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and MatchCount stays null.
                AppLog.Output.WriteError("Calculation error", "Sync Match Count", ex);
            }
        }

        private void SyncReplaceMode(IEditorPanel editorPanel)
        {
            // Only panels that implement the replace interface have replace fields to show or
            // hide.
            if (editorPanel is IEditorPanelReplace eprReplace)
            {
                eprReplace.ShowReplace = this._enableReplace;
            }

            // no booleans for this provider
            if (!this._enableReplace
                && this._editScopeApply == EditScopeMulti.AllDocuments)
            {
                this.ApplyScope = EditScopeMulti.Document;
            }
        }

        /// <summary>
        /// Header only walks the column heads, body only walks the data cells, and any other
        /// combination walks both over the same bounds.
        /// </summary>
        private ICellIterator CreateIterator(bool wrapSearch)
        {
            if (this._headerInclude && !this._bodyInclude)
            {
                return this.GridView.CreateColumnIterator(this.GetSearchBounds(), wrapSearch);
            }

            if (!this._headerInclude && this._bodyInclude)
            {
                return this.GridView.CreateCellIterator(this.GetSearchBounds(), wrapSearch);
            }

            return this.GridView.CreateCellColumnIterator(this.GetSearchBounds(), wrapSearch);
        }

        /// <summary>
        /// Puts the hosted rule's processor and the display options into the shared context and
        /// effect, then redraws the grid; with no processor the context is cleared.
        /// </summary>
        private void UpdatePreview()
        {
            var proc = this._ruleHost?.HostedCleanerRule?.CreateProcessor() as ProcessorOperationCell_Base;
            if (proc == null)
            {
                this._processorContext.CellProcessor = null;
            }
            else
            {
                // limit highlights for selection mode
                this._searchHighlight.Selection = this._editScopeApply == EditScopeMulti.Document
                    ? null
                    : this._selectionSnapShot;

                // for search show - highlight matches only
                // for replace - show changes
                if (this._enableReplace)
                {
                    this._searchHighlight.ShowChanges = this._showChanges;
                    this._searchHighlight.HighlightChanges = this._highlightChanges;
                }
                else
                {
                    this._searchHighlight.ShowChanges = false;
                    this._searchHighlight.HighlightChanges = false;
                }

                this._searchHighlight.HighlightMatches = this._highlightMatches;

                // The processor is assigned after the effect options, so the redraw below uses
                // both.
                this._processorContext.CellProcessor = proc;
            }

            // update the whole table
            this.GridView?.RedrawAll();
        }

        /// <summary>
        /// Header cells are tested against the column name and body cells against their stored
        /// value, both through the shared context.
        /// </summary>
        private bool IsCellMatch(ICell cell)
        {
            string text;
            if (cell.IsColumnHead)
            {
                text = this.DocumentView.DataView.Columns[cell.Column].Name;
            }
            else
            {
                text = this.DocumentView.DataView[cell.Row, cell.Column];
            }

            return this._processorContext.IsMatch(cell.Column, cell.Row, text);
        }

        private void CheckHighlight()
        {
            if (this._headerInclude)
            {
                // AddIfAbsent keeps the effect from being added twice when this runs again after a
                // flag change or on activation.
                this.GridView.ColumnHeaderEffects.AddIfAbsent(this._searchHighlight);
            }
            else
            {
                this.GridView.ColumnHeaderEffects.Remove<SearchHighlightEffect>();
            }

            if (this._bodyInclude)
            {
                this.GridView.CellEffects.AddIfAbsent(this._searchHighlight);
            }
            else
            {
                this.GridView.CellEffects.Remove<SearchHighlightEffect>();
            }
        }

        /// <summary>
        /// Takes a new CellSelection from the grid's current selection in Selection scope, and
        /// clears the snapshot in every other scope.
        /// </summary>
        private void CaptureSelection()
        {
            if (this._editScopeApply == EditScopeMulti.Selection)
            {
                this._selectionSnapShot = new CellSelection(this.GridView.Selection);
            }
            else
            {
                this._selectionSnapShot = null;
            }
        }

        private void UpdateViewBounds()
        {
            // Each step may be null; with no current data view the bounds become empty.
            var view = this.DocumentPage?.ViewCurrent?.DocumentView?.DataView;
            if (view == null)
            {
                this._viewBounds = CellRect.Empty;
                return;
            }

            this._viewBounds = new CellRect(view);
        }

        /// <summary>
        /// Defaults when nothing is stored: header off, body on, wrap off, and all three display
        /// options on.
        /// </summary>
        private void SettingsLoad()
        {
            this._headerInclude = this.ViewSettings.GetValue<bool>("HeaderInclude");
            this._bodyInclude = this.ViewSettings.GetValue("BodyInclude", true);
            this._wrapSearch = this.ViewSettings.GetValue<bool>("WrapSearch");

            this._showChanges = this.ViewSettings.GetValue("ShowChanges", true);
            this._highlightMatches = this.ViewSettings.GetValue("HighlightMatches", true);
            this._highlightChanges = this.ViewSettings.GetValue("HighlightChanges", true);
        }

        /// <summary>
        /// Uses the same keys as SettingsLoad, so the values are read back on the next load.
        /// </summary>
        private void SettingsSave()
        {
            this.ViewSettings["HeaderInclude"] = this._headerInclude;
            this.ViewSettings["BodyInclude"] = this._bodyInclude;
            this.ViewSettings["WrapSearch"] = this._wrapSearch;

            this.ViewSettings["ShowChanges"] = this._showChanges;
            this.ViewSettings["HighlightMatches"] = this._highlightMatches;
            this.ViewSettings["HighlightChanges"] = this._highlightChanges;
        }
    }
}
