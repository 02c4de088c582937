/*
 * Backs the panel that merges several columns into one, either into a new column or into an
 * existing one, optionally deleting the source columns afterwards. The constructor restores the
 * saved options and then links two column lists to the grid's columns: a multi-select list of the
 * columns to merge and a single list for picking the target. When the action runs, it turns the
 * selected columns and the options into a CmdActionColumnsMerge and starts it on the current
 * document page. Options are written back through SaveSettings, and DisposeObject unhooks the
 * lists from the columns.
 */
using System.Collections.Specialized;
using System.Linq;

using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

using DataEdit.Engine.Actions.Direct.EditColumn;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.ColumnTools
{
    public class SubColumnTools_MergeModel : Shared.BasePanelActivitySubModel
    {
        /// <summary>
        /// Columns of the grid's current data view, shared by the merge selector and the target
        /// list; if GridView or its document view is missing, this stays null.
        /// </summary>
        private readonly IColumnCollection _sourceColumns = null!;
        private readonly ColumnItemCollection _sourceColumnView;
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new(false);

        private string _seperatorSpecific = ",";
        private SeperatorType _mergeSeperator;
        private bool _deleteColumns = false;
        private ColumnTargetType _columnTargetType;
        private ColumnItem _columnTarget = null!;
        /// <summary>
        /// Name given to the created column; it is only sent to the action when TargetType is New.
        /// </summary>
        private string _columnTargetName = "<New Column>";

        public SubColumnTools_MergeModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            // Runs before anything else and writes the backing fields directly, so the restored
            // values raise no change notifications.
            SettingsLoad();

            _sourceColumns = ((IDataPresenter?)GridView)?.DocumentView?.DataView.Columns!;
            _columnSelectMulti.SourceColumns = _sourceColumns;
            _columnSelectMulti.SelectedTitle = "Columns to Merge";
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;

            // The sync button copies the current view's selected column IDs into the merge
            // selection; it is disabled when there is no document page or the view has no
            // available columns.
            _columnSelectMulti.CommandSyncColumns =
                new RelayCommand((obj) => { _columnSelectMulti.UpdateSelection(DocumentPage?.ViewCurrent.SelectedColumnsIDs()); },
                (obj) => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false);

            // A second list over the same columns, which feeds the target column picker.
            _sourceColumnView = new ColumnItemCollection(true)
            {
                SourceColumns = _sourceColumns
            };

            // Picks the first column as the default target; with no columns the target stays null,
            // and an existing-column merge is then refused by both the execute and can-execute
            // checks.
            if (_sourceColumnView.Count > 0) ColumnTarget = _sourceColumnView[0];
        }

        /// <summary>
        /// Clears the command, the event hook and both SourceColumns links before the base
        /// disposal, so neither list keeps a reference to the document's columns.
        /// </summary>
        protected override void DisposeObject()
        {
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;
            _sourceColumnView.SourceColumns = null;

            base.DisposeObject();
        }

        public override string Title => "Merge Column";
        public ColumnSelectMultiControlModel ColumnsSelect => _columnSelectMulti;
        public ColumnItemCollection ColumnsView => _sourceColumnView;

        public string SeperatorSpecific { get => _seperatorSpecific;
            set => SetAndNotify(ref _seperatorSpecific, value);
        }

        public bool EnableSeperatorSpecific => _mergeSeperator == SeperatorType.Specific;

        public SeperatorType MergeSeperator
        {
            get => _mergeSeperator;
            set
            {
                // The dependent EnableSeperatorSpecific flag is refreshed only when the value
                // actually changed.
                if (SetAndNotify(ref _mergeSeperator, value))
                    RaisePropertyChanged(nameof(EnableSeperatorSpecific));
            }
        }

        public bool DeleteColumns { get => _deleteColumns;
            set => SetAndNotify(ref _deleteColumns, value);
        }

        public ColumnTargetType TargetType
        {
            get => _columnTargetType;
            set
            {
                // EnableNewColumn depends on this value, so it is re-announced on each real
                // change.
                if (SetAndNotify(ref _columnTargetType, value))
                    RaisePropertyChanged(nameof(EnableNewColumn));
            }
        }

        public ColumnItem? ColumnTarget
        {
            get => _columnTarget;
            // A null selection is stored as it is, and the execute and can-execute guards catch
            // it.
            set => SetAndNotify(ref _columnTarget, value!);
        }

        public string ColumnTargetName { get => _columnTargetName;
            set => SetAndNotify(ref _columnTargetName, value);
        }

        public InvertableBool EnableNewColumn => _columnTargetType == ColumnTargetType.New;

        protected override void PANEL_ActionExecute(object objParam)
        {
            // An existing-column merge cannot run without a chosen target, so it is dropped
            // silently.
            if (_columnTargetType != ColumnTargetType.New && _columnTarget == null) return;

            IPageData? pageData = DocumentPage;
            // Takes a snapshot array of the selected columns at execute time, so later changes to
            // the selection do not affect the started command.
            var commandColumns = _columnSelectMulti.ViewColumnsSelected.GetAllItems().ToArray();

            // For a New target, TargetColumn is null and the name is passed; otherwise the chosen
            // column is passed with an empty name.
            var action = new CmdActionColumnsMerge()
            {
                DeleteSource = _deleteColumns,
                Separator =GetMergeSeperator(),
                TargetColumn = _columnTargetType == ColumnTargetType.New ? null : _columnTarget!.Column,
                TargetColumnName = _columnTargetType == ColumnTargetType.New ? _columnTargetName : string.Empty,
            };

            // With no document page, nothing is started.
            pageData?.StartCommandAction<CmdActionColumnsMerge>(action, commandColumns);
        }

        protected override bool PANEL_CanExecute(object objParam)
        {
            if (!ActivityHelper.CanExecute(DocumentPage)) return false;
            if (_columnTargetType != ColumnTargetType.New && _columnTarget == null) return false;

            // At least two columns must be selected, so a single selected column leaves the
            // command disabled even if every other check passes.
            return _columnSelectMulti.ViewColumnsSelected.Count > 1
                && CmdActionColumnsMerge.CanExecute(DocumentPage!.ActionContext, objParam);
        }

        private void ViewColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Hold and release are paired on both lists: holding while active and releasing when
        /// inactive keeps them from falling out of step.
        /// </summary>
        public override void OnBackgroundUpdate(bool active)
        {
            if (active)
            {
                _sourceColumnView.UpdatesHold();
                _columnSelectMulti.UpdatesHold();
            }
            else
            {
                _sourceColumnView.UpdatesRelease();
                _columnSelectMulti.UpdatesRelease();
            }
        }

        public override void SaveSettings() => SettingsSave();


        /// <summary>
        /// Turns the separator choice into the text placed between merged values. Tab gives "\t",
        /// LineBreak gives "\n", and Specific or any unlisted value gives the user's own text.
        /// </summary>
        private string GetMergeSeperator()
        {
            switch(_mergeSeperator)
            {
                default:
                case SeperatorType.Specific:
                    return _seperatorSpecific;

                case SeperatorType.Tab:
                    return "\t";

                case SeperatorType.LineBreak:
                    return "\n";
            }
        }

        private void SettingsLoad()
        {
            // Each default here matches the field initializer, so a missing setting leaves the
            // same state as a fresh instance.
            _seperatorSpecific = ViewSettings.GetValue<string>(nameof(SeperatorSpecific), ",");
            _mergeSeperator = ViewSettings.GetValue<SeperatorType>(nameof(MergeSeperator), SeperatorType.Specific);
            _deleteColumns = ViewSettings.GetValue<bool>(nameof(DeleteColumns), false);
            // The key is the literal "ColumnTargetType", not nameof(TargetType), so it must stay
            // identical to the key in SettingsSave.
            _columnTargetType = ViewSettings.GetValue<ColumnTargetType>("ColumnTargetType", ColumnTargetType.New);
            _columnTargetName = ViewSettings.GetValue<string>(nameof(ColumnTargetName), "<New Column>");
        }

        private void SettingsSave()
        {
            ViewSettings[nameof(SeperatorSpecific)] = _seperatorSpecific;
            ViewSettings[nameof(MergeSeperator)] = _mergeSeperator;
            ViewSettings[nameof(DeleteColumns)] = _deleteColumns;
            // The same literal key that SettingsLoad reads; renaming it on one side only would
            // lose the saved target type.
            ViewSettings["ColumnTargetType"] = _columnTargetType;
            ViewSettings[nameof(ColumnTargetName)] = _columnTargetName;
        }
    }
}
