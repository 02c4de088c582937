/*
 * Backs the "Fill Lookup" cell tool panel. It holds a two-column list of key and fill values,
 * which the user can edit, paste or import, and it turns that list into a lookup fill processor.
 * The processor reads each cell of a source column and supplies a value for a target column. For
 * preview, UpdatePreviewEffect builds a new processor on every call, and the Processor setter
 * finalises the old processor and initialises the new one over the rows in scope. Execution builds
 * a separate processor and hands it to the document page as a command. Option values persist in
 * ViewSettings, the chosen columns persist in the page's panel exchange bag, and every bound
 * setter calls NotifyParent.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Extensions;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditCell;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using DataEdit.Engine.Document.Macro;
using DataEdit.Engine.Extensions;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Engine.AppTable.Command;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.CellTools
{
    public class SubCellTools_FillLookupModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the document's data view; this is null when GridView or its DocumentView is
        /// null.
        /// </summary>
        private readonly IColumnCollection _sourceColumns;
        /// <summary>
        /// Column choices bound to the source and target pickers; ExchangeLoad resolves saved
        /// column IDs through it.
        /// </summary>
        private readonly ColumnItemCollection _sourceColumnView;
        private readonly FillLookupGridModel _viewGridModel = new FillLookupGridModel();

        /// <summary>
        /// The lookup list: column 0 holds the key and column 1 the fill value, as CreateTable lays
        /// them out.
        /// </summary>
        private Table _fillTable;
        /// <summary>
        /// View over _fillTable that feeds the lookup grid; CleanUpTable sets its sort order.
        /// </summary>
        private View _viewDocument;
        private ColumnItem _columnSource;
        private LookupMissing _missingAction;
        private string _missingDefault = "#MISSING#";
        private ColumnItem _columnTarget;
        private EditScope _editScopeApply;
        private bool _showChanges = true;
        private bool _highlightChanges = true;
        /// <summary>
        /// Processor attached to the preview; change it only through Processor so that Finalise and
        /// Initialise run in pairs.
        /// </summary>
        private IFillProcessor _fillProcessor;
        private RelayCommand _cmdListEdit;
        private RelayCommand _cmdListPaste;
        private RelayCommand _cmdListImport;

        public SubCellTools_FillLookupModel(ZoneBase zoneParent, IActivityPanel parentPanel) : base(zoneParent, parentPanel)
        {
            // Loads the stored options before anything else, so the fields below start from the
            // saved values.
            SettingsLoad();

            _fillTable = CreateTable();
            _viewDocument = _fillTable.CreateSimpleView();
            _viewGridModel.DataSource = _viewDocument;

            _sourceColumns = GridView?.DocumentView?.DataView.Columns;
            _sourceColumnView = new ColumnItemCollection(true)
            {
                SourceColumns = _sourceColumns
            };

            // Must follow the creation of _sourceColumnView, because the saved column IDs are
            // resolved through it; it assigns through the properties, so NotifyParent fires.
            ExchangeLoad();

            // Replaces the scope read by SettingsLoad: a block selection gives SelectionBlock and
            // anything else gives Column.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.SelectionBlock : EditScope.Column;

            if (BaseCoreViewModel.InDesignMode())
            {
                return;
            }
        }

        protected override void DisposeObject()
        {
            // Going through the setter finalises the current processor against the data view
            // before the view and table are released.
            Processor = null;
            _sourceColumnView.SourceColumns = null;

            _viewGridModel.DataSource = null;

            // The view was created from _fillTable, so it is disposed first.
            if (_viewDocument is not null)
            {
                _viewDocument.Dispose();
                _viewDocument = null;
            }

            if (_fillTable is not null)
            {
                _fillTable.Dispose();
                _fillTable = null;
            }

            base.DisposeObject();
        }

        public override string Title
        {
            get
            {
                return "Fill Lookup";
            }
        }

        public FillLookupGridModel GridViewLookup
        {
            get
            {
                return _viewGridModel;
            }
        }

        public ColumnItemCollection ColumnsView
        {
            get
            {
                return _sourceColumnView;
            }
        }

        /// <summary>
        /// Column whose cell values are looked up as keys; CreateProcessor passes its ID to the
        /// processor.
        /// </summary>
        public ColumnItem ColumnSource
        {
            get
            {
                return _columnSource;
            }
            set
            {
                SetAndNotifyChanging(ref _columnSource, value, nameof(ColumnSource), NotifyParent);
            }
        }

        public LookupMissing MissingAction
        {
            get
            {
                return _missingAction;
            }
            set
            {
                if (SetAndNotifyChanging(ref _missingAction, value, nameof(MissingAction), NotifyParent))
                {
                    // EnableMissingDefault is derived from _missingAction, so the UI is told it
                    // may have changed.
                    RaisePropertyChanged(nameof(EnableMissingDefault));
                }
            }
        }

        public string MissingDefault
        {
            get
            {
                return _missingDefault;
            }
            set
            {
                SetAndNotifyChanging(ref _missingDefault, value, nameof(MissingDefault), NotifyParent);
            }
        }

        /// <summary>
        /// True only for LookupMissing.DefaultValue, which enables entry of the default text.
        /// </summary>
        public bool EnableMissingDefault
        {
            get
            {
                return _missingAction == LookupMissing.DefaultValue;
            }
        }

        /// <summary>
        /// Column that receives the looked-up values; it becomes FillColumn in the executed
        /// command.
        /// </summary>
        public ColumnItem ColumnTarget
        {
            get
            {
                return _columnTarget;
            }
            set
            {
                SetAndNotifyChanging(ref _columnTarget, value, nameof(ColumnTarget), NotifyParent);
            }
        }

        public EditScope ApplyScope
        {
            get
            {
                return _editScopeApply;
            }
            set
            {
                SetAndNotifyChanging(ref _editScopeApply, value, nameof(ApplyScope), NotifyParent);
            }
        }

        public bool ShowChanges
        {
            get
            {
                return _showChanges;
            }
            set
            {
                SetAndNotifyChanging(ref _showChanges, value, nameof(ShowChanges), NotifyParent);
            }
        }

        public bool HighlightChanges
        {
            get
            {
                return _highlightChanges;
            }
            set
            {
                SetAndNotifyChanging(ref _highlightChanges, value, nameof(HighlightChanges), NotifyParent);
            }
        }

        /// <summary>
        /// Setting an equal value does nothing; otherwise the old processor is finalised and the
        /// new one is initialised over an inclusive row range.
        /// </summary>
        private IFillProcessor Processor
        {
            get
            {
                return _fillProcessor;
            }
            set
            {
                if (!Equals(_fillProcessor, value))
                {
                    View dataView = GridView?.DocumentView?.DataView;
                    if (_fillProcessor is not null)
                    {
                        _fillProcessor.Finalise(dataView);
                    }

                    _fillProcessor = value;
                    if (_fillProcessor is not null)
                    {
                        int startIndex;
                        int endIndex;
                        // Column scope covers every row, so 10 rows give 0 to 9; any other scope
                        // uses the selection's top and bottom rows.
                        if (_editScopeApply == EditScope.Column)
                        {
                            startIndex = 0;
                            endIndex = dataView.Rows.Count - 1;
                        }
                        else
                        {
                            startIndex = GridView.Selection.Bounds.TopRow;
                            endIndex = GridView.Selection.Bounds.BottomRow;
                        }

                        _fillProcessor.Initialise(dataView, startIndex, endIndex);
                    }
                }
            }
        }

        public ICommand CommandListEdit
        {
            get
            {
                // Created on first access and then reused, so bindings always see the same command
                // instance.
                return _cmdListEdit ??= new RelayCommand(ActionListEdit, CanListEdit);
            }
        }

        public ICommand CommandListPaste
        {
            get
            {
                return _cmdListPaste ??= new RelayCommand(ActionListPaste, CanListPaste);
            }
        }

        public ICommand CommandListImport
        {
            get
            {
                return _cmdListImport ??= new RelayCommand(ActionListImport, CanListImport);
            }
        }

        /// <summary>
        /// The editor works on a clone, so the list changes only when the editor calls _SaveTable;
        /// the clone is disposed once ShowViewInline returns.
        /// </summary>
        private void ActionListEdit(object objParam)
        {
            TableEditorParams importParameters;

            using (Table clonedTable = _fillTable.Clone())
            {
                importParameters = new TableEditorParams()
                {
                    TableName = "Fill Lookup Data",
                    DataSource = clonedTable,
                    Configuration = new ConfigurationCSV(),
                    SaveFunction = _SaveTable
                };

                ViewManager.ShowViewInline<WindowTableEditorModel>(DocumentContainer as BaseViewModel, re => re.Parameters = importParameters);
            }
        }

        /// <summary>
        /// Save callback for the table editor: it copies the edited data into the list, removes
        /// duplicates, re-sorts and refreshes the grid, and always reports success.
        /// </summary>
        private bool _SaveTable(IReportSource tableSource)
        {
            _fillTable.CopyDataFrom(tableSource);
            CleanUpTable();

            _viewGridModel.NotifyAddedRows();
            _viewGridModel.AutoSizeColumns(true);
            return true;
        }

        private bool CanListEdit(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
            {
                return false;
            }

            return true;
        }

        private void ActionListPaste(object objParam)
        {
            // Parse configuration comes from the default clipboard data profile, with the
            // application settings applied.
            IConfiguration newConfiguration = DataProfileHelper.FindClipboardDefault(
                    ZoneApplication.Current.Services.Locate<IDataEditResourceService>().DataProfiles)
                .ToConfiguration()
                .ApplySettings(AppFacilities.AppSettings);

            ExchangeOptionsCSV clipboardSettings = SettingsHelper.FetchExchangeOptionsClipboard(AppFacilities.UserSettings);
            try
            {
                // Clearing comes after this call, so if reading the clipboard throws, the existing
                // list is left intact and the error is logged and shown.
                Table clipboardTable = DocumentCreation.FromClipboard(clipboardSettings, newConfiguration);

                // The clipboard rows replace the list: they go in at the start of the emptied table.
                _fillTable.Rows.Clear();
                _fillTable.RowsInsert(0, clipboardTable);

                CleanUpTable();

                _viewGridModel.NotifyAddedRows();
                _viewGridModel.AutoSizeColumns(true);
            }
            catch (Exception ex)
            {
                MsgShowMessage apiMessage = new MsgShowMessage()
                {
                    IconType = MessageIconType.Error,
                    Name = "Create Error",
                    Message = $"The following error occurred updating the lookup table: '{ex.Message}'."
                };

                AppLog.Output.WriteError("Updating Lookup table Error", ex);
                ZoneApplication.Current.Mediator.SendOne(this, apiMessage);
            }
        }

        private bool CanListPaste(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
            {
                return false;
            }

            // Enabled only when the clipboard holds data.
            return ClipboardManager.HaveClipboardData();
        }

        /// <summary>
        /// Unlike paste, the import appends the imported rows to the existing list; duplicates are
        /// removed afterwards by CleanUpTable.
        /// </summary>
        private void ActionListImport(object objParam)
        {
            ImportCSVParams importParameters = new ImportCSVParams()
            {
                TargetColumns = _fillTable.Columns,
                Configuration = new ConfigurationCSV(),
                ImportSource = null
            };

            if (ViewManager.ShowViewInline<WindowImportCSVModel>(DocumentContainer as BaseViewModel, re => re.Parameters = importParameters).GetValueOrDefault())
            {
                int?[] mappings = importParameters.MakeDestToSourceMappings();
                // Proceeds only when there are exactly two destination mappings; otherwise the
                // confirmed import adds nothing.
                if (mappings.Length is 2) // Key and Fill columns
                {
                    using (var importSource = importParameters.CreateAdaptor().CreateSource())
                    {
                        // The schema is opened before any rows are read.
                        importSource.OpenSchema();
                        foreach (string[] row in importSource.ReadMappedRows(mappings,
                            row => row.Any(cell => !string.IsNullOrEmpty(cell))))
                        {
                            Row fillRow = _fillTable.CreateRow();
                            fillRow[0] = row[0];
                            fillRow[1] = row[1];
                            _fillTable.Rows.Add(fillRow);
                        }

                        CleanUpTable();

                        _viewGridModel.NotifyAddedRows();
                        _viewGridModel.AutoSizeColumns(true);
                    }
                }
            }
        }

        private bool CanListImport(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
            {
                return false;
            }

            return true;
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            // Without a target column there is nothing to fill.
            if (_columnTarget is null)
            {
                return;
            }

            IPageDocument navDocument = DocumentPage;
            // Execution gets its own processor, built from the list and options as they are at
            // this moment, separate from the preview processor.
            CmdActionCellsFillProcess command = new CmdActionCellsFillProcess()
            {
                ApplyScope = _editScopeApply,
                FillColumn = _columnTarget.Column,
                Processor = CreateProcessor()
            };

            navDocument?.StartCommandAction(command);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
            {
                return false;
            }

            // Both columns are required: the source gives the keys and the target receives the
            // values.
            if (_columnSource?.Column is null)
            {
                return false;
            }

            if (_columnTarget?.Column is null)
            {
                return false;
            }

            // A block scope with an empty selection has no rows to fill.
            if (_editScopeApply == EditScope.SelectionBlock && GridView.Selection.IsEmpty())
            {
                return false;
            }

            // An empty lookup list would map nothing, so the action stays disabled.
            if (_fillTable.Rows.Count <= 0)
            {
                return false;
            }

            return CmdActionCellsFillProcess.CanExecute(DocumentPage.ActionContext, objParam);
        }

        public override ICellPresentEffect CreatePreviewEffect()
        {
            // Highlight effect over the document's data view; the dataView passed here is null
            // when the grid has no document view.
            return new FillHighlightEffect(GridView?.DocumentView?.DataView);
        }

        public override bool UpdatePreviewEffect(ICellPresentEffect cellPresentEffect)
        {
            if (cellPresentEffect is FillHighlightEffect fillEffect)
            {
                // Rebuilt on every update so that list and option edits show in the preview; the
                // setter finalises the previous processor.
                Processor = CreateProcessor();
                fillEffect.FillColumn = _columnTarget?.Column;
                fillEffect.Processor = Processor;
                // A null selection means the whole column; otherwise a copy of the current grid
                // selection is passed.
                fillEffect.Selection = _editScopeApply == EditScope.Column ? null : new CellSelection(GridView.Selection);
                fillEffect.ShowChanges = _showChanges;
                fillEffect.HighlightChanges = _highlightChanges;
                return true;
            }

            return false;
        }

        public override void OnBackgroundUpdate(bool active)
        {
            // While active, changes to the column list are held back; they are released when it
            // turns inactive.
            if (active)
            {
                _sourceColumnView.UpdatesHold();
            }
            else
            {
                _sourceColumnView.UpdatesRelease();
            }
        }

        public override void SaveSettings()
        {
            // Options go to ViewSettings, and the column choices go to the page's exchange bag.
            SettingsSave();
            ExchangeSave();
        }

        /// <summary>
        /// Ignores its arguments; it only tells a parent of type PanelActivityToolsCellModel that
        /// the sub-panel changed.
        /// </summary>
        private void NotifyParent(string propertyName, object oldValue)
        {
            (Parent as PanelActivityToolsCellModel)?.SubPanelChanged();
        }

        private Table CreateTable()
        {
            Table newStore = new Table();

            // Both text columns are added inside one BeginEdit/EndEdit pair; code elsewhere
            // indexes them as 0 for the key and 1 for the fill value.
            newStore.Columns.BeginEdit();
            newStore.Columns.Add("Key Value", TextType.Text);
            _ = newStore.Columns.Add("Fill Value", TextType.Text);
            newStore.Columns.EndEdit();

            return newStore;
        }

        private void CleanUpTable()
        {
            // Called after every edit, paste or import, so duplicate rows are removed and the list
            // is re-sorted each time.
            _fillTable.RemoveDuplicateRows(false, false);

            // Resetting to null before adding keys means the sort is by fill value first and then
            // by key, for example ("b","1") before ("a","2").
            _viewDocument.Rows.Sort = null;
            _viewDocument.Rows.Sort += _fillTable.Columns[1];
            _viewDocument.Rows.Sort += _fillTable.Columns[0];
            _viewDocument.Rows.ApplySort(true);
        }

        private IFillProcessor CreateProcessor()
        {
            if (_columnSource?.Column is null)
            {
                return null;
            }

            // Keys match case-insensitively under the current culture, and a later row overwrites
            // an earlier one: with ("abc","1") and then ("ABC","2"), a cell holding "Abc" gets
            // "2".
            Dictionary<string, string> lookupCombined = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            // Nothing passes a null default; any other action passes _missingDefault.
            var defaultValue = _missingAction is LookupMissing.Nothing ? null : _missingDefault;
            foreach (Row treatRow in _fillTable.Rows)
            {
                string keyValue = treatRow[0];
                // Rows with an empty key are left out of the lookup.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    lookupCombined[keyValue] = treatRow[1];
                }
            }

            return new FillProcessor_Lookup(_columnSource.Column.ID, lookupCombined, defaultValue);
        }

        private void SettingsLoad()
        {
            // Fallbacks when nothing is stored: Nothing, "#MISSING#", Column scope, and both
            // preview flags on.
            _missingAction = ViewSettings.GetValue("MissingAction", LookupMissing.Nothing);
            _missingDefault = ViewSettings.GetValue("MissingDefault", "#MISSING#");

            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Column);

            _showChanges = ViewSettings.GetValue("ShowChanges", true);
            _highlightChanges = ViewSettings.GetValue("HighlightChanges", true);
        }

        private void SettingsSave()
        {
            ViewSettings["MissingAction"] = _missingAction;
            ViewSettings["MissingDefault"] = _missingDefault;

            ViewSettings["EditScope"] = _editScopeApply;

            ViewSettings["ShowChanges"] = _showChanges;
            ViewSettings["HighlightChanges"] = _highlightChanges;
        }

        private void ExchangeLoad()
        {
            NameValueBagObject paneExchange = DocumentPage?.ViewCurrent?.PanelExchange;

            // COL_ONE holds the source column; COL_TWO holds the target and falls back to the
            // first selected column's ID.
            ColumnSource = _sourceColumnView.FromID(paneExchange?.GetValue<uint?>("COL_ONE"));
            ColumnTarget = _sourceColumnView.FromID(paneExchange?.GetValue<uint?>("COL_TWO",
                DocumentPage?.ViewCurrent.FirstSelectedColumnID()));
        }

        private void ExchangeSave()
        {
            NameValueBagObject paneExchange = DocumentPage?.ViewCurrent?.PanelExchange;
            // Without an exchange bag the column choices are not saved.
            if (paneExchange is null)
            {
                return;
            }

            // Stores column IDs; an unset column stores null.
            paneExchange.SetValue("COL_ONE", _columnSource?.Column.ID);
            paneExchange.SetValue("COL_TWO", _columnTarget?.Column.ID);
        }
    }
}
