/*
 * View model behind the merge-rows panel. It collects key columns through a multi-column picker,
 * plus scope, case and symbol options and a separator choice. On execute it builds a
 * CmdActionRowsMergeDuplicate from these, turning the separator choice into a string, and starts
 * it on the document page with the picked columns. All options are loaded from ViewSettings at
 * construction and saved back through SaveSettings. The picker wiring made in the constructor is
 * removed in DisposeObject.
 */
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    public class SubRowTools_MergeModel : BasePanelActivitySubModel
    {
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new(true);

        private EditScope _editScopeApply;
        private bool _matchCase, _ignoreSymbols;
        /// <summary>
        /// Which separator kind is chosen; GetMergeSeperator turns it into the string passed to the
        /// command.
        /// </summary>
        private SeperatorType _mergeSeperator;
        /// <summary>
        /// Text used when the Specific kind is chosen, and also the fallback for any other kind;
        /// defaults to a comma.
        /// </summary>
        private string _seperatorSpecific = ",";

        protected override void DisposeObject()
        {
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title => "Merge Rows";

        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;
        public EditScope ApplyScope
        {
            get => _editScopeApply;
            set => SetAndNotify(ref _editScopeApply, value);
        }
        public bool MatchCase
        {
            get => _matchCase;
            set => SetAndNotify(ref _matchCase, value);
        }
        public bool IgnoreSymbols
        {
            get => _ignoreSymbols;
            set => SetAndNotify(ref _ignoreSymbols, value);
        }
        public string SeperatorSpecific
        {
            get => _seperatorSpecific;
            set => SetAndNotify(ref _seperatorSpecific, value);
        }
        /// <summary>
        /// Lets the view enable the custom separator input only for the Specific kind.
        /// </summary>
        public bool EnableSeperatorSpecific => _mergeSeperator == SeperatorType.Specific;
        public SeperatorType MergeSeperator
        {
            get => _mergeSeperator;
            set
            {
                // EnableSeperatorSpecific depends on this field, so its change is raised too, but
                // only when SetAndNotify reports that the value changed.
                if (SetAndNotify(ref _mergeSeperator, value))
                    RaisePropertyChanged(nameof(EnableSeperatorSpecific));
            }
        }

        protected override void PANEL_ActionExecute(object objParam)
        {
            var ifaceData = DocumentPage;
            // Columns are copied before the null check so the command gets a fixed snapshot of the
            // picker's selection.
            var allCols = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray();

            if (ifaceData == null) return;
            // Example: scope Selection, MatchCase true and separator Tab gives a command with
            // Separator "\t" and the picked key columns as arguments.
            ifaceData.StartCommandAction<CmdActionRowsMergeDuplicate>(new CmdActionRowsMergeDuplicate
            {
                ApplyScope = _editScopeApply,
                MatchCase = _matchCase,
                IgnoreSymbols = _ignoreSymbols,
                Separator = GetMergeSeperator(),
            }, allCols);
        }
        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;
            // Unlike the command-level check used elsewhere, this only requires a picked key
            // column and at least one row in the current data view.
            return _columnSelectMulti.ViewColumnsSelected.Count > 0 && DocumentView.DataView.Rows.Count > 0;
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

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
        /// Maps the kind to text: Specific gives _seperatorSpecific such as ",", Tab gives "\t",
        /// LineBreak gives "\n".
        /// </summary>
        private string GetMergeSeperator()
        {
            switch (_mergeSeperator)
            {
                case SeperatorType.Specific:
                    return _seperatorSpecific;
                case SeperatorType.Tab:
                    return "\t";
                case SeperatorType.LineBreak:
                    return "\n";
            }
            // Any kind not handled above uses the custom text, the same as Specific.
            return _seperatorSpecific;
        }
        /// <summary>
        /// Fields are set directly, so no change notifications fire; defaults are whole document,
        /// case ignored, symbols kept, Specific separator with ",".
        /// </summary>
        private void SettingsLoad()
        {
            _editScopeApply = ViewSettings.GetValue("EditScope", EditScope.Document);
            _matchCase = ViewSettings.GetValue("MatchCase", false);
            _ignoreSymbols = ViewSettings.GetValue("IgnoreSymbols", false);
            _seperatorSpecific = ViewSettings.GetValue("SeperatorSpecific", ",");
            _mergeSeperator = ViewSettings.GetValue("MergeSeperator", SeperatorType.Specific);
        }
        /// <summary>
        /// Stores each option under the same key SettingsLoad reads, so the next instance restores
        /// them.
        /// </summary>
        private void SettingsSave()
        {
            ViewSettings["EditScope"] = _editScopeApply; ;
            ViewSettings["MatchCase"] = _matchCase;
            ViewSettings["IgnoreSymbols"] = _ignoreSymbols;
            ViewSettings["SeperatorSpecific"] = _seperatorSpecific;
            ViewSettings["MergeSeperator"] = _mergeSeperator;
        }

        public SubRowTools_MergeModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            SettingsLoad();

            _columnSelectMulti.SourceColumns = DocumentView.DataView.Source.Columns;
            _columnSelectMulti.SelectedTitle = "Key Columns";
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;
            // Sync pulls the current view's selected column IDs into the picker and is enabled
            // only when that view has available columns.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand((obj) => _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs()), (obj) => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false);
            ApplySharedColumnSelection(_columnSelectMulti);
            // Overrides the loaded scope: Selection when the grid selection is a block, otherwise
            // Document.
            _editScopeApply = GridView.Selection.IsBlock() ? EditScope.Selection : EditScope.Document;

            EnvironmentHelper.InDesignMode();
        }
    }
}
