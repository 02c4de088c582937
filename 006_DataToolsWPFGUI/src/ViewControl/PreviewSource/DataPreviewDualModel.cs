/*
 * View model that shows one source in two ways: as a grid through PreviewGridModel and, for text
 * sources, as plain text in an AvalonEdit TextDocument. Assigning Source starts two background
 * actions through Messenger, each limited to 1000 rows or lines. Their completion callbacks are
 * moved onto the application dispatcher, where the result is stored, the tracker property is
 * cleared and the bound properties are raised. New loads start only while no table load is
 * running. A source assigned during a load is therefore picked up when the table load finishes and
 * finds that the loaded source differs from the current one.
 */
using System;
using System.Windows.Input;
using DataApp.Shared.Engine.Exchange.Source.Interface;

using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Actions.Preview;

using DataTools.WPFGUI.ViewControl.PreviewSource.Model;

using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using static WelmeLio.Core.Architecture.Background;

using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.EntityRelationship.Helper;

using ICSharpCode.AvalonEdit.Document;

using WelmeLio.Core.Architecture.Interface;
using WelmeLio.ApplicationCore.WPF.Messages;

namespace DataTools.WPFGUI.ViewControl.PreviewSource
{
    /// <summary>Presents a preview of a source, as a table and as text.</summary>
    public class DataPreviewDualModel : BaseViewModel
    {
        #region Child Objects

        /// <summary>Enum defining the id of a tab</summary>
        private enum PageID
        {
            /// <summary>
            /// By default Table is 0 and Source is 1, which are the values PageIndex converts to
            /// and from.
            /// </summary>
            Table,
            Source
        }
        #endregion

        #region Fields
        /// <summary>
        /// Upper bound, passed as LineCount for the text load and as RowCount for the table load.
        /// </summary>
        private readonly int _previewRowCount = 1000;
        private readonly PreviewGridModel _sourceGridModel = new PreviewGridModel();
        private readonly TextDocument _sourceDocument = new TextDocument();

        private ISourceDescriptor? _sourceDescriptor = null;
        
        private PageID _pageIndex = PageID.Table;
        private FontInfo _gridMainFontInfo = new FontInfo("Calibri");
        private string _statusMessageSource = string.Empty;

        private bool _highlightOpenDocument = false;
        private ITracker? _trackerLoadSourceDocument;
        private ITracker? _trackerLoadSourceTable;
        /// <summary>
        /// The source that the running table load was started for. On completion it is compared
        /// with Source to detect a change made in the meantime.
        /// </summary>
        private ISourceDescriptor? _sourceLoadingTable = null;
        private int? _intLoadDataTime;

        private RelayCommand _relayCmdOpenDocument;

        #endregion
        #region Construct
        /// <summary>Initializes a new instance of the <see cref="DataPreviewDualModel"/> class.</summary>
        public DataPreviewDualModel()
        {
        }
        #endregion
        #region Children method
        protected override void DisposeObject()
        {
            // Setting null only stores it: no load starts, and the grid and the document are not
            // cleared.
            this.Source = null;
            base.DisposeObject();
        }
        #endregion

        #region Properties
        public int PageIndex
        {
            // Example: setting PageIndex to 1 selects PageID.Source, and reading it back returns
            // the enum's integer value.
            get => (int)_pageIndex;
            set => PageName = (PageID)value;
        }

        private PageID PageName
        {
            get => _pageIndex;
            set => this.SetAndNotify(ref _pageIndex, value, nameof(PageName));
        }

        public ISourceDescriptor? Source
        {
            get => _sourceDescriptor;
            set
            {
                // Reassigning an equal descriptor does nothing, so there is no reload. A non-null
                // new value starts both loads, but each is skipped while a table load is running.
                // For example, picking B while A is still loading only stores B, and A's
                // completion then loads B.
                if (!object.Equals(_sourceDescriptor, value))
                {
                    _sourceDescriptor = value;

                    if (_sourceDescriptor != null)
                    {
                        StartLoadSourceDocument();
                        StartLoadSourceTable();
                    }
                }
            }
        }

        public PreviewGridModel SourceGridModel
        {
            get => _sourceGridModel;
        }
        public TextDocument SourceDocument
        {
            get => _sourceDocument;
        }
        
        public WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellSelection CellCurrent
        {
            get => _cellLocation;
            set => this.SetAndNotify(ref _cellLocation, value, nameof(CellCurrent));
        }
        private WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellSelection _cellLocation = new WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellSelection();

        /// <summary>Gets the font manager for changing the font of the grid.</summary>
        public FontInfo GridFontInfo
        {
            get => _gridMainFontInfo;
            set => this.SetAndNotify(ref _gridMainFontInfo, value, nameof(GridFontInfo));
        }

        /// <summary>Gets the tracker of the background task currently running.</summary>
        public ITracker TaskBackground
        {
            // Prefers the document tracker, so it reports the text load while that runs and the
            // table load once the text tracker has been cleared.
            get => _trackerLoadSourceDocument ?? _trackerLoadSourceTable;
        }
        public ITracker TaskLoadSourceDocument
        {
            get => _trackerLoadSourceDocument;
            set
            {
                // Dependent properties are raised only when the tracker actually changed.
                // TaskLoadSourceTable follows the same pattern.
                if (this.SetAndNotify(ref _trackerLoadSourceDocument, value, nameof(TaskLoadSourceDocument)))
                {
                    this.RaisePropertyChanged(nameof(IsLoadingData));
                    this.RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }
        public ITracker TaskLoadSourceTable
        {
            get => _trackerLoadSourceTable;
            set
            {
                if (this.SetAndNotify(ref _trackerLoadSourceTable, value, nameof(TaskLoadSourceTable)))
                {
                    this.RaisePropertyChanged(nameof(IsLoadingData));
                    this.RaisePropertyChanged(nameof(TaskBackground));
                }
            }
        }
        public InvertableBool IsLoadingData
        {
            // Only the table tracker counts here, so a running document load does not block new
            // loads. A null tracker means idle.
            get => TaskLoadSourceTable != null ? !TaskLoadSourceTable.IsCompleted() : false;
        }

        public InvertableBool HaveStatusMessageSource
        {
            get => !string.IsNullOrEmpty(_statusMessageSource);
        }
        public string StatusMessageSource
        {
            get => _statusMessageSource;
            set
            {
                // Null is stored as empty, so HaveStatusMessageSource stays false for it.
                value = value ?? string.Empty;
                if (this.SetAndNotify(ref _statusMessageSource, value, nameof(StatusMessageSource)))
                {
                    this.RaisePropertyChanged(nameof(HaveStatusMessageSource));
                }
            }
        }

        public bool HighlightOpenDocument
        {
            get => _highlightOpenDocument;
            set => this.SetAndNotify(ref _highlightOpenDocument, value, nameof(HighlightOpenDocument));
        }

        public StageTable SourceTable
        {
            get => _sourceGridModel.DataSource;
        }

        public int? ColumnCount
        {
            // Null while no table is loaded, unlike the grid model's own counts, which report 0.
            get => _sourceGridModel.DataSource?.Columns.Count;
        }
        public int? RowCount
        {
            get => _sourceGridModel.DataSource?.Rows.Count;
        }

        #endregion

        #region Commands
        public RelayCommand CommandOpenDocument
        {
            // Created once, on first access. The same predicate gates execution, and the
            // CommandManager.InvalidateRequerySuggested call after a table load makes WPF query it
            // again.
            get => _relayCmdOpenDocument ?? (_relayCmdOpenDocument = new RelayCommand(ActionOpenDocument, ActionCanOpenDocument));
        }

        private void ActionOpenDocument(object objParams)
        {
            string location = _sourceDescriptor?.FullLocation;
            if (!string.IsNullOrEmpty(location))
            {
                // Sends a message, bubbled up from this model, asking for the source's location to
                // be opened with the product identified as DATA-EDIT. Nothing happens when the
                // location is null or empty.
                var message = new MsgOpenWithProduct("DATA-EDIT", location);
                ModelHelper.SendMessageBubbleOne(this, message, true);
            }
        }
        private bool ActionCanOpenDocument(object objParam)
        {
            return !string.IsNullOrEmpty(_sourceDescriptor?.FullLocation);
        }
        #endregion

        #region Events
        public event EventHandler TableLoading;
        /// <summary>
        /// TableLoading is raised right after a table load has started. TableLoaded is raised on
        /// the dispatcher once the load's result has been applied to the grid.
        /// </summary>
        protected virtual void OnTableLoading()
        {
            TableLoading?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler TableLoaded;
        protected virtual void OnTableLoaded()
        {
            TableLoaded?.Invoke(this, EventArgs.Empty);
        }
        #endregion


        #region Load Document
        private void StartLoadSourceDocument()
        {
            if (!IsLoadingData)
            {
                // Only text descriptors get a text view. Any other kind empties the document, so
                // the previous source's text does not remain.
                if (_sourceDescriptor is ISourceDescriptorText srcText)
                {
                    var param = new LoadSourceTextParams()
                    {
                        Source = srcText,
                        LineCount = _previewRowCount
                    };
                    // The tracker is stored so that TaskBackground reports it, and the completion
                    // handler clears it again.
                    this.TaskLoadSourceDocument = Messenger.Start<LoadSourceTextAction, LoadSourceTextParams, LoadSourceTextResult>(param, AsyncLoadSourceDocumentComplete);
                }
                else
                {
                    _sourceDocument.Text = string.Empty;
                }
            }
        }
        private void CancelLoadSourceDocument()
        {
            this.TaskLoadSourceTable?.Cancel();
        }

        private void AsyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
        {
            var call = new Action<ITracker<LoadSourceTextResult>>(SyncLoadSourceDocumentComplete);
            // BeginInvoke forwards Messenger's callback so that the TextDocument and the bound
            // properties are changed on the UI thread. The call returns without waiting.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(call, tracker);
        }

        private void SyncLoadSourceDocumentComplete(ITracker<LoadSourceTextResult> tracker)
        {
            // Cleared before the result is read, so a failure below cannot leave the load looking
            // active.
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
                    _sourceDocument.Text = string.Empty;
                }
            }
            catch (Exception)
            {
                // Any exception, including one raised while reading tracker.Result, leaves an
                // empty document and sets no status message.
                _sourceDocument.Text = string.Empty;
            }
        }
        #endregion
        #region Load Table
        private void StartLoadSourceTable()
        {
            if (!IsLoadingData)
            {
                if (_sourceDescriptor != null)
                {
                    _sourceLoadingTable = _sourceDescriptor;
                    var param = new LoadBufferTableParams()
                    {
                        Source = _sourceDescriptor,
                        RowCount = _previewRowCount
                    };
                    // The tracker is set before OnTableLoading, so handlers of TableLoading
                    // already see IsLoadingData as true.
                    this.TaskLoadSourceTable = Messenger.Start<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(param, AsyncLoadSourceTableComplete);
                    this.OnTableLoading();
                }
                else
                {
                    this._sourceGridModel.DataSource = null;
                }
            }
        }
        private void CancelLoadSourceTable()
        {
            this.TaskLoadSourceTable?.Cancel();
        }

        private void AsyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
        {
            var call = new Action<ITracker<LoadBufferTableResult>>(SyncLoadSourceTableComplete);
            // Captured here, on the callback's thread, before the rest of the work moves to the
            // dispatcher.
            this._intLoadDataTime = tracker.Duration;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(call, tracker);
        }

        private void SyncLoadSourceTableComplete(ITracker<LoadBufferTableResult> tracker)
        {
            // Clearing the tracker first makes IsLoadingData false. The restart at the end needs
            // this, because both Start methods do nothing while it is true.
            this.TaskLoadSourceTable = null;

            try
            {
                LoadBufferTableResult result = null;
                result = tracker.Result;

                if (result != null)
                {
                    this._sourceGridModel.DataSource = result.Result;
                }
                else
                {
                    this._sourceGridModel.DataSource = null;
                }

                // A successful load, even one with a null result, clears any earlier error text.
                this.StatusMessageSource = string.Empty;
            }
            catch (Exception fex)
            {
                // Setting StatusMessageSource also raises HaveStatusMessageSource, so the error is
                // shown.
                this.StatusMessageSource = "Unable to fetch source:\n" + fex.Message;

                this._sourceGridModel.DataSource = null;
            }

            // Runs in every case, including after a failure.
            this._sourceGridModel.AutoSizeColumns(true);

            // Raised by hand because ColumnCount and RowCount read through the grid model and have
            // no setters.
            this.RaisePropertyChanged(nameof(ColumnCount));
            this.RaisePropertyChanged(nameof(RowCount));

            this.OnTableLoaded();
            // Makes WPF query the CanExecute of CommandOpenDocument again.
            CommandManager.InvalidateRequerySuggested();

            // The source changed while this load was running, so the current source is loaded now.
            if (!object.Equals(_sourceLoadingTable, _sourceDescriptor))
            {
                StartLoadSourceDocument();
                StartLoadSourceTable();
            }
        }
        #endregion
    }
}
