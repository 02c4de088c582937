/*
 * Backs the panel that pivots groups of columns into rows. The constructor restores the saved
 * options and links a pivot column selector to the grid's columns. When the action runs, the
 * selector's pivot groups and three flags become a CmdActionColumnsPivot, which is started on the
 * current document page. Whether the action can run depends on the page, the selector's CanPivot
 * check and the command's own check. SaveSettings writes the options back, and DisposeObject
 * unhooks the selector.
 */
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System.Collections.Specialized;
using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Interface;
using DataEdit.WPFGUI.ViewControl.ColumnSelectPivot;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    public class SubColumnTools_PivotModel : Shared.BasePanelActivitySubModel
    {
        private readonly IColumnCollection _sourceColumns = null!;
        private RowDuplicateAction _rowDuplicateAction;
        private readonly ColumnSelectPivotControlModel _columnSelectPivot = new();

        /// <summary>
        /// Both flags start true, and SettingsLoad uses the same defaults when nothing is saved.
        /// </summary>
        private bool _skipEmpty = true;
        private bool _deleteColumns = true;

        public SubColumnTools_PivotModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            SettingsLoad();

            // The grid's current column collection, or null when there is no grid or document
            // view.
            _sourceColumns = ((IDataPresenter?)GridView)?.DocumentView?.DataView.Columns!;
            _columnSelectPivot.SourceColumns = _sourceColumns;
            _columnSelectPivot.SelectedTitle = "Pivoted Column Groups";
            _columnSelectPivot.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
        }

        protected override void DisposeObject()
        {
            // The event hook is removed and the column link is cleared before base disposal, so
            // the selector releases the document's columns.
            _columnSelectPivot.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectPivot.SourceColumns = null;
            base.DisposeObject();
        }

        public override string Title => "Pivot to Rows";
        public ColumnSelectPivotControlModel ColumnsSelect => _columnSelectPivot;
        public RowDuplicateAction RowDuplicateAction { get => _rowDuplicateAction;
            set => SetAndNotify(ref _rowDuplicateAction, value);
        }
        public bool SkipEmpty { get => _skipEmpty;
            set => SetAndNotify(ref _skipEmpty, value);
        }

        public bool DeleteColumns { get => _deleteColumns;
            set => SetAndNotify(ref _deleteColumns, value);
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            IPageData? pageData = DocumentPage;

            // Groups are read from the selector only at execute time, so they reflect the
            // selection when the user runs the action.
            var pivotGroups = _columnSelectPivot.GetPivotGroups();

            var action = new CmdActionColumnsPivot()
            {
                Groups = pivotGroups,
                CopySource = _rowDuplicateAction == RowDuplicateAction.Copy_Source,
                SkipEmpty = _skipEmpty,
                DeleteSource = _deleteColumns
            };

            // No column array is passed, unlike the merge panel; the columns to pivot travel
            // inside Groups.
            pageData?.StartCommandAction<CmdActionColumnsPivot>(action, null);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            // The page check runs first and short-circuits, so the selector and the command checks
            // run only after it passes.
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;
            return _columnSelectPivot.CanPivot() &&
                CmdActionColumnsPivot.CanExecute(DocumentPage!.ActionContext, objParam);
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
        }

        public override void OnBackgroundUpdate(bool active)
        {
            // Holds the selector's updates while active and releases them when not.
            if (active) _columnSelectPivot.UpdatesHold();
            else _columnSelectPivot.UpdatesRelease();
        }

        public override void SaveSettings() => SettingsSave();

        private void SettingsLoad()
        {
            // The key "RowDuplicate" differs from the property name and must match the literal
            // used in SettingsSave.
            _rowDuplicateAction = ViewSettings.GetValue<RowDuplicateAction>(
                "RowDuplicate", RowDuplicateAction.Copy_Source);

            _skipEmpty = ViewSettings.GetValue<bool>(nameof(SkipEmpty), true);
            _deleteColumns = ViewSettings.GetValue<bool>(nameof(DeleteColumns), true);
        }

        private void SettingsSave()
        {
            ViewSettings["RowDuplicate"] = _rowDuplicateAction;
            ViewSettings[nameof(SkipEmpty)] = _skipEmpty;
            ViewSettings[nameof(DeleteColumns)] = _deleteColumns;
        }
    }
}
