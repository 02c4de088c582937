/*
 * Fills a target column by looking up each row's source-column value in a two-column key/fill
 * table that the user builds in this panel. The table can be filled by editing a copy, pasting
 * from the clipboard or importing a CSV. Each route writes into _fillTable, then runs
 * CleanUpTable, then tells the grid that rows were added. CreateProcessor turns the table into a
 * dictionary, which is used both for the live preview (through the Processor property) and for the
 * command started on execute. Options persist through ViewSettings, and the two column choices
 * persist through the page's exchange bag.
 */
using DataEdit.Engine.Document;
using DataApp.Shared.Engine.ExchangeEdit.Extensions;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Macro;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools.Model;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.EntityRelationship.Implimentation;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.Areas.Confirmation;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools
{
    public class SubCellTools_FillLookupModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Grid model that displays _viewDocument, the sorted view over the lookup table.
        /// </summary>
        private readonly FillLookupGridModel _viewGridModel = new FillLookupGridModel();
        /// <summary>
        /// Columns of the edited document's data view, fed into _sourceColumnView so that the
        /// source and target pickers and FromID resolve against them.
        /// </summary>
        private readonly IColumnCollection _sourceColumns;
        private readonly ColumnItemCollection _sourceColumnView;
        /// <summary>
        /// Lookup table owned by this panel: column 0 holds the key and column 1 the fill value; it
        /// is disposed in DisposeObject.
        /// </summary>
        private Table _fillTable;
        private View _viewDocument;
        private ColumnItem _columnSource;
        private LookupMissing _missingAction;
        /// <summary>
        /// Fill text used for unmatched keys whenever the missing action is not Leave.
        /// </summary>
        private string _missingDefault = "#MISSING#";
        private ColumnItem _columnTarget;
        private EditScope _editScopeApply;
        private bool _showChanges = true;
        private bool _highlightChanges = true;

        /// <summary>
        /// Processor currently driving the preview; assign it only through Processor so each
        /// instance is finalised before the next one is initialised.
        /// </summary>
        private IFillProcessor _fillProcessor;

        private RelayCommand _cmdListEdit;
        private RelayCommand _cmdListPaste;
        private RelayCommand _cmdListImport;

        /// <summary>
        /// Order matters here: SettingsLoad fills the fields first, and ExchangeLoad runs only
        /// after _sourceColumnView has its source columns, because FromID resolves the stored IDs
        /// against them.
        /// </summary>
        public SubCellTools_FillLookupModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            /* Done in separate function */
            SettingsLoad();

            /* Setup Document */
            _fillTable = CreateTable();
            // CleanUpTable sorts this view, not the table itself.
            _viewDocument = _fillTable.CreateSimpleView();
            _viewGridModel.DataSource = _viewDocument;

            /* Setup Columns */
            _sourceColumns = GridView?.DocumentView?.DataView.Columns;
            _sourceColumnView = new ColumnItemCollection(true);
            _sourceColumnView.SourceColumns = _sourceColumns;

            /* Exchange Settings */
            ExchangeLoad();

            /* Apply scope default - block if selection otherwise all */
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;

            EnvironmentHelper.InDesignMode();
        }

        /// <summary>
        /// Processor is cleared first so the active processor's Finalise runs against the document
        /// view while it is still reachable, and the view is disposed before the table it reads.
        /// </summary>
        protected override void DisposeObject()
        {
            /* Stop any captured update */
            Processor = null;

            /* Command | Refresh */
            _sourceColumnView.SourceColumns = null;

            /* Command | Result */
            _viewGridModel.DataSource = null;
            if (_viewDocument != null)
            {
                _viewDocument.Dispose();
                _viewDocument = null;
            }

            /* Command Change Reference */
            if (_fillTable != null)
            {
                _fillTable.Dispose();
                _fillTable = null;
            }

            /* Parent */
            base.DisposeObject();
        }

        public override string Title => "Fill Lookup";

        public FillLookupGridModel GridViewLookup => _viewGridModel;

        public ColumnItemCollection ColumnsView => _sourceColumnView;

        public ColumnItem ColumnSource
        {
            get => _columnSource;
            // Each setter passes NotifyParent so that an actual change makes the parent cell-tools
            // panel refresh.
            set => SetAndNotifyChanging(ref _columnSource, value, nameof(ColumnSource), NotifyParent);
        }

        public LookupMissing MissingAction
        {
            get => _missingAction;
            set
            {
                // EnableMissingDefault is raised only when the value really changed, which
                // SetAndNotifyChanging reports by returning true.
                if (SetAndNotifyChanging(ref _missingAction, value, nameof(MissingAction), NotifyParent))
                    RaisePropertyChanged(nameof(EnableMissingDefault));
            }
        }

        public string MissingDefault
        {
            get => _missingDefault;
            set => SetAndNotifyChanging(ref _missingDefault, value, nameof(MissingDefault), NotifyParent);
        }

        /// <summary>
        /// Only the Default action enables the default text box, yet CreateProcessor applies
        /// _missingDefault for every action except Leave.
        /// </summary>
        public bool EnableMissingDefault => _missingAction == LookupMissing.Default;

        public ColumnItem ColumnTarget
        {
            get => _columnTarget;
            set => SetAndNotifyChanging(ref _columnTarget, value, nameof(ColumnTarget), NotifyParent);
        }

        public EditScope ApplyScope
        {
            get => _editScopeApply;
            set => SetAndNotifyChanging(ref _editScopeApply, value, nameof(ApplyScope), NotifyParent);
        }

        public bool ShowChanges
        {
            get => _showChanges;
            set => SetAndNotifyChanging(ref _showChanges, value, nameof(ShowChanges), NotifyParent);
        }

        public bool HighlightChanges
        {
            get => _highlightChanges;
            set => SetAndNotifyChanging(ref _highlightChanges, value, nameof(HighlightChanges), NotifyParent);
        }

        private IFillProcessor Processor
        {
            get => _fillProcessor;
            set
            {
                // When the value changes, the old processor is finalised on the document's data
                // view, and a non-null new one is initialised over the inclusive row range of the
                // apply scope.
                if (!Equals(_fillProcessor, value))
                {
                    /* Save Current */
                    View dataCell = GridView?.DocumentView?.DataView;

                    /* Changing Processor */
                    if (_fillProcessor != null)
                    { _fillProcessor.Finalise(dataCell); }

                    /* Save new */
                    _fillProcessor = value;

                    /* Activate solo */
                    if (_fillProcessor != null)
                    {
                        /* Setup Fill Rows */
                        int rowBeg, rowEnd;
                        // Document scope covers every row: with 50 rows the range is 0 to 49.
                        if (_editScopeApply == EditScope.Document)
                        {
                            rowBeg = 0;
                            rowEnd = dataCell.Rows.Count - 1;
                        }
                        else
                        {
                            // Selection scope uses the selection's top and bottom rows as given by
                            // its bounds.
                            rowBeg = GridView.Selection.Bounds.TopRow;
                            rowEnd = GridView.Selection.Bounds.BottomRow;
                        }

                        /* Activation */
                        _fillProcessor.Initialise(dataCell, rowBeg, rowEnd);
                    }
                }
            }
        }

        /* Lookup Preparation Commands */
        public ICommand CommandListEdit => _cmdListEdit ?? (_cmdListEdit = new RelayCommand(ActionListEdit, CanListEdit));

        public ICommand CommandListPaste => _cmdListPaste ?? (_cmdListPaste = new RelayCommand(ActionListPaste, CanListPaste));

        public ICommand CommandListImport => _cmdListImport ?? (_cmdListImport = new RelayCommand(ActionListImport, CanListImport));

        /// <summary>
        /// The editor works on a clone, so _fillTable changes only if the editor calls _SaveTable;
        /// the clone is disposed once ShowViewInline returns.
        /// </summary>
        private void ActionListEdit(object objParam)
        {
            using (Table fillTableClone = _fillTable.Clone())
            {
                TableEditorParams importParameters = new TableEditorParams
                {
                    TableName = "Fill Lookup Data",
                    DataSource = fillTableClone,
                    Configuration = new ConfigurationCSV(),
                    SaveFunction = _SaveTable
                };

                ViewManager.ShowViewInline<WindowTableEditorModel>(DocumentContainer as BaseViewModel, re => { re.Parameters = importParameters; });
            }
        }

        /// <summary>
        /// Save callback for the table editor: it replaces the lookup data with the edited table,
        /// cleans and sorts it, refreshes the grid and accepts the save.
        /// </summary>
        private bool _SaveTable(IReportSource tableSource)
        {
            /* Copy Table data */
            _fillTable.CopyDataFrom(tableSource);

            /* Clean before notifications */
            CleanUpTable();

            /* Notify the data change */
            _viewGridModel.NotifyAddedRows();
            _viewGridModel.AutoSizeColumns(true);

            return true;
        }

        private bool CanListEdit(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return false;

            return true;
        }

        private void ActionListPaste(object objParam)
        {
            // Exchange configuration comes from the default clipboard data profile merged with the
            // application settings, and the CSV options come from the user settings.
            IConfiguration config = DataProfileHelper.FindClipboardDefault(ApplicationInstance.Current.Services.Locate<IDataEditResourceService>().DataProfiles).ToConfiguration(true).ApplySettings(AppFacilities.AppSettings, false);
            ExchangeOptionsCSV configCSV = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings);

            try
            {
                // The clipboard is parsed before the table is cleared, so a parse failure jumps to
                // the catch and leaves the existing lookup rows untouched.
                Table clipTableData = DataDocument.FromClipboard(configCSV, config).DocumentTable;

                // The clipboard rows replace the list: they go in at the start of the now-empty table.
                _fillTable.Rows.Clear();
                _fillTable.RowsInsert(0, clipTableData);

                /* Clean before notifications */
                CleanUpTable();

                /* Notify the data change */
                _viewGridModel.NotifyAddedRows();
                _viewGridModel.AutoSizeColumns(true);
            }
            catch (Exception eProcessing)
            {
                // The failure is logged and also sent through the mediator as an error message for
                // the user.
                MsgShowMessage msgMessage = new MsgShowMessage { IconType = MessageIconType.Error, Name = "Create Error", Message = $"The following error occurred updating the lookup table: '{eProcessing.Message}'." };
                AppLog.Output.WriteError("Updating Lookup table Error", eProcessing);
                ApplicationInstance.Current.Mediator.SendOne(this, msgMessage);
            }
        }

        /// <summary>
        /// Paste is offered only when the page allows actions and the clipboard holds data.
        /// </summary>
        private bool CanListPaste(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return false;

            /* Only allow on clipboard data */
            return ClipboardManager.HaveClipboardData();
        }

        private void ActionListImport(object objParam)
        {
            // The import targets the two lookup columns; with no ImportSource set, the import view
            // is left to obtain one.
            ImportCSVParams importParameters = new ImportCSVParams
            {
                TargetColumns = _fillTable.Columns,
                Configuration = new ConfigurationCSV(),
                ImportSource = null
            };

            // A null dialog result counts as cancelled, just like false.
            if (ViewManager.ShowViewInline<WindowImportCSVModel>(DocumentContainer as BaseViewModel, re => { re.Parameters = importParameters; }) ?? false)
            {
                int?[] mapLookupToSource = importParameters.MakeDestToSourceMappings();
                // The mapping must have exactly one entry per lookup column; any other length ends
                // the import with the table unchanged.
                if (mapLookupToSource.Length != 2)
                    return;

                using (ISource importSource = importParameters.CreateAdaptor().CreateSource())
                {
                    importSource.OpenSchema();
                    // The predicate keeps a row only if at least one mapped cell is non-empty, so
                    // blank lines are skipped.
                    IEnumerable<string[]> dataRows = importSource.ReadMappedRows(mapLookupToSource, row => row.Any(cell => !string.IsNullOrEmpty(cell)));

                    foreach (string[] dataRow in dataRows)
                    {
                        // Unlike paste, import appends to the existing rows, placing mapped cell 0
                        // in the key column and cell 1 in the fill column.
                        Row rowLookup = _fillTable.CreateRow();
                        rowLookup[0] = dataRow[0];
                        rowLookup[1] = dataRow[1];
                        _fillTable.Rows.Add(rowLookup);
                    }

                    /* Clean before notifications */
                    CleanUpTable();

                    /* Notify the data change */
                    _viewGridModel.NotifyAddedRows();
                    _viewGridModel.AutoSizeColumns(true);
                }
            }
        }

        private bool CanListImport(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return false;

            return true;
        }

        /// <summary>
        /// Builds a fill command with a freshly built processor over the chosen scope and target
        /// column, then starts it on the page; nothing happens without a target column.
        /// </summary>
        protected override void PANEL_ActionExecute(object objParam)
        {
            /* Create command */
            if (_columnTarget == null) return;
            IPageData dataDocument = DocumentPage;
            CmdActionCellsFillProcess cmdAction = new CmdActionCellsFillProcess
            {
                ApplyScope = _editScopeApply,
                FillColumn = _columnTarget.Column,
                Processor = CreateProcessor()
            };

            /* Start Command as Async */
            dataDocument?.StartCommandAction(cmdAction, null);
        }

        /// <summary>
        /// Execution requires an actionable page, both source and target columns, a non-empty
        /// selection when the scope is Selection, and at least one lookup row; the command's own
        /// check decides last.
        /// </summary>
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;

            if (_columnSource?.Column == null) return false;

            if (_columnTarget?.Column == null) return false;

            if ((_editScopeApply == EditScope.Selection) && GridView.Selection.IsEmpty()) return false;

            if (_fillTable.Rows.Count < 1) return false;

            return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
        }

        public override ICellPresentEffect CreatePreviewEffect() => new FillHighlightEffect(GridView?.DocumentView?.DataView);

        /// <summary>
        /// Assigning Processor here finalises the previous preview processor and initialises the
        /// new one, so the effect always shares the instance the panel tracks.
        /// </summary>
        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            if (cellPresentEffect is FillHighlightEffect effect)
            {
                /* Establish the Calculator Properties */
                Processor = CreateProcessor();
                effect.FillColumn = _columnTarget?.Column;
                effect.Processor = Processor;

                // Null means the whole document; otherwise the effect gets its own CellSelection
                // built from the current grid selection.
                effect.Selection = (_editScopeApply == EditScope.Document) ? null : new CellSelection(GridView.Selection);
                effect.ShowChanges = _showChanges;
                effect.HighlightChanges = _highlightChanges;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// While a background update is active, changes to the column list are held and then
        /// released once it ends.
        /// </summary>
        public override void OnBackgroundUpdate(bool active)
        {
            if (active)
                _sourceColumnView.UpdatesHold();
            else
                _sourceColumnView.UpdatesRelease();
        }

        public override void SaveSettings()
        {
            /* Internal Settings */
            SettingsSave();

            /* Organisation related */
            ExchangeSave();
        }

        /// <summary>
        /// Both arguments are ignored; any tracked property change simply asks the parent panel to
        /// re-evaluate.
        /// </summary>
        private void NotifyParent(string propertyName, object oldValue)
        {
            /* Propagate change */
            (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
        }

        /******************************
         * Creation Functions
         ******************************/
        private Table CreateTable()
        {
            Table fillTable = new Table();

            /* Additional begin/end object set */
            fillTable.Columns.BeginEdit();
            // Column order fixes the layout that CreateProcessor and import rely on: index 0 is
            // the key and index 1 is the fill value.
            fillTable.Columns.Add("Key Value", TextType.Text);
            fillTable.Columns.Add("Fill Value", TextType.Text);
            fillTable.Columns.EndEdit();

            return fillTable;
        }

        private void CleanUpTable()
        {
            /* Remove duplicate rows */
            _fillTable.RemoveDuplicateRows(false, false);

            /* Sort the target table */
            _viewDocument.Rows.Sort = null;
            // Sort is reset and rebuilt with the fill value as the primary key and the key as the
            // secondary: rows ("b","X"), ("a","Y"), ("c","X") display as ("b","X"), ("c","X"),
            // ("a","Y").
            _viewDocument.Rows.Sort += _fillTable.Columns[1];
            _viewDocument.Rows.Sort += _fillTable.Columns[0];
            _viewDocument.Rows.ApplySort(true);
        }

        /// <summary>
        /// Returns null when no source column is chosen, so the preview then has no processor.
        /// </summary>
        private IFillProcessor CreateProcessor()
        {
            /* Make sure we have the target column */
            if (_columnSource?.Column == null) return null;

            /* Make lookup table */
            Dictionary<string, string> lookup = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            // Leave passes a null default; any other action passes the configured text.
            string lookDefault = (_missingAction == LookupMissing.Leave) ? null : _missingDefault;
            // Rows are read in table order, so a later duplicate key overwrites an earlier one:
            // rows ("Abc","1") and ("ABC","2") leave "2". Rows with an empty or null key are
            // skipped.
            foreach (Row row in _fillTable.Rows) { string rowKey = row[0]; if (!string.IsNullOrEmpty(rowKey)) lookup[rowKey] = row[1]; }

            /* Construct the fill processor */
            return new FillProcessor_Lookup(_columnSource.Column.ID, lookup, lookDefault);
        }

        /******************************
         * Settings Interface
         ******************************/
        private void SettingsLoad()
        {
            /* Internal Settings */
            _missingAction = ViewSettings.GetValue(nameof(MissingAction), LookupMissing.Leave);
            // Defaults are Leave, "#MISSING#", Document, and true for both change options. The
            // scope is stored under "EditScope", not under the property name ApplyScope.
            _missingDefault = ViewSettings.GetValue(nameof(MissingDefault), "#MISSING#");
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _showChanges = ViewSettings.GetValue(nameof(ShowChanges), true);
            _highlightChanges = ViewSettings.GetValue(nameof(HighlightChanges), true);
        }

        private void SettingsSave()
        {
            /* Internal Settings */
            ViewSettings[nameof(MissingAction)] = _missingAction;
            ViewSettings[nameof(MissingDefault)] = _missingDefault;
            ViewSettings["EditScope"] = _editScopeApply;
            ViewSettings[nameof(ShowChanges)] = _showChanges;
            ViewSettings[nameof(HighlightChanges)] = _highlightChanges;
        }

        private void ExchangeLoad()
        {
            /* Exchange Settings */
            NameValueBagObject exchangeBag = DocumentPage?.ViewCurrent?.PanelExchange;
            // The setters run here, so NotifyParent fires during construction. A missing COL_ONE
            // value resolves through FromID(null).
            ColumnSource = _sourceColumnView.FromID(exchangeBag?.GetValue<uint?>("COL_ONE"));
            // If the bag holds no COL_TWO, the target defaults to the current view's first
            // selected column.
            ColumnTarget = _sourceColumnView.FromID(exchangeBag?.GetValue("COL_TWO", DocumentPage?.ViewCurrent.FirstSelectedColumnID()));
        }

        private void ExchangeSave()
        {
            /* Exchange Settings */
            NameValueBagObject exchangeBag = DocumentPage?.ViewCurrent?.PanelExchange;
            // Without a page view there is no bag, and the column choices are not stored.
            if (exchangeBag == null)
                return;

            // An unset column stores null, which ExchangeLoad reads back as no selection.
            exchangeBag.SetValue("COL_ONE", _columnSource?.Column.ID);
            exchangeBag.SetValue("COL_TWO", _columnTarget?.Column.ID);
        }
    }
}
