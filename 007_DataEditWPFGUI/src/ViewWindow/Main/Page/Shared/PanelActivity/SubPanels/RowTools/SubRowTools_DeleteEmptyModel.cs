/*
 * View model behind the delete-empty-rows panel. It keeps a multi-column picker, an edit scope and
 * an ignore-symbols flag. On execute it hands these to the document page as a
 * CmdActionRowsDeleteEmpty command, with the picked columns as arguments. Scope and flag are read
 * from ViewSettings when the model is built and written back by SaveSettings. The picker's event
 * and command wiring is set up in the constructor and removed again in DisposeObject.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public class SubRowTools_DeleteEmptyModel : BasePanelActivitySubModel
    {
        /// <summary>
        /// Column picker listed under the title "Key Columns"; its selected items become the column
        /// arguments of the delete command.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new(true);

        private EditScope _editScopeApply;
        private bool _ignoreSymbols;

        /// <summary>
        /// Undoes the constructor's wiring (sync command, change handler, source columns) before
        /// base disposal, so the picker keeps no references into this document.
        /// </summary>
        protected override void DisposeObject()
        {
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title => "Delete Empty Rows";

        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;
        public EditScope ApplyScope
        {
            get => _editScopeApply;
            set => SetAndNotify(ref _editScopeApply, value);
        }
        public bool IgnoreSymbols
        {
            get => _ignoreSymbols;
            set => SetAndNotify(ref _ignoreSymbols, value);
        }

        /// <summary>
        /// The selection is copied into an array before the command starts, so later edits to the
        /// picker do not change the columns of a running action.
        /// </summary>
        protected override void PANEL_ActionExecute(object objParam)
        {
            var ifaceData = DocumentPage;
            var allCols = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray();

            // Without a document page nothing is started, and the column array just read is
            // discarded.
            if (ifaceData == null) return;
            ifaceData.StartCommandAction<CmdActionRowsDeleteEmpty>(new CmdActionRowsDeleteEmpty { ApplyScope = _editScopeApply, IgnoreSymbols = _ignoreSymbols }, allCols);
        }
        /// <summary>
        /// Enabled only when the page passes the shared activity check, at least one key column is
        /// picked and the command's own CanExecute accepts the page's action context.
        /// </summary>
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;
            return _columnSelectMulti.ViewColumnsSelected.Count > 0 && CmdActionRowsDeleteEmpty.CanExecute(DocumentPage.ActionContext, objParam);
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// While the panel runs in the background the picker holds its updates; becoming inactive
        /// releases them.
        /// </summary>
        public override void OnBackgroundUpdate(bool active)
        {
            if (active) _columnSelectMulti.UpdatesHold();
            else _columnSelectMulti.UpdatesRelease();
        }
        public override void SaveSettings()
        {
            SettingsSave();
        }

        /// <summary>
        /// Writes the fields directly, so no change notifications are raised; absent keys fall back
        /// to whole-document scope and symbols not ignored.
        /// </summary>
        private void SettingsLoad()
        {
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _ignoreSymbols = ViewSettings.GetValue("IgnoreSymbols", false);
        }
        private void SettingsSave()
        {
            ViewSettings["EditScope"] = _editScopeApply; ;
            ViewSettings["IgnoreSymbols"] = _ignoreSymbols;
        }

        public SubRowTools_DeleteEmptyModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            SettingsLoad();

            _columnSelectMulti.SourceColumns = DocumentView.DataView.Source.Columns;
            _columnSelectMulti.SelectedTitle = "Key Columns";
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
            // Sync copies the current view's selected column IDs into the picker; it is enabled
            // only when a page exists and its view has available columns.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand((obj) => _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs()), (obj) => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false);
            ApplySharedColumnSelection(_columnSelectMulti);
            // Replaces the scope just loaded from settings: a block selection in the grid gives
            // Selection, anything else Document.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;
        }
    }
}
