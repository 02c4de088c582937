/*
 * View model for a panel that splits rows by cutting the values of chosen columns at a separator.
 * Columns come from a shared multi-select model bound to the document's source columns, and a sync
 * command copies the current view's column selection into it. The separator kind and text, the
 * scope and the duplicate-row action are bindable and persisted. On execute, CreateSplitter turns
 * the separator settings into a splitter, which is passed with the selected columns to a
 * CmdActionRowSplit started on the document page.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Parsing.Splitter;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public class SubRowTools_SplitModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Display entries for every SeperatorTypeSplit value, built once in the constructor for
        /// the separator picker.
        /// </summary>
        private readonly List<ListEntry<SeperatorTypeSplit>> _seperatorTypes;
        /// <summary>
        /// Multi-column picker model created with the object and wired up in the constructor, then
        /// unwired in DisposeObject.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new ColumnSelectMultiControlModel(true);
        private EditScope _editScopeApply;
        private SeperatorTypeSplit _splitOn;
        private string _splitOnText = ",";
        private RowDuplicateAction _rowDuplicateAction = RowDuplicateAction.Leave_Empty;

        public SubRowTools_SplitModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            SettingsLoad();

            // Binds the picker to the source data's columns, not to the view's column list.
            _columnSelectMulti.SourceColumns = DocumentView.DataView.Source.Columns;

            _columnSelectMulti.SelectedTitle = "Columns to Include in Split";
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
            // Sync copies the IDs of the columns selected in the current view into the picker. It
            // is enabled only when a current page has available columns, and it is disabled when
            // there is no page.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand(obj => _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs()), obj => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false);

            ApplySharedColumnSelection(_columnSelectMulti);

            _seperatorTypes = Enum<SeperatorTypeSplit>.GetDisplayList().ToList();
            // Replaces the scope read by SettingsLoad: a block selection gives Selection,
            // otherwise Document.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;

            EnvironmentHelper.InDesignMode();
        }

        protected override void DisposeObject()
        {
            // Undoes the constructor's wiring: clears the command, unsubscribes and detaches the
            // source columns.
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            EnvironmentHelper.InDesignMode();

            base.DisposeObject();
        }

        public override string Title
        {
            get { return "Split Rows"; }
        }

        public ColumnSelectMultiControlModel ColumnsSelect
        {
            get { return _columnSelectMulti; }
        }

        public IEnumerable<ListEntry<SeperatorTypeSplit>> SeperatorTypes
        {
            get { return _seperatorTypes; }
        }

        public EditScope ApplyScope
        {
            get { return _editScopeApply; }
            set { SetAndNotify(ref _editScopeApply, value, nameof(ApplyScope)); }
        }

        public SeperatorTypeSplit SplitOn
        {
            get { return _splitOn; }
            set
            {
                // SplitOnTextEnbaled is derived from _splitOn and is re-announced only on an
                // actual change.
                if (SetAndNotify(ref _splitOn, value, nameof(SplitOn)))
                    RaisePropertyChanged(nameof(SplitOnTextEnbaled));
            }
        }

        public string SplitOnText
        {
            get { return _splitOnText; }
            set { SetAndNotify(ref _splitOnText, value, nameof(SplitOnText)); }
        }

        public bool SplitOnTextEnbaled
        {
            // Only the Text and Regular_Expression separators use the text box; Tab and LineBreak
            // are fixed.
            get { return _splitOn == SeperatorTypeSplit.Text || _splitOn == SeperatorTypeSplit.Regular_Expression; }
        }

        public RowDuplicateAction RowDuplicateAction
        {
            get { return _rowDuplicateAction; }
            set { SetAndNotify(ref _rowDuplicateAction, value, nameof(RowDuplicateAction)); }
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            // Returns without doing anything when no columns are chosen, and does not run the full
            // PANEL_CanExecute check.
            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
                return;

            IPageData targetPage = DocumentPage;

            // Selected columns are copied into an array when the action is built. CopyNew is true
            // only for Copy_Source, and KeepToken is true only for regular-expression splitting.
            var cmdAction = new CmdActionRowSplit()
            {
                ApplyScope = _editScopeApply,
                SplitColumns = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray(),
                SplitOn = CreateSplitter(),
                CopyNew = _rowDuplicateAction == RowDuplicateAction.Copy_Source,
                KeepToken = _splitOn == SeperatorTypeSplit.Regular_Expression
            };

            targetPage?.StartCommandAction(cmdAction);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage))
                return false;

            if (_columnSelectMulti.ViewColumnsSelected.Count == 0)
                return false;

            return CmdActionRowSplit.CanExecute(DocumentPage.ActionContext, objParam);
        }

        private void ViewColumnsSelected_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Holds picker updates during a background update and releases them afterwards; the calls
        /// must be paired.
        /// </summary>
        public override void OnBackgroundUpdate(bool active)
        {
            if (active)
                _columnSelectMulti.UpdatesHold();
            else
                _columnSelectMulti.UpdatesRelease();
        }

        public override void SaveSettings()
        {
            SettingsSave();
        }

        /// <summary>
        /// Maps the separator kind to a splitter. Tab uses "\t", LineBreak uses a newline splitter,
        /// and Regular_Expression treats the text as a pattern. Every other kind, including Text,
        /// falls through to a literal split on the text, for example "," with the defaults.
        /// </summary>
        public ISplitterToken CreateSplitter()
        {
            switch (_splitOn)
            {
                case SeperatorTypeSplit.Tab:
                    return new StringSplitter("\t");
                case SeperatorTypeSplit.LineBreak:
                    return new NewLineSplitter();
                case SeperatorTypeSplit.Regular_Expression:
                    return new RegexSplitter(_splitOnText);
            }

            return new StringSplitter(_splitOnText);
        }

        /// <summary>
        /// Writes the fields without notifications. The default kind is Text, not the field's
        /// initial enum value, and the duplicate action is stored under "DuplicateAction".
        /// </summary>
        private void SettingsLoad()
        {
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _splitOn = ViewSettings.GetValue("SplitOn", SeperatorTypeSplit.Text);
            _splitOnText = ViewSettings.GetValue("SplitOnText", ",");
            _rowDuplicateAction = ViewSettings.GetValue("DuplicateAction", RowDuplicateAction.Leave_Empty);
        }

        /// <summary>
        /// Keys must match those read in SettingsLoad; the column selection is not saved here.
        /// </summary>
        private void SettingsSave()
        {
            ViewSettings["EditScope"] = _editScopeApply;
            ViewSettings["SplitOn"] = _splitOn;
            ViewSettings["SplitOnText"] = _splitOnText;
            ViewSettings["DuplicateAction"] = _rowDuplicateAction;
        }
    }
}
