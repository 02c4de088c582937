/*
 * Holds the state and commands of a sub-panel that fills grid cells from a web request whose URL
 * and body are text templates with <%Column%> placeholders. The user edits the templates, headers,
 * verb and dialect, then runs a test fetch for the selection's top row to find response paths for
 * the column map, or previews results for the visible rows as a cell overlay. PeriodCallback turns
 * setting, scroll and mapping changes into delayed automatic previews. Completions are moved to
 * the UI thread and dropped unless their tracker is still current. PANEL_ActionExecute turns the
 * same settings into a fill command on the document page, and settings persist through
 * ViewSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Text.Serialisation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.AsyncOperations.DocumentAnalyser.Interface;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.DataEnhancement.Constant;
using DataEdit.Engine.DataEnhancement.Actions;
using DataEdit.Engine.DataEnhancement.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewControl.ColumnMapExternal;
using DataEdit.WPFGUI.ViewControl.ColumnMapExternal.Model;
using DataEdit.WPFGUI.Model;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.Text.Common;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    /// <summary>
    /// Each fetch kind keeps at most one tracker at a time, and replacing it through its property
    /// cancels the old one. FetchCountTotal times FetchPrice gives a running cost figure shown as
    /// FetchBalance.
    /// </summary>
    public class SubCellTools_FillRemoteModel
        : BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the document's data view, shared by the column view and the column map; null
        /// when the grid has no document view at construction.
        /// </summary>
        private readonly IColumnCollection
            _sourceColumns;

        /// <summary>
        /// Column list exposed as ColumnsView; its updates are held and released around background
        /// updates in OnBackgroundUpdate.
        /// </summary>
        private readonly ColumnItemCollection
            _sourceColumnView;

        /// <summary>
        /// Choices for RequestVerb; only GET and POST are listed, and BodyEnabled treats any verb
        /// but GET as taking a body.
        /// </summary>
        private readonly List<ListEntry<string>>
            _httpVerbs;

        /// <summary>
        /// Display list of the Dialect values, built once from the enum in the constructor.
        /// </summary>
        private readonly List<ListEntry<Dialect>>
            _exchangeDialects;

        /// <summary>
        /// Request headers edited by the header commands; entries that fail IsValid are dropped and
        /// duplicate names merge when a request is built.
        /// </summary>
        private readonly HeaderItemCollection
            _headerItems;

        /// <summary>
        /// Maps external response paths to target columns: ViewMapSource is refilled by each test
        /// fetch, and ViewMapSelected supplies the result map and the change counter PeriodCallback
        /// watches.
        /// </summary>
        private readonly ColumnMapExternalControlModel
            _columnMapModel;

        /// <summary>
        /// URL template text; the constructor switches off its undo history.
        /// </summary>
        private readonly TextDocument
            _textDocumentURL = new TextDocument();

        private readonly TextDocument
            _textDocumentBody = new TextDocument();

        /// <summary>
        /// The initial values of these settings fields are overwritten by SettingsLoad in the
        /// constructor, so its fallback values are the ones that take effect.
        /// </summary>
        private string
            _textRequestVerb = "GET";

        private Dialect
            _exchangeDialect = Dialect.None;

        private EditScope
            _editScopeApply = EditScope.Sheet;

        /// <summary>
        /// Starts true but SettingsLoad replaces it, falling back to false when no setting is
        /// stored.
        /// </summary>
        private bool
            _skipFilled = true;

        private bool
            _showChanges = true;

        private bool
            _highlightChanges = true;

        /// <summary>
        /// SettingsLoad falls back to false, so automatic preview is off unless it was saved on.
        /// </summary>
        private bool
            _automaticPreview = true;

        /// <summary>
        /// Caret offset in the URL editor; a variable is inserted here when no text is selected.
        /// </summary>
        private int
            _intURLPosition;

        /// <summary>
        /// Together with _intURLSelLength, the span a variable replaces when that length is above
        /// zero.
        /// </summary>
        private int
            _intURLSelStart;

        private int
            _intURLSelLength;

        /// <summary>
        /// Caret and selection of the body editor, used the same way as the URL ones by
        /// ActionVariableInsertBody.
        /// </summary>
        private int
            _intBodyPosition;

        private int
            _intBodySelStart;

        private int
            _intBodySelLength;

        private string
            _fetchMessage = string.Empty;

        /// <summary>
        /// Price per fetched row, multiplied by _fetchCountTotal in FetchBalance; SettingsLoad
        /// falls back to 0.0015.
        /// </summary>
        private decimal
            _fetchPrice = 0.0m;

        /// <summary>
        /// Running count of fetched rows: one per test fetch that returned response paths, plus the
        /// row count of each preview.
        /// </summary>
        private int
            _fetchCountTotal;

        /// <summary>
        /// Tracker of the running test fetch; non-null means a fetch is in flight, and the
        /// completion handler compares against it to drop stale results.
        /// </summary>
        private IAnalysisTracker
            _taskFetchSingleAction;

        /// <summary>
        /// Tracker of the running preview fetch, handled the same way as the test fetch tracker.
        /// </summary>
        private IAnalysisTracker
            _taskFetchPreviewAction;

        /// <summary>
        /// Last test request and response, cleared when a test fetch starts and filled when it
        /// completes.
        /// </summary>
        private string
            _testRequestURL = string.Empty;

        private string
            _testRequestBody = string.Empty;

        private string
            _testResponse = string.Empty;

        private string
            _testResponseBody = string.Empty;

        /// <summary>
        /// Set by ValueChanged_Refresh and consumed by PeriodCallback to restart the preview delay.
        /// </summary>
        private bool
            _previewRefreshNeeded;

        /// <summary>
        /// Top visible row seen by the previous PeriodCallback; a different value marks the preview
        /// stale.
        /// </summary>
        private int?
            _lastRefreshTopRow;

        /// <summary>
        /// Column map change count seen by the previous PeriodCallback, compared the same way as
        /// the top row.
        /// </summary>
        private int?
            _lastRefreshColumnVersion;

        /// <summary>
        /// Time of the latest detected change; PeriodCallback starts a preview once more than 500
        /// ms pass after it, then sets it back to null.
        /// </summary>
        private DateTime?
            _lastDataChange;

        /// <summary>
        /// Zero-based first and last row of the current preview overlay; both null when there is
        /// none, which also disables CommandPreviewClear.
        /// </summary>
        private int?
            _topPreviewRow;

        private int?
            _bottomPreviewRow;

        /// <summary>
        /// The command fields are created on first read of their properties and then reused.
        /// </summary>
        private RelayCommand
            _cmdVariableInsertURL;

        private RelayCommand
            _cmdVariableInsertBody;

        private RelayCommand
            _relayCmdAddHeader;

        private RelayCommand
            _relayCmdRemoveHeader;

        private RelayCommand
            _relayCmdMoveHeaderUp;

        private RelayCommand
            _relayCmdMoveHeaderDown;

        private RelayCommand
            _relayCmdTestRequest;

        private RelayCommand
            _relayCmdPreviewRequest;

        private RelayCommand
            _relayCmdPreviewClear;

        private RelayCommand
            _relayCmdCancelRequest;

        private RelayCommand
            _relayCmdCostReset;

/// <summary>
/// Loads saved settings first, so the templates hold their text before undo limits and TextChanged
/// handlers are attached; the load never reaches those handlers.
/// </summary>
public SubCellTools_FillRemoteModel(ZoneBase zoneParent, IActivityPanel parentPanel)
            : base(zoneParent, parentPanel)
        {
            this.SettingsLoad();

            // A size limit of zero keeps no undo history for the template editor.
            this._textDocumentURL.UndoStack.SizeLimit = 0;
            this._textDocumentURL.TextChanged += this._textDocumentURL_TextChanged;

            this._textDocumentBody.UndoStack.SizeLimit = 0;
            this._textDocumentBody.TextChanged += this._textDocumentBody_TextChanged;

            this._httpVerbs = new List<ListEntry<string>>()
            {
                new ListEntry<string>("GET", "GET"),
                new ListEntry<string>("POST", "POST"),
            };

            this._exchangeDialects = WelmeLio.Core.Text.Common.Enum<Dialect>
                .GetDisplayList()
                .ToList();

            this._headerItems = new HeaderItemCollection();

            // Null-conditional: with no document view the column sources stay null.
            this._sourceColumns = this.GridView?.DocumentView?.DataView.Columns;
            this._sourceColumnView = new ColumnItemCollection(true)
            {
                SourceColumns = this._sourceColumns,
            };

            this._columnMapModel = new ColumnMapExternalControlModel()
            {
                SourceColumns = this._sourceColumns,
            };
            // Seeds the last-seen version with the current change count, so the first
            // PeriodCallback does not count the initial map as a change.
            this._lastRefreshColumnVersion = this._columnMapModel.ViewMapSelected.ChangeCount;

            this.ExchangeLoad();

            // The scope follows the live selection and overrides the saved EditScope: a block
            // selection gives Block, anything else Sheet.
            this._editScopeApply = this.GridView.Selection.IsBlock()
                ? EditScope.Block
                : EditScope.Sheet;

            BaseCoreViewModel.InDesignMode();
        }

/// <summary>
/// Detaches the editor handlers and the column source, so the column view no longer refers to the
/// document's columns, before the base cleanup runs.
/// </summary>
protected override void DisposeObject()
        {
            this._textDocumentURL.TextChanged -= this._textDocumentURL_TextChanged;
            this._textDocumentBody.TextChanged -= this._textDocumentBody_TextChanged;

            this._sourceColumnView.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title
        {
            get
            {
                return "Fill Web API";
            }
        }

public TextDocument TextURL
        {
            get
            {
                return this._textDocumentURL;
            }
        }

        public TextDocument TextBody
        {
            get
            {
                return this._textDocumentBody;
            }
        }

        public ColumnItemCollection ColumnsView
        {
            get
            {
                return this._sourceColumnView;
            }
        }

        public string RequestVerb
        {
            get
            {
                return this._textRequestVerb;
            }
            set
            {
                // ValueChanged_Refresh is passed as the change callback; when the value changed,
                // BodyEnabled is raised again because it derives from the verb.
                if (this.SetAndNotifyChanging(ref this._textRequestVerb, value, nameof(this.RequestVerb), this.ValueChanged_Refresh))
                {
                    this.RaisePropertyChanged(nameof(this.BodyEnabled));
                }
            }
        }

        public Dialect ExchangeDialect
        {
            get
            {
                return this._exchangeDialect;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._exchangeDialect, value, nameof(this.ExchangeDialect), this.ValueChanged_Refresh);
            }
        }

        public HeaderItemCollection HeaderItems
        {
            get
            {
                return this._headerItems;
            }
        }

        public EditScope ApplyScope
        {
            get
            {
                return this._editScopeApply;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._editScopeApply, value, nameof(this.ApplyScope), this.ValueChanged_Refresh);
            }
        }

        public bool SkipFilled
        {
            get
            {
                return this._skipFilled;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._skipFilled, value, nameof(this.SkipFilled), this.ValueChanged_Refresh);
            }
        }

public bool ShowChanges
        {
            get
            {
                return this._showChanges;
            }
            set
            {
                // When the flag changed, the parent PanelActivityToolsCellModel, if it is one, is
                // told a sub-panel changed; UpdatePreviewEffect copies this flag onto the overlay
                // effect.
                if (this.SetAndNotifyChanging(ref this._showChanges, value, nameof(this.ShowChanges), this.ValueChanged_Refresh))
                {
                    (this.Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
                }
            }
        }

        public bool HighlightChanges
        {
            get
            {
                return this._highlightChanges;
            }
            set
            {
                if (this.SetAndNotifyChanging(ref this._highlightChanges, value, nameof(this.HighlightChanges), this.ValueChanged_Refresh))
                {
                    (this.Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
                }
            }
        }

        public bool AutomaticPreview
        {
            get
            {
                return this._automaticPreview;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._automaticPreview, value, nameof(this.AutomaticPreview), this.ValueChanged_Refresh);
            }
        }

        public IEnumerable<ListEntry<string>> HTTPVerbs
        {
            get
            {
                return this._httpVerbs;
            }
        }

        public IEnumerable<ListEntry<Dialect>> Dialects
        {
            get
            {
                return this._exchangeDialects;
            }
        }

        public ColumnMapExternalControlModel ColumnMapModel
        {
            get
            {
                return this._columnMapModel;
            }
        }

        /// <summary>
        /// Editor caret and selection offsets kept for the variable-insert commands; they use plain
        /// SetAndNotify, so moving the caret does not flag a preview refresh.
        /// </summary>
        public int URLPosition
        {
            get
            {
                return this._intURLPosition;
            }
            set
            {
                this.SetAndNotify(ref this._intURLPosition, value, nameof(this.URLPosition));
            }
        }

        public int URLSelectionStart
        {
            get
            {
                return this._intURLSelStart;
            }
            set
            {
                this.SetAndNotify(ref this._intURLSelStart, value, nameof(this.URLSelectionStart));
            }
        }

        public int URLSelectionLength
        {
            get
            {
                return this._intURLSelLength;
            }
            set
            {
                this.SetAndNotify(ref this._intURLSelLength, value, nameof(this.URLSelectionLength));
            }
        }

        public int BodyPosition
        {
            get
            {
                return this._intBodyPosition;
            }
            set
            {
                this.SetAndNotify(ref this._intBodyPosition, value, nameof(this.BodyPosition));
            }
        }

        public int BodySelectionStart
        {
            get
            {
                return this._intBodySelStart;
            }
            set
            {
                this.SetAndNotify(ref this._intBodySelStart, value, nameof(this.BodySelectionStart));
            }
        }

        public int BodySelectionLength
        {
            get
            {
                return this._intBodySelLength;
            }
            set
            {
                this.SetAndNotify(ref this._intBodySelLength, value, nameof(this.BodySelectionLength));
            }
        }

        /// <summary>
        /// True for any verb other than exactly "GET", so POST enables the body.
        /// </summary>
        public bool BodyEnabled
        {
            get
            {
                return this._textRequestVerb != "GET";
            }
        }

/// <summary>
/// A new value first cancels the previous tracker; setting null is how a fetch is stopped.
/// FetchRunning is raised again with every change, since it reads both trackers.
/// </summary>
public IAnalysisTracker TaskFetchSingleAction
        {
            get
            {
                return this._taskFetchSingleAction;
            }
            private set
            {
                if (!object.Equals(this._taskFetchSingleAction, value))
                {
                    this._taskFetchSingleAction?.Cancel();
                    this._taskFetchSingleAction = null;

                    this._taskFetchSingleAction = value;

                    this.RaisePropertyChanged(nameof(this.FetchRunning));
                    this.RaisePropertyChanged(nameof(this.TaskFetchSingleAction));
                }
            }
        }

        public IAnalysisTracker TaskFetchPreviewAction
        {
            get
            {
                return this._taskFetchPreviewAction;
            }
            private set
            {
                if (!object.Equals(this._taskFetchPreviewAction, value))
                {
                    this._taskFetchPreviewAction?.Cancel();
                    this._taskFetchPreviewAction = null;

                    this._taskFetchPreviewAction = value;

                    this.RaisePropertyChanged(nameof(this.FetchRunning));
                    this.RaisePropertyChanged(nameof(this.TaskFetchPreviewAction));
                }
            }
        }

        /// <summary>
        /// True while either tracker is set; PeriodCallback waits for this to be false before
        /// starting an automatic preview.
        /// </summary>
        public bool FetchRunning
        {
            get
            {
                return this._taskFetchSingleAction != null
                    || this._taskFetchPreviewAction != null;
            }
        }

public bool FetchHasStatus
        {
            get
            {
                return !string.IsNullOrEmpty(this._fetchMessage);
            }
        }

        public string FetchMessage
        {
            get
            {
                return this._fetchMessage;
            }
            set
            {
                if (this.SetAndNotify(ref this._fetchMessage, value, nameof(this.FetchMessage)))
                {
                    this.RaisePropertyChanged(nameof(this.FetchHasStatus));
                }
            }
        }

        public int FetchCountTotal
        {
            get
            {
                return this._fetchCountTotal;
            }
            set
            {
                if (this.SetAndNotify(ref this._fetchCountTotal, value, nameof(this.FetchCountTotal)))
                {
                    this.RaisePropertyChanged(nameof(this.FetchBalance));
                }
            }
        }

        public decimal FetchPrice
        {
            get
            {
                return this._fetchPrice;
            }
            set
            {
                if (this.SetAndNotify(ref this._fetchPrice, value, nameof(this.FetchPrice)))
                {
                    this.RaisePropertyChanged(nameof(this.FetchBalance));
                }
            }
        }

        /// <summary>
        /// Cost estimate as rows fetched times price per row; for example 200 rows at 0.0015 give
        /// 0.3000.
        /// </summary>
        public decimal FetchBalance
        {
            get
            {
                return this._fetchCountTotal * this._fetchPrice;
            }
        }

        /// <summary>
        /// One-based inclusive label for the preview range; zero-based rows 4 and 9 show as "5-10",
        /// and "-" means no preview.
        /// </summary>
        public string PreviewRows
        {
            get
            {
                if (this._topPreviewRow.HasValue && this._bottomPreviewRow.HasValue)
                {
                    return $"{this._topPreviewRow.Value + 1}-{this._bottomPreviewRow.Value + 1}";
                }

                return "-";
            }
        }

/// <summary>
/// The test request and response setters also pass ValueChanged_Refresh, so filling them after a
/// test fetch marks the preview stale.
/// </summary>
public string TestRequestURL
        {
            get
            {
                return this._testRequestURL;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._testRequestURL, value, nameof(this.TestRequestURL), this.ValueChanged_Refresh);
            }
        }

        public string TestRequestBody
        {
            get
            {
                return this._testRequestBody;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._testRequestBody, value, nameof(this.TestRequestBody), this.ValueChanged_Refresh);
            }
        }

        public string TestResponse
        {
            get
            {
                return this._testResponse;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._testResponse, value, nameof(this.TestResponse), this.ValueChanged_Refresh);
            }
        }

        public string TestResponseBody
        {
            get
            {
                return this._testResponseBody;
            }
            set
            {
                this.SetAndNotifyChanging(ref this._testResponseBody, value, nameof(this.TestResponseBody), this.ValueChanged_Refresh);
            }
        }

        /// <summary>
        /// CanExecute is always true; the action does nothing unless its parameter yields a
        /// ColumnItem with a non-empty DisplayName.
        /// </summary>
        public ICommand CommandInsertURLVariable
        {
            get
            {
                return this._cmdVariableInsertURL
                  ?? (this._cmdVariableInsertURL = new RelayCommand(this.ActionVariableInsertURL, this.CanVariableInsertURL));
            }
        }

        public ICommand CommandInsertBodyVariable
        {
            get
            {
                return this._cmdVariableInsertBody
                  ?? (this._cmdVariableInsertBody = new RelayCommand(this.ActionVariableInsertBody, this.CanVariableInsertBody));
            }
        }

public RelayCommand CommandAddHeader
        {
            get
            {
                return this._relayCmdAddHeader
                  ?? (this._relayCmdAddHeader = new RelayCommand(this.ActionAddHeader, this.ActionCanAddHeader));
            }
        }

        public RelayCommand CommandRemoveHeader
        {
            get
            {
                return this._relayCmdRemoveHeader
                  ?? (this._relayCmdRemoveHeader = new RelayCommand(this.ActionRemoveHeader, this.ActionCanRemoveHeader));
            }
        }

        public RelayCommand CommandMoveHeaderUp
        {
            get
            {
                return this._relayCmdMoveHeaderUp
                  ?? (this._relayCmdMoveHeaderUp = new RelayCommand(this.ActionMoveHeaderUp, this.ActionCanMoveHeaderUp));
            }
        }

        public RelayCommand CommandMoveHeaderDown
        {
            get
            {
                return this._relayCmdMoveHeaderDown
                  ?? (this._relayCmdMoveHeaderDown = new RelayCommand(this.ActionMoveHeaderDown, this.ActionCanMoveHeaderDown));
            }
        }

        public RelayCommand CommandTestRequest
        {
            get
            {
                return this._relayCmdTestRequest
                  ?? (this._relayCmdTestRequest = new RelayCommand(this.ActionTestRequest, this.ActionCanTestRequest));
            }
        }

        public RelayCommand CommandPreviewRequest
        {
            get
            {
                return this._relayCmdPreviewRequest
                  ?? (this._relayCmdPreviewRequest = new RelayCommand(this.ActionPreviewRequest, this.ActionCanPreviewRequest));
            }
        }

        public RelayCommand CommandPreviewClear
        {
            get
            {
                return this._relayCmdPreviewClear
                  ?? (this._relayCmdPreviewClear = new RelayCommand(this.ActionPreviewClear, this.ActionCanPreviewClear));
            }
        }

        public RelayCommand CommandCancelRequest
        {
            get
            {
                return this._relayCmdCancelRequest
                  ?? (this._relayCmdCancelRequest = new RelayCommand(this.ActionCancelRequest, this.ActionCanCancelRequest));
            }
        }

        public RelayCommand CommandCostReset
        {
            get
            {
                return this._relayCmdCostReset
                  ?? (this._relayCmdCostReset = new RelayCommand(this.ActionCostReset, this.ActionCanCostReset));
            }
        }

/// <summary>
/// Wraps the column's DisplayName as &lt;%Name%&gt; and writes it into the URL template. It
/// replaces the stored selection when its length is positive, else it inserts at the stored caret.
/// For example, column City with selection start 10 and length 4 replaces those four characters
/// with &lt;%City%&gt;.
/// </summary>
private void ActionVariableInsertURL(object objParam)
        {
            string tmplPath = string.Empty;

            ColumnItem column = objParam.GetParameter<ColumnItem>(null);
            if (column != null)
            {
                tmplPath = column.DisplayName;
            }

            if (!string.IsNullOrEmpty(tmplPath))
            {
                if (this._intURLSelLength > 0)
                {
                    this._textDocumentURL.Replace(this._intURLSelStart, this._intURLSelLength, $"<%{tmplPath}%>");
                }
                else
                {
                    this._textDocumentURL.Insert(this._intURLPosition, $"<%{tmplPath}%>");
                }
            }
        }

        private bool CanVariableInsertURL(object objParam)
        {
            return (true);
        }

        /// <summary>
        /// Same as ActionVariableInsertURL, but for the body template and its own caret and
        /// selection.
        /// </summary>
        private void ActionVariableInsertBody(object objParam)
        {
            string tmplPath = string.Empty;

            ColumnItem column = objParam.GetParameter<ColumnItem>(null);
            if (column != null)
            {
                tmplPath = column.DisplayName;
            }

            if (!string.IsNullOrEmpty(tmplPath))
            {
                if (this._intBodySelLength > 0)
                {
                    this._textDocumentBody.Replace(this._intBodySelStart, this._intBodySelLength, $"<%{tmplPath}%>");
                }
                else
                {
                    this._textDocumentBody.Insert(this._intBodyPosition, $"<%{tmplPath}%>");
                }
            }
        }

        private bool CanVariableInsertBody(object objParam)
        {
            return (true);
        }

/// <summary>
/// Adds an empty header and selects it. Collection events are held between HoldEvents and
/// ReleaseEvents, so the add and the selection are released together.
/// </summary>
private void ActionAddHeader(object objParams)
        {
            HeaderItem header = new HeaderItem()
            {
            };

            this._headerItems.HoldEvents();

            this._headerItems
                .Add(header);

            this._headerItems[header].IsSelected = true;

            this._headerItems.ReleaseEvents();

            return;
        }

        private bool ActionCanAddHeader(object objParam)
        {
            return (true);
        }

        /// <summary>
        /// Copies the selected items into a list first, so removing them does not change the
        /// sequence being walked.
        /// </summary>
        private void ActionRemoveHeader(object objParams)
        {
            var removeItems = this._headerItems
                .GetSelectedItems()
                .ToList();

            this._headerItems.HoldEvents();

            foreach (var item in removeItems)
            {
                this._headerItems.Remove(item);
            }

            this._headerItems.ReleaseEvents();

            return;
        }

        private bool ActionCanRemoveHeader(object objParam)
        {
            return this._headerItems.SelectedCount > 0;
        }

        /// <summary>
        /// Moves the selected headers up inside one held event batch; CanExecute asks the
        /// collection whether the selection can move.
        /// </summary>
        private void ActionMoveHeaderUp(object objParams)
        {
            this._headerItems.HoldEvents();

            this._headerItems.SelectionMoveUp();

            this._headerItems.ReleaseEvents();

            return;
        }

        private bool ActionCanMoveHeaderUp(object objParam)
        {
            return this._headerItems.SelectionCanMoveUp();
        }

        private void ActionMoveHeaderDown(object objParams)
        {
            this._headerItems.HoldEvents();

            this._headerItems.SelectionMoveDown();

            this._headerItems.ReleaseEvents();

            return;
        }

        private bool ActionCanMoveHeaderDown(object objParam)
        {
            return this._headerItems.SelectionCanMoveDown();
        }

private void ActionTestRequest(object objParams)
        {
            this.StartFetchSingleAction();
        }

        /// <summary>
        /// Needs a non-empty URL template and no test fetch in flight.
        /// </summary>
        private bool ActionCanTestRequest(object objParam)
        {
            if (string.IsNullOrEmpty(this._textDocumentURL.Text))
            {
                return false;
            }

            if (this.TaskFetchSingleAction != null)
            {
                return false;
            }

            return true;
        }

private void ActionPreviewRequest(object objParams)
        {
            this.StartFetchPreviewAction();
        }

        /// <summary>
        /// The manual preview is disabled while automatic preview is on, when the fill command
        /// could not run, or while a preview is in flight.
        /// </summary>
        private bool ActionCanPreviewRequest(object objParam)
        {
            if (this._automaticPreview)
            {
                return false;
            }

            if (!this.PANEL_CanExecute(null))
            {
                return false;
            }

            if (this.TaskFetchPreviewAction != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the overlay and the row range only when the parent has a
        /// CellOverlayHighlightEffect; with no such effect nothing is cleared.
        /// </summary>
        private void ActionPreviewClear(object objParams)
        {
            var panel = this.Parent as PanelActivityToolsCellModel;
            var effect = panel?.FillHighlight as CellOverlayHighlightEffect;
            if (effect != null)
            {
                effect.Overlay = null;

                this._topPreviewRow = null;
                this._bottomPreviewRow = null;
                this.RaisePropertyChanged(nameof(this.PreviewRows));

                panel.SubPanelChanged();
            }

            return;
        }

        private bool ActionCanPreviewClear(object objParam)
        {
            return this._topPreviewRow != null
                && this._bottomPreviewRow != null;
        }

        /// <summary>
        /// Clearing both trackers cancels both fetches through the property setters; a late
        /// completion then fails the tracker check and is dropped.
        /// </summary>
        private void ActionCancelRequest(object objParams)
        {
            this.StopFetchSingleAction();
            this.StopFetchPreviewAction();
        }

        private bool ActionCanCancelRequest(object objParam)
        {
            return this.TaskFetchSingleAction != null
                || this.TaskFetchPreviewAction != null;
        }

        /// <summary>
        /// Resets only the row count; the price stays, so FetchBalance drops to zero.
        /// </summary>
        private void ActionCostReset(object objParams)
        {
            this.FetchCountTotal = 0;
        }

        private bool ActionCanCostReset(object objParam)
        {
            return this.FetchCountTotal > 0;
        }

/// <summary>
/// Copies the panel's settings into a fill command and starts it on the document page. Headers keep
/// only valid entries and merge names ignoring case, with the last value winning: "Accept: a" then
/// "accept: b" sends b. ResultMap is keyed by ExternalPath, and ToDictionary throws if two selected
/// mappings share a path.
/// </summary>
protected override void PANEL_ActionExecute(object objParam)
        {
            var page = this.DocumentPage;

            CmdActionCellsFillRemote cmdAction = new CmdActionCellsFillRemote()
            {
                ApplyScope = this._editScopeApply,

                RequestVerb = this._textRequestVerb,
                RequestUrlTemplate = this._textDocumentURL.Text,
                RequestHeaders = this._headerItems
                    .Where(item => item.Model.IsValid())
                    .GroupBy(item => item.Model.HeaderName, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(group => group.Key, group => group.Last().Model.HeaderValue, StringComparer.OrdinalIgnoreCase),
                RequestPayloadTemplate = this._textDocumentBody.Text,

                ExchangeDialect = this._exchangeDialect,

                SkipFilled = this._skipFilled,

                CostPerRow = this._fetchPrice,

                ResultMap = this._columnMapModel.ViewMapSelected
                    .ToDictionary(item => item.Model.ExternalPath, item => item.Model.MapColumn),
            };

            if (page == null)
            {
                return;
            }

            page.StartCommandAction(cmdAction, null);
        }

        /// <summary>
        /// Requires an executable page, a non-empty URL template and valid mappings before asking
        /// the command's own check. ActionCanPreviewRequest and StartFetchPreviewAction reuse this
        /// test.
        /// </summary>
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(this.DocumentPage))
            {
                return false;
            }

            if (string.IsNullOrEmpty(this._textDocumentURL.Text))
            {
                return false;
            }

            if (!this._columnMapModel.ViewMapSelected.HaveValidMappings)
            {
                return false;
            }

            return CmdActionCellsFillRemote.CanExecute(this.DocumentPage.ActionContext, objParam);
        }

        private void _textDocumentURL_TextChanged(object sender, EventArgs e)
        {
        }

        private void _textDocumentBody_TextChanged(object sender, EventArgs e)
        {
        }

private void StopFetchSingleAction()
        {
            this.TaskFetchSingleAction = null;

            return;
        }

        /// <summary>
        /// Cancels any earlier test fetch, clears the previous test output and the discovered
        /// response paths, then fetches for the top row of the current selection. With no data view
        /// it stops after the cancel.
        /// </summary>
        private void StartFetchSingleAction()
        {
            var dataView = this.GridView?.DocumentView?.DataView;

            this.TaskFetchSingleAction = null;

            if (dataView == null)
            {
                return;
            }

            this.TestRequestURL = string.Empty;
            this.TestRequestBody = string.Empty;
            this.TestResponse = string.Empty;
            this.TestResponseBody = string.Empty;

            this.ColumnMapModel.ViewMapSource.Clear();

            int activeRow = this.GridView.Selection.Bounds.TopRow;

            var actionFetchSingle = new FetchSingleActionAction()
            {
                RequestVerb = this._textRequestVerb,
                RequestUrlTemplate = this._textDocumentURL.Text,
            };

            // A later valid header overwrites an earlier one of the same name in any case,
            // matching the GroupBy and Last merge used for the command and the preview.
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in this._headerItems)
            {
                if (item.Model.IsValid())
                {
                    headers[item.Model.HeaderName] = item.Model.HeaderValue;
                }
            }

            actionFetchSingle.RequestHeaders = headers;

            actionFetchSingle.RequestPayloadTemplate = this._textDocumentBody.Text;

            actionFetchSingle.ExchangeDialect = this._exchangeDialect;

            // The values of that row are handed to the action as QueryValues.
            actionFetchSingle.QueryValues = this.GridView
                ?.DocumentView?.DataView.GetRowData(activeRow);

            this.TaskFetchSingleAction = this.DocumentPage?.AnalysisManager.StartAction(
                actionFetchSingle,
                this.AsyncFetchSingleActionComplete);

            this.FetchMessage = "Fetching test record...";

            return;
        }

        /// <summary>
        /// Queues the handler on the application dispatcher with BeginInvoke, because the handler
        /// updates bound properties and requeries commands.
        /// </summary>
        private void AsyncFetchSingleActionComplete(IAnalysisTracker<FetchSingleActionResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<IAnalysisTracker<FetchSingleActionResult>>(this.SyncFetchSingleActionComplete), tracker);
        }

        /// <summary>
        /// Drops the result when this tracker is no longer current, for instance after a cancel or
        /// a newer test. Otherwise it shows the request and response, loads any response paths into
        /// the column map source and counts one fetched row.
        /// </summary>
        private void SyncFetchSingleActionComplete(IAnalysisTracker<FetchSingleActionResult> tracker)
        {
            if (this._taskFetchSingleAction != tracker)
            {
                return;
            }

            // Clearing goes through the setter, which calls Cancel on this tracker and raises
            // FetchRunning.
            this.TaskFetchSingleAction = null;

            try
            {
                FetchSingleActionResult result;
                var valueCount = 0;

                // Reading Result is the first step inside the try, so if it throws the test fields
                // stay empty as cleared at start and only the error message is shown.
                result = tracker.Result;

                this.TestRequestURL = result.RequestUrl;
                this.TestRequestBody = result.RequestPayload;

                this.TestResponse = result.ResponseCode == null
                    ? string.Empty
                    : result.ResponseCode.ToString();
                this.TestResponseBody = result.ResponsePayload;

                if (result.ResponsePaths != null)
                {
                    this.ColumnMapModel.ViewMapSource.Load(result.ResponsePaths
                        .Select(item => new ExternalItem(item)));

                    // Only a response that yielded paths adds to the cost count.
                    valueCount = 1;
                }

                this.FetchMessage = "Fetched test record.";
                this.FetchCountTotal = this.FetchCountTotal + valueCount;
            }
            catch (Exception)
            {
                this.FetchMessage = "Fetch error.";

                /* Discard result, we don't know why it failed. */
            }

            // Makes WPF query CanExecute again, since the tracker change affects the test, preview
            // and cancel commands.
            CommandManager.InvalidateRequerySuggested();
            this.AppEnvironment.StartMemoryCleanup();

            return;
        }

        private void StopFetchPreviewAction()
        {
            this.TaskFetchPreviewAction = null;

            return;
        }

        /// <summary>
        /// Cancels any preview in flight and starts a new one only when the fill command could run
        /// and the parent has an overlay effect to show it. The preview uses the visible rows and
        /// only the columns BuildUsedColumnIDList returns.
        /// </summary>
        private void StartFetchPreviewAction()
        {
            var dataView = this.GridView?.DocumentView?.DataView;

            this.TaskFetchPreviewAction = null;

            if (dataView == null)
            {
                return;
            }

            if (!this.PANEL_CanExecute(null))
            {
                return;
            }

            var panel = this.Parent as PanelActivityToolsCellModel;
            var effect = panel?.FillHighlight as CellOverlayHighlightEffect;
            if (effect != null)
            {
                // A missing visible-row bound falls back to row 0.
                int topRow = this.GridView.TopVisibleRow ?? 0;
                int bottomRow = this.GridView.BottomVisibleRow ?? 0;

                var actionFetch = new FetchPreviewActionAction()
                {
                    RequestVerb = this._textRequestVerb,
                    RequestUrlTemplate = this._textDocumentURL.Text,

                    RequestHeaders = this._headerItems
                        .Where(item => item.Model.IsValid())
                        .GroupBy(item => item.Model.HeaderName, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(group => group.Key, group => group.Last().Model.HeaderValue, StringComparer.OrdinalIgnoreCase),
                    RequestPayloadTemplate = this._textDocumentBody.Text,

                    ExchangeDialect = this._exchangeDialect,

                    SkipFilled = this._skipFilled,

                    TopRow = topRow,
                    PreviewCells = ObjectFactory.MakeFocusedCellBlock(dataView, topRow, bottomRow, this.BuildUsedColumnIDList()),

                    ResultMap = this._columnMapModel.ViewMapSelected
                        .ToDictionary(item => item.Model.ExternalPath, item => item.Model.MapColumn),
                };

                this.TaskFetchPreviewAction = this.DocumentPage?.AnalysisManager.StartAction(
                    actionFetch,
                    this.AsyncFetchPreviewActionComplete);

                this.FetchMessage = "Fetching preview...";
            }

            return;
        }

        private void AsyncFetchPreviewActionComplete(IAnalysisTracker<FetchPreviewActionResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<IAnalysisTracker<FetchPreviewActionResult>>(this.SyncFetchPreviewActionComplete), tracker);
        }

        /// <summary>
        /// Ignores stale trackers. Otherwise it puts the preview cells on the overlay, records the
        /// row range and counts one fetched row per preview row. For example, TopRow 10 with 25
        /// rows records rows 10 to 34 and adds 25. On error the range is cleared, and PreviewRows
        /// is raised in both cases.
        /// </summary>
        private void SyncFetchPreviewActionComplete(IAnalysisTracker<FetchPreviewActionResult> tracker)
        {
            if (this._taskFetchPreviewAction != tracker)
            {
                return;
            }

            this.TaskFetchPreviewAction = null;

            try
            {
                FetchPreviewActionResult result;
                var panel = this.Parent as PanelActivityToolsCellModel;
                var effect = panel?.FillHighlight as CellOverlayHighlightEffect;
                var valueCount = 0;

                result = tracker.Result;

                if (effect != null)
                {
                    effect.Overlay = result.PreviewCells;

                    this._topPreviewRow = result.TopRow;
                    this._bottomPreviewRow = result.TopRow + result.PreviewCells.Rows.Count - 1;
                    panel.SubPanelChanged();

                    valueCount = result.PreviewCells.Rows.Count;
                }

                this.FetchMessage = "Fetched preview.";
                this.FetchCountTotal = this.FetchCountTotal + valueCount;
            }
            catch (Exception)
            {
                this.FetchMessage = "Fetch error.";

                this._topPreviewRow = null;
                this._bottomPreviewRow = null;

                /* Discard result, we don't know why it failed. */
            }

            this.RaisePropertyChanged(nameof(this.PreviewRows));

            CommandManager.InvalidateRequerySuggested();
            this.AppEnvironment.StartMemoryCleanup();

            return;
        }

        /// <summary>
        /// Collects the IDs of columns the preview needs: those GenerateSourceMap resolves from the
        /// URL and body templates, plus each mapped target column. The set stores a column read by
        /// a template and written by a mapping only once.
        /// </summary>
        private HashSet<uint> BuildUsedColumnIDList()
        {
            HashSet<uint> result = new HashSet<uint>();

            var dataView = this.GridView?.DocumentView?.DataView;
            if (dataView != null)
            {
                var sourceColumnMap = ObjectFactory.GenerateSourceMap(
                    dataView.Columns, this._textDocumentURL.Text, this._textDocumentBody.Text);

                result.UnionWith(sourceColumnMap
                    .Where(kvp => kvp.Value != null)
                    .Select(kvp => kvp.Value.ID));
            }

            result.UnionWith(this._columnMapModel.ViewMapSelected
                .Where(item =>
                {
                    return item?.Model?.MapColumn != null;
                })
                .Select(item => item.Model.MapColumn.ID));

            return result;
        }

        /// <summary>
        /// Used as the change callback of the SetAndNotifyChanging setters; it ignores its
        /// arguments and only raises the flag, leaving the timing to PeriodCallback.
        /// </summary>
        private void ValueChanged_Refresh(string propertyName, object oldValue)
        {
            this._previewRefreshNeeded = true;

            return;
        }

        /// <summary>
        /// Creates an overlay effect on the current data view, which may be null, of the type the
        /// preview code looks for on the parent's FillHighlight.
        /// </summary>
        public override ICellPresentEffect CreatePreviewEffect()
        {
            return new CellOverlayHighlightEffect(this.GridView?.DocumentView?.DataView);
        }

        /// <summary>
        /// Copies the show and highlight flags onto the effect; returns false for any effect that
        /// is not a CellOverlayHighlightEffect.
        /// </summary>
        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            var effect = cellPresentEffect as CellOverlayHighlightEffect;
            if (effect != null)
            {
                effect.ShowChanges = this._showChanges;
                effect.HighlightChanges = this._highlightChanges;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Delays previews until changes settle. A new top visible row, a new column map change
        /// count or a flagged setting sets _lastDataChange to now. Once more than 500 ms have
        /// passed, no fetch is running, automatic preview is on and show or highlight is enabled, a
        /// preview starts. Changes at 0 and 300 ms fetch at the first tick after 800 ms. Always
        /// returns true.
        /// </summary>
        public override bool PeriodCallback()
        {
            if (this.GridView?.DocumentView?.DataView != null)
            {
                var activeRow = this.GridView.TopVisibleRow;
                int? activeColumnVersion = this._columnMapModel.ViewMapSelected.ChangeCount;

                if (activeRow != this._lastRefreshTopRow
                    || activeColumnVersion != this._lastRefreshColumnVersion
                    || this._previewRefreshNeeded)
                {
                    this._lastDataChange = DateTime.Now;
                    this._previewRefreshNeeded = false;
                }

                // Stored on every tick, so only a difference from the previous tick counts as a
                // change.
                this._lastRefreshTopRow = activeRow;
                this._lastRefreshColumnVersion = activeColumnVersion;

                if (!this.FetchRunning
                    && this._lastDataChange != null)
                {
                    if ((DateTime.Now - this._lastDataChange) > TimeSpan.FromMilliseconds(500))
                    {
                        if (this._automaticPreview)
                        {
                            if (this._showChanges || this._highlightChanges)
                            {
                                // Cleared before starting, so the same change does not start a
                                // second preview on the next tick.
                                this._lastDataChange = null;
                                this.StartFetchPreviewAction();
                            }
                        }
                    }
                }
            }

            return true;
        }

/// <summary>
/// Holds column view updates while a background update is active and releases them when it ends.
/// </summary>
public override void OnBackgroundUpdate(bool active)
        {
            if (active)
            {
                this._sourceColumnView
                    .UpdatesHold();
            }
            else
            {
                this._sourceColumnView
                    .UpdatesRelease();
            }

            return;
        }

        public override void SaveSettings()
        {
            this.SettingsSave();
            this.ExchangeSave();

            return;
        }

        /// <summary>
        /// Reads each setting with a fallback for when none is stored, using the same keys
        /// SettingsSave writes. Fields are set directly, so no change notification or refresh flag
        /// fires.
        /// </summary>
        private void SettingsLoad()
        {
            this._textRequestVerb = this.ViewSettings.GetValue("Verb", "GET");
            this._textDocumentURL.Text = this.ViewSettings.GetValue("URL", string.Empty);
            this._textDocumentBody.Text = this.ViewSettings.GetValue("Body", string.Empty);

            this._exchangeDialect = this.ViewSettings.GetValue("Dialect", Dialect.None);
            this._editScopeApply = this.ViewSettings.GetValue("EditScope", EditScope.Sheet);

            this._skipFilled = this.ViewSettings.GetValue("SkipFilled", false);
            this._showChanges = this.ViewSettings.GetValue("ShowChanges", true);
            this._highlightChanges = this.ViewSettings.GetValue("HighlightChanges", true);
            this._automaticPreview = this.ViewSettings.GetValue("AutomaticPreview", false);

            this._fetchPrice = this.ViewSettings.GetValue("FetchPrice", 0.0015m);

            return;
        }

        /// <summary>
        /// Writes the current settings under the keys SettingsLoad reads, including the URL and
        /// body template text.
        /// </summary>
        private void SettingsSave()
        {
            this.ViewSettings["Verb"] = this._textRequestVerb;
            this.ViewSettings["URL"] = this._textDocumentURL.Text;
            this.ViewSettings["Body"] = this._textDocumentBody.Text;

            this.ViewSettings["Dialect"] = this._exchangeDialect;
            this.ViewSettings["EditScope"] = this._editScopeApply;

            this.ViewSettings["SkipFilled"] = this._skipFilled;
            this.ViewSettings["ShowChanges"] = this._showChanges;
            this.ViewSettings["HighlightChanges"] = this._highlightChanges;
            this.ViewSettings["AutomaticPreview"] = this._automaticPreview;

            this.ViewSettings["FetchPrice"] = this._fetchPrice;

            return;
        }

        private void ExchangeLoad()
        {
            var exchangeDataSet = this.DocumentPage?.ViewCurrent?.PanelExchange;

            return;
        }

        private void ExchangeSave()
        {
            var exchangeDataSet = this.DocumentPage?.ViewCurrent?.PanelExchange;

            return;
        }
    }
}
