/*
 * Holds the view and view model for a panel that deletes duplicate rows from the current document.
 * The view model first reads its options from the view settings. It then sets up a multi-column
 * picker whose chosen columns form the comparison key, and picks the starting scope from whether
 * the grid has a block selection. When the panel action runs, it packs the scope, kept-row mode,
 * case option and symbol option into a row-deletion command and passes it, with the chosen
 * columns, to the document page. SaveSettings writes the options back under the same keys they
 * were read from.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using DataEdit.Engine.Actions.Constant.Activity;
using DataEdit.Engine.Actions.Direct.EditRow;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Helper;
using DataEdit.WPFGUI.Model;
using DataEdit.WPFGUI.ViewControl.ColumnSelectMulti;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using Column = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools
{
    /// <summary>
    /// Interaction logic for SubRowTools_DeleteDuplicate.xaml
    /// </summary>
    public partial class SubRowTools_DeleteDuplicate : UserControl
    {
        //=====================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        //=====================================================================
        public SubRowTools_DeleteDuplicate()
        {
            // Builds the controls declared in the matching XAML; no view model is created here, so
            // one has to arrive through DataContext.
            InitializeComponent();
        }

        //=====================================================================
        /// <summary>
        /// ViewModel
        /// </summary>
        //=====================================================================
        public SubRowTools_DeleteDuplicateModel? ViewModel
        {
            get
            {
                // The "as" cast yields null instead of throwing when DataContext is unset or holds
                // a different type, so callers must check for null.
                return this.DataContext as SubRowTools_DeleteDuplicateModel;
            }
        }
    }

    /// <summary>
    /// Panel activity for deleting duplicate rows.
    /// </summary>
    public class SubRowTools_DeleteDuplicateModel : BasePanelActivitySubModel
    {
        #region private
        /// <summary>
        /// Lives as long as the model; the items in its selected list are passed to the delete
        /// command as the key columns.
        /// </summary>
        private readonly ColumnSelectMultiControlModel _columnSelectMulti = new(true);
        /// <summary>
        /// SettingsLoad fills this, but the constructor then replaces it with a value based on the
        /// grid selection, so the stored scope is not what the panel starts with.
        /// </summary>
        private EditScope _editScopeApply;
        /// <summary>
        /// The initializer matches the fallback used in SettingsLoad, which overwrites it during
        /// construction.
        /// </summary>
        private RowPreservation _keepRow = RowPreservation.First;
        private bool _matchCase;
        private bool _ignoreSymbols;
        #endregion

        #region public

        //=====================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        //=====================================================================
        public SubRowTools_DeleteDuplicateModel(IActivityPanel parentPanel) : base(parentPanel)
        {
            // Settings are loaded before the rest of the setup, so the scope assignment at the end
            // of the constructor wins over the loaded scope.
            SettingsLoad();

            // The picker offers every column of the document's data source as a possible key
            // column.
            _columnSelectMulti.SourceColumns = this.DocumentView.DataView.Source.Columns;
            _columnSelectMulti.SelectedTitle = "Key Columns";
            // Paired with the removal in DisposeObject.
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged += ViewColumnsSelected_CollectionChanged;

            // The sync command copies the grid's current column selection into the picker. It is
            // enabled only when a document page exists and its current view reports available
            // columns: with no page the null-conditional gives null, and ?? turns that into false.
            _columnSelectMulti.CommandSyncColumns = new RelayCommand(
                _ =>
                {
                    _columnSelectMulti.UpdateSelection(
                        DocumentPage?.ViewCurrent.SelectedColumnsIDs());
                },
                _ => DocumentPage?.ViewCurrent.HaveAvailableColumns() ?? false);

            // Hands the picker to the base class so it can apply the column selection the base
            // keeps.
            ApplySharedColumnSelection(_columnSelectMulti);
            // If the grid holds a block selection the action starts limited to that selection;
            // otherwise it starts on the whole document. This overrides the scope read from
            // settings.
            _editScopeApply = GridView.Selection.IsBlock()
                                  ? EditScope.Selection
                                  : EditScope.Document;
        }

        //=====================================================================
        /// <summary>
        /// Dispose
        /// </summary>
        //=====================================================================
        protected override void DisposeObject()
        {
            // Tears down what the constructor set up (command, event handler, source columns)
            // before the base class disposes.
            _columnSelectMulti.CommandSyncColumns = null;
            _columnSelectMulti.ViewColumnsSelected.CollectionChanged -= ViewColumnsSelected_CollectionChanged;
            _columnSelectMulti.SourceColumns = null;

            base.DisposeObject();
        }

        //=====================================================================
        /// <summary>
        /// Title
        /// </summary>
        //=====================================================================
        public override string Title
        {
            get
            {
                return "Delete Duplicate Rows";
            }
        }

        //=====================================================================
        /// <summary>
        /// Columns
        /// </summary>
        //=====================================================================
        public ColumnSelectMultiControlModel ColumnsSelect
        {
            get
            {
                return _columnSelectMulti;
            }
        }

        //=====================================================================
        /// <summary>
        /// Apply scope
        /// </summary>
        //=====================================================================
        public EditScope ApplyScope
        {
            get
            {
                return _editScopeApply;
            }
            set
            {
                // SetAndNotify stores the value and raises change notification so bound controls
                // update; the setters below work the same way.
                this.SetAndNotify(ref _editScopeApply, value);
            }
        }

        //=====================================================================
        /// <summary>
        /// Keep row mode
        /// </summary>
        //=====================================================================
        public RowPreservation KeepRow
        {
            get
            {
                return _keepRow;
            }
            set
            {
                this.SetAndNotify(ref _keepRow, value);
            }
        }

        //=====================================================================
        /// <summary>
        /// Match case
        /// </summary>
        //=====================================================================
        public bool MatchCase
        {
            get
            {
                return _matchCase;
            }
            set
            {
                this.SetAndNotify(ref _matchCase, value);
            }
        }

        //=====================================================================
        /// <summary>
        /// Ignore symbols
        /// </summary>
        //=====================================================================
        public bool IgnoreSymbols
        {
            get
            {
                return _ignoreSymbols;
            }
            set
            {
                this.SetAndNotify(ref _ignoreSymbols, value);
            }
        }

        //=====================================================================
        /// <summary>
        /// Action execute
        /// </summary>
        //=====================================================================
        protected override void PANEL_ActionExecute(object objParam)
        {
            // The key columns are copied into an array before the page check; with no page, no
            // command is started.
            IPageData? page = DocumentPage;
            Column[] columns = _columnSelectMulti.ViewColumnsSelected.GetAllItems()
                                                 .ToArray();
            if (page == null)
            {
                return;
            }

            // The command gets the option values as they are at this moment; since they are enums
            // and bools, later edits in the panel do not change a command already started.
            page.StartCommandAction(
                new CmdActionRowsDeleteDuplicate()
                {
                    ApplyScope = _editScopeApply,
                    KeepRow = _keepRow,
                    MatchCase = _matchCase,
                    IgnoreSymbols = _ignoreSymbols
                },
                columns);
        }

        //=====================================================================
        /// <summary>
        /// Action can execute
        /// </summary>
        //=====================================================================
        protected override bool PANEL_CanExecute(object objParam)
        {
            // Three checks run in order: the page must be able to run commands, at least one key
            // column must be chosen, and the command type itself must accept the page's action
            // context.
            if (DocumentPage.CanExecute() == false)
            {
                return false;
            }

            // With no key columns there is nothing to compare rows on, so the action stays
            // disabled.
            if (_columnSelectMulti.ViewColumnsSelected.Count <= 0)
            {
                return false;
            }

            return CmdActionRowsDeleteDuplicate.CanExecute(DocumentPage.ActionContext, objParam);
        }

        //---------------------------------------------------------------------
        //=====================================================================
        /// <summary>
        /// Event Handler
        /// </summary>
        //=====================================================================
        private void ViewColumnsSelected_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
        }

        //=====================================================================
        /// <summary>
        /// Background update trigger
        /// </summary>
        //=====================================================================
        public override void OnBackgroundUpdate(bool active)
        {
            // While a background update is active the picker holds back its updates; when it ends
            // they are released.
            if (active)
            {
                _columnSelectMulti.UpdatesHold();
            }
            else
            {
                _columnSelectMulti.UpdatesRelease();
            }
        }

        //=====================================================================
        /// <summary>
        /// Save settings
        /// </summary>
        //=====================================================================
        public override void SaveSettings()
        {
            // The public override only forwards to SettingsSave, which does the writing.
            SettingsSave();
        }

        //---------------------------------------------------------------------
        //=====================================================================
        /// <summary>
        /// Settings Load
        /// </summary>
        //=====================================================================
        private void SettingsLoad()
        {
            // Each GetValue call falls back to the given default when the key is absent. The keys
            // must match the ones written in SettingsSave, or saved values will not be read back.
            _editScopeApply = this.ViewSettings.GetValue("EditScope", EditScope.Document);
            _keepRow = this.ViewSettings.GetValue("KeepRow", RowPreservation.First);
            _matchCase = this.ViewSettings.GetValue("MatchCase", false);
            _ignoreSymbols = this.ViewSettings.GetValue("IgnoreSymbols", false);
        }

        //=====================================================================
        /// <summary>
        /// Settings Save
        /// </summary>
        //=====================================================================
        private void SettingsSave()
        {
            // Writes the same four keys that SettingsLoad reads. The scope saved is the current
            // one, so a scope the constructor chose from the grid selection gets stored if the
            // user never changed it.
            this.ViewSettings["EditScope"] = _editScopeApply;
            this.ViewSettings["KeepRow"] = _keepRow;
            this.ViewSettings["MatchCase"] = _matchCase;
            this.ViewSettings["IgnoreSymbols"] = _ignoreSymbols;
        }
        #endregion
    }
}
