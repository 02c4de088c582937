/*
 * View model for a panel that pivots rows into columns. The constructor loads persisted options,
 * then watches the document view's column collection so the header option becomes None whenever
 * fewer than two columns remain. Bindable properties hold the scope, the header mode and column,
 * and the row-break rule, and raise change notifications for the "Enabled" flags that depend on
 * them. On execute, PANEL_CanExecute validates the options, then CreateSplitter compiles the break
 * rule into a filter that goes with the header column into a CmdActionRowPivot started on the
 * document page. SaveSettings writes the options back under the same keys SettingsLoad reads.
 */
using System;
using System.Linq;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public class SubRowTools_PivotModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// The live column collection this model subscribes to; it is null when no grid view or
        /// document is present, and it is cleared on dispose.
        /// </summary>
        private IColumnCollection _sourceColumns;
        /// <summary>
        /// Bindable column list wrapped around _sourceColumns, used for the header and break-column
        /// pickers.
        /// </summary>
        private readonly ColumnItemCollection _sourceColumnView;
        private EditScope _editScopeApply;
        private PivotHeader _pivotHeader = PivotHeader.From_Column;
        private ColumnItem _columnHeader;
        private PivotRowBreak _breakRowOn = PivotRowBreak.Blank_Row;
        private ColumnItem _breakRowOnTextColumn;
        private string _breakRowOnTextValue = string.Empty;
        private int _breakRowOnNumber = 5;
        private bool _includeBreakRow;

        public SubRowTools_PivotModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            SettingsLoad();

            // Null-conditional access leaves _sourceColumns null if the grid view or document view
            // is missing, and no ColumnChange subscription is then made.
            _sourceColumns = GridView?.DocumentView?.DataView.Columns;

            if (_sourceColumns != null)
                _sourceColumns.ColumnChange += _sourceColumns_ColumnChange;

            _sourceColumnView = new ColumnItemCollection(true) { SourceColumns = _sourceColumns };

            // Preselects the first column so that the default From_Column mode has a header;
            // ColumnHeader stays null only when there are no columns.
            if (_sourceColumnView.Count > 0)
                ColumnHeader = _sourceColumnView[0];

            // Replaces the scope read by SettingsLoad: a block selection in the grid gives
            // Selection, anything else gives Document.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;

            // Runs once after the column view exists, because SourceColumns_Changed reads its
            // Count and may force the header mode to None.
            SourceColumns_Changed();

            EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            // Detaches the column view from its source before unsubscribing, so neither keeps a
            // reference to the document's columns.
            _sourceColumnView.SourceColumns = null;

            if (_sourceColumns != null)
            {
                _sourceColumns.ColumnChange -= _sourceColumns_ColumnChange;
                _sourceColumns = null;
            }

            EnvironmentHelper.InDesignMode();

            base.DisposeObject();
        }

        public override string Title
        {
            get { return "Pivot to Columns"; }
        }

        public ColumnItemCollection ColumnsView
        {
            get { return _sourceColumnView; }
        }

        public EditScope ApplyScope
        {
            get { return _editScopeApply; }
            set { SetAndNotify(ref _editScopeApply, value, nameof(ApplyScope)); }
        }

        public PivotHeader PivotHeaderAction
        {
            get { return _pivotHeader; }
            set
            {
                // With fewer than two source columns, or none at all, any requested mode is stored
                // as None; for example, setting From_Column on a one-column document leaves None.
                if ((_sourceColumns?.Count ?? 0) < 2)
                    value = PivotHeader.None;

                // ColumnHeaderEnabled is derived from _pivotHeader, so it is re-announced only
                // when the value actually changed.
                if (SetAndNotify(ref _pivotHeader, value, nameof(PivotHeaderAction)))
                    RaisePropertyChanged(nameof(ColumnHeaderEnabled));
            }
        }

        public bool CanPivotHeaderAction
        {
            get { return _sourceColumns.Count > 1; }
        }

        public ColumnItem ColumnHeader
        {
            get { return _columnHeader; }
            set { SetAndNotify(ref _columnHeader, value, nameof(ColumnHeader)); }
        }

        public bool ColumnHeaderEnabled
        {
            get { return _pivotHeader == PivotHeader.From_Column && _sourceColumns.Count > 1; }
        }

        public PivotRowBreak RowBreakOn
        {
            get { return _breakRowOn; }
            set
            {
                // Both enabled flags are derived from _breakRowOn and are refreshed whenever it
                // changes.
                if (SetAndNotify(ref _breakRowOn, value, nameof(RowBreakOn)))
                {
                    RaisePropertyChanged(nameof(RowBreakOnTextEnabled));
                    RaisePropertyChanged(nameof(RowBreakOnNumberEnabled));
                }
            }
        }

        public string RowBreakOnTextValue
        {
            get { return _breakRowOnTextValue; }
            set { SetAndNotify(ref _breakRowOnTextValue, value, nameof(RowBreakOnTextValue)); }
        }

        public ColumnItem RowBreakOnTextColumn
        {
            get { return _breakRowOnTextColumn; }
            set { SetAndNotify(ref _breakRowOnTextColumn, value, nameof(RowBreakOnTextColumn)); }
        }

        public bool RowBreakOnTextEnabled
        {
            get { return _breakRowOn == PivotRowBreak.Cell_Value; }
        }

        public int RowBreakOnNumber
        {
            get { return _breakRowOnNumber; }
            set { SetAndNotify(ref _breakRowOnNumber, value, nameof(RowBreakOnNumber)); }
        }

        public bool RowBreakOnNumberEnabled
        {
            get { return _breakRowOn == PivotRowBreak.Row_Count; }
        }

        public bool IncludeBreakRow
        {
            get { return _includeBreakRow; }
            set { SetAndNotify(ref _includeBreakRow, value, nameof(IncludeBreakRow)); }
        }

        /// <summary>
        /// Repeats the validation so that the action is never built from incomplete options, for
        /// example a Cell_Value break with no column.
        /// </summary>
        protected override void PANEL_ActionExecute(object objParam)
        {
            if (!PANEL_CanExecute(objParam))
                return;

            IPageData targetPage = DocumentPage;

            // HeaderColumn is null for None. In From_Column mode, PANEL_CanExecute has already
            // ensured that _columnHeader is set. RowBreakOn is null for No_Break.
            var cmdAction = new CmdActionRowPivot()
            {
                ApplyScope = _editScopeApply,
                HeaderColumn = _pivotHeader == PivotHeader.None ? null : _columnHeader.Column,
                RowBreakOn = CreateSplitter(),
                KeepBreakRow = _includeBreakRow
            };

            targetPage?.StartCommandAction(cmdAction);
        }

        /// <summary>
        /// The checks run in order: the page must accept actions, From_Column needs a header
        /// column, Cell_Value needs both a column and non-empty text, and Row_Count needs at least
        /// 1. The command's own static check decides last.
        /// </summary>
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return false;

            if (_pivotHeader == PivotHeader.From_Column && _columnHeader == null)
                return false;

            if (_breakRowOn == PivotRowBreak.Cell_Value)
                if (_breakRowOnTextColumn?.Column == null)
                    return false;

            if (_breakRowOn == PivotRowBreak.Cell_Value && string.IsNullOrEmpty(_breakRowOnTextValue))
                return false;

            if (_breakRowOn == PivotRowBreak.Row_Count && _breakRowOnNumber < 1)
                return false;

            return CmdActionRowPivot.CanExecute(DocumentPage.ActionContext, objParam);
        }

        /// <summary>
        /// Any change to the document's columns re-evaluates whether a header column can still be
        /// chosen.
        /// </summary>
        private void _sourceColumns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            SourceColumns_Changed();
        }

        /// <summary>
        /// Holds column-view updates while a background update runs and releases them when it ends,
        /// so calls must come in active/inactive pairs.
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
            SettingsSave();
        }

        /// <summary>
        /// Builds a Filter_Root holding one filter for the selected break rule and returns it
        /// compiled. No_Break leaves the root null, so the result is null.
        /// </summary>
        public IFilterCompiled CreateSplitter()
        {
            Filter_Root filter = null;

            switch (_breakRowOn)
            {
                case PivotRowBreak.Blank_Row:
                    filter = new Filter_Root();
                    filter.Filters.Add(new Filter_Row_Empty());
                    break;
                case PivotRowBreak.Cell_Value:
                    filter = new Filter_Root();
                    // Dereferences the break column directly; execution relies on PANEL_CanExecute
                    // having rejected a missing column. The cell's actual text is compared for
                    // equality with RowBreakOnTextValue.
                    filter.Filters.Add(new Filter_Value_Compare(_breakRowOnTextColumn.Column)
                    {
                        CompareValue = _breakRowOnTextValue,
                        FilterType = TextType.Actual,
                        Comparison = ComparisonValue.Equal,
                    });
                    break;
                case PivotRowBreak.Row_Count:
                    filter = new Filter_Root();
                    // Index filter with offset 0 and a step equal to RowBreakOnNumber, for example
                    // a step of 5 with the default setting.
                    filter.Filters.Add(new Filter_Row_Index() { RowOffset = 0, RowStep = _breakRowOnNumber });
                    break;
                case PivotRowBreak.No_Break:
                    break;
            }

            return filter?.Compile();
        }

        private void SourceColumns_Changed()
        {
            // Counts the bindable view rather than _sourceColumns, so the header mode becomes None
            // once fewer than two columns are listed.
            if (_sourceColumnView.Count < 2)
                PivotHeaderAction = PivotHeader.None;

            RaisePropertyChanged(nameof(CanPivotHeaderAction));
        }

        /// <summary>
        /// Writes the fields directly so that no change notifications fire during construction.
        /// Column choices are not persisted, and the defaults are ',' for the text value and 5 for
        /// the row count.
        /// </summary>
        private void SettingsLoad()
        {
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _pivotHeader = ViewSettings.GetValue("PivotHeader", PivotHeader.From_Column);
            _breakRowOn = ViewSettings.GetValue("RowBreakOn", PivotRowBreak.Blank_Row);
            _breakRowOnTextValue = ViewSettings.GetValue("RowBreakOnText", ",");
            _breakRowOnNumber = ViewSettings.GetValue("RowBreakOnNumber", 5);
            _includeBreakRow = ViewSettings.GetValue("IncludeBreakRow", false);
        }

        /// <summary>
        /// Keys must match those read in SettingsLoad; the header and break columns are not stored.
        /// </summary>
        private void SettingsSave()
        {
            ViewSettings["EditScope"] = _editScopeApply;
            ViewSettings["PivotHeader"] = _pivotHeader;
            ViewSettings["RowBreakOn"] = _breakRowOn;
            ViewSettings["RowBreakOnText"] = _breakRowOnTextValue;
            ViewSettings["RowBreakOnNumber"] = _breakRowOnNumber;
            ViewSettings["IncludeBreakRow"] = _includeBreakRow;
        }
    }
}
