/*
 * Lists the *.dataclean files in a chosen folder, filters them by search text, and opens the
 * selected one through a shared cache so it can be viewed, edited or applied to the document.
 * Setting CleanerRootPath rescans the folder, reloads the filtered view and picks the first item
 * if nothing is selected. Selecting an item closes any open editor and swaps the open handle, and
 * the handle setter in turn feeds the viewer model and CurrentCleaner. The clean and edit commands
 * act only on CurrentCleaner through DocumentContainer. The folder path is read from view settings
 * at construction and on LoadState, and written back on SaveState and disposal.
 */
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Interface;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model;
using WelmeLio.ApplicationCore.WPF.Helper;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using System.Linq;
using System;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataApp.Shared.WPFGUI.Model;
using DataEdit.WPFGUI.Constant;
using DataApp.Shared.Engine.DataClean;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.MVVM.Helper;
using DataEdit.Engine.Actions.Constant.Activity;
using WelmeLio.Core.WPFGUI.Messages;
using DataEdit.Engine.Actions.Direct.Macro;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect
{
    public class PanelActivityDataCleanerModel : BasePanelActivityModel
    {
        #region Fields

        /// <summary>
        /// Full paths of every matching file in the folder, unfiltered; FilteredList reads from it
        /// and never changes it.
        /// </summary>
        private readonly IList<string> _listCleaners;
        /// <summary>
        /// Filtered paths shown to the user, each wrapped in a DataCleanerItem by the factory
        /// passed in the constructor.
        /// </summary>
        private readonly BoundItemCollectionSelect<string, DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model.DataCleanerItem> _viewCleaners;
        private readonly IDataEditResourceService _sharedResource;
        private string _cleanerRootPath = string.Empty;
        private string _searchText;
        private DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model.DataCleanerItem _selectedCleaner;
        /// <summary>
        /// The handle held here is disposed by the CleanerHandle setter whenever it is replaced,
        /// including by null.
        /// </summary>
        private OpenCleanerHandle _cleanerHandle;
        private DataCleanRules _dataCleaner;

        private readonly ViewerCleanerModel _viewerCleanerModel;
        private EditScopeMulti _editScopeApply;

        #endregion

        #region Commands

        private RelayCommand _cmdCleanerOpenLocation;
        private RelayCommand _cmdCleanerRefresh;
        private RelayCommand _cmdClearSearch;
        private RelayCommand _cmdDataClean;
        private RelayCommand _cmdCleanerEdit;

        #endregion

        #region Constructors

        public PanelActivityDataCleanerModel(IDocumentView gridView) : base(gridView) 
        {
            EnvironmentHelper.InDesignMode();

            _listCleaners = new List<string>();
            _viewCleaners = new BoundItemCollectionSelect<string, DataCleanerItem>(rule => new DataCleanerItem(rule));
            _viewerCleanerModel = new ViewerCleanerModel();

            _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            // Runs last because it sets CleanerRootPath, whose setter uses _listCleaners and
            // _viewCleaners, so both must exist first.
            SettingsLoad();
        }
        #endregion

        #region Default: Get/Set

        public override bool ShowClose => true;

        public override string Title => "Cleaner Select";

        public override ActivityPanelType PanelType => ActivityPanelType.DataCleaner;

        public override int MinuminHeight => 220;

        public string CleanerRootPath
        {
            get => _cleanerRootPath;
            set
            {
                // Only a changed path triggers the rescan, so an empty stored path on first load
                // leaves the list as it is.
                if (!SetAndNotify(ref _cleanerRootPath, value)) return;

                // The order matters: rescan the disk, then filter that list, then pick a default
                // item from the filtered view.
                RefreshCleanerList();
                RefreshFilteredList();
                CheckSelection(0);
            }
        }

        public BoundItemCollectionSelect<string, DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model.DataCleanerItem> ViewCleaners => _viewCleaners;

        public DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Model.DataCleanerItem SelectedCleaner
        {
            get => _selectedCleaner;
            set
            {
                if (!SetAndNotify(ref _selectedCleaner, value)) return;

                DocumentContainer?.DataCleaner_EditorClose(true);

                // A null selection or a file that no longer exists sets the handle to null, which
                // also clears CurrentCleaner.
                if (_selectedCleaner is { } && File.Exists(_selectedCleaner.FileName))
                {
                    var resource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
                    // Opens through the shared cache keyed by file name, passing a loader that
                    // reads the rules from that file; if the service or cache is missing the
                    // handle becomes null.
                    CleanerHandle= resource?.OpenCleanerCache?.Open(_selectedCleaner.FileName, () => DataCleanRules.FromFile(_selectedCleaner.FileName));
                }
                else CleanerHandle = null;
            }
        }

        public OpenCleanerHandle CleanerHandle
        {
            get => _cleanerHandle;
            set
            {
                // Without this check, assigning the current handle again would dispose it and then
                // keep the disposed instance.
                if (Equals(_cleanerHandle, value)) return;

                _cleanerHandle?.Dispose();
                _cleanerHandle = null;

                _cleanerHandle = value;

                _viewerCleanerModel.CleanerHandle = _cleanerHandle;
                // CurrentCleaner follows the handle, so a null handle gives a null cleaner and
                // disables the clean and edit commands.
                CurrentCleaner = _cleanerHandle?.DataCleaner;

                RaisePropertyChanged(nameof(CleanerHandle));
            }
        }

        public DataCleanRules CurrentCleaner
        {
            get => _dataCleaner;
            private set => SetAndNotify(ref _dataCleaner, value);
        }
        public ViewerCleanerModel CleanerViewer => _viewerCleanerModel;

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (!SetAndNotify(ref _searchText, value)) return;

                RefreshFilteredList();
                CheckSelection(0);
            }
        }

        public EditScopeMulti ApplyScope
        {
            get => _editScopeApply;
            set => SetAndNotify(ref _editScopeApply, value);
        }
        #endregion

        #region Default: Command

        public ICommand CommandCleanerOpen => _cmdCleanerOpenLocation ??= new RelayCommand(ActionCleanerOpenLocation, CanCleanerOpenLocation);

        public ICommand CommandCleanerRefresh => _cmdCleanerRefresh ??= new RelayCommand(ActionCleanerRefresh, CanCleanerRefresh);

        public ICommand CommandClearSearch => _cmdClearSearch ??= new RelayCommand(ActionClearSearch, CanClearSearch);

        #region Data Clean

        public ICommand CommandDataClean => _cmdDataClean ??= new RelayCommand(ActionDataClean, CanDataClean);

        public ICommand CommandCleanerEdit => _cmdCleanerEdit ??= new RelayCommand(ActionCleanerEdit, CanCleanerEdit);

        /// <summary>
        /// Reads and fills the same _cmdDataClean field as CommandDataClean, so both properties
        /// return one shared RelayCommand instance.
        /// </summary>
        public override ICommand CommandUpdateAll => _cmdDataClean ??= new RelayCommand(ActionDataClean, CanDataClean);

        public override ICommand CommandRefresh => null;

        #endregion

        #endregion

        #region Action

        private void ActionClearSearch(object obj)
        {
            // Goes through the setter so the list is refiltered and a default item is selected.
            SearchText = null;
        }

        private bool CanClearSearch(object obj)
        {
            return _searchText is { Length: > 0 };
        }

        private void ActionCleanerOpenLocation(object objParams)
        {
            var requestOpen = new MsgShowOpenFolder
            {
                Description = @"Open Data Cleaner",
                SelectedPath = AppFacilities.CheckLocation(CleanerRootPath, "Application/LastFolderOpened", Environment.SpecialFolder.Personal),
            };
            // Stops when no handler took the message or the user cancelled the folder dialog.
            if (!ApplicationInstance.Current.Mediator.SendOne(this, requestOpen) || !requestOpen.Proceed) return;

            // The folder is remembered before it is assigned; the assignment then rescans and
            // refilters.
            AppFacilities.UpdateLastLocation("Application/LastFolderOpened", requestOpen.SelectedPath);
            CleanerRootPath = requestOpen.SelectedPath;
        }

        private bool CanCleanerOpenLocation(object objParams)
        {
            return true;
        }

        private void ActionCleanerRefresh(object objParams)
        {
            RefreshCleanerList();
            RefreshFilteredList();
            CheckSelection(0);
        }

        private bool CanCleanerRefresh(object objParams)
        {
            return Directory.Exists(_cleanerRootPath);
        }

        #region Data Clean

        private void ActionDataClean(object objParam)
        {
            // CanDataClean normally blocks this, but the guard also covers a direct call while no
            // cleaner is loaded.
            if (_dataCleaner == null) return;
            DocumentContainer?.DataCleaner_Run(_dataCleaner, _editScopeApply);
        }

        private bool CanDataClean(object objParam)
        {
            if (_dataCleaner == null) return false;
            // Beyond having a cleaner, CmdActionApplyCleaner decides against the current page's
            // action context.
            return CmdActionApplyCleaner.CanExecute(DocumentPage?.ActionContext, objParam);
        }

        private void ActionCleanerEdit(object objParams)
        {
            // The editor receives CleanerHandle.Clone() rather than the handle this panel disposes
            // on reselection; CanCleanerEdit requires a non-null cleaner, which only comes from a
            // non-null handle.
            DocumentContainer?.DataCleaner_EditorOpen(CleanerHandle.Clone());

            // The file is recorded as the last utility location only when the cleaner reports
            // CanAutoSave.
            if (_dataCleaner.CanAutoSave) AppFacilities.UpdateLastLocation("Application/LastUtilityOpened", _dataCleaner.FileName);
        }

        private bool CanCleanerEdit(object objParams)
        {
            if (_dataCleaner == null) return false;
            if (DocumentContainer == null) return false;

            // Editing is allowed only while no cleaner editor is already visible.
            return !DocumentContainer.DataCleaner_EditorVisible();
        }

        #endregion

        #endregion

        #region DisposeObject

        protected override void DisposeObject()
        {
            // Clearing the selection runs the setters, which close the editor and dispose the open
            // handle, before the settings are saved.
            SelectedCleaner = null;

            SettingsSave();

            EnvironmentHelper.InDesignMode();
            base.DisposeObject();
        }

        #endregion

        #region Helper: Toolbar

        public override void SaveState()
        {
            SettingsSave();
        }

        public override void LoadState()
        {
            SettingsLoad();
        }

        #endregion

        #region Helper
        
        private void CheckSelection(int intPosition)
        {
            // Check if something is selected
            if (_viewCleaners == null) return;
            // Acts only when nothing is selected and the view has at least one item.
            if (_viewCleaners.SelectedCount != 0 || _viewCleaners.Count <= 0) return;

            // Clamps the position to the last index; with 3 items and position 5 the item at index
            // 2 is selected.
            intPosition = Math.Min(intPosition, _viewCleaners.Count - 1);
            _viewCleaners[intPosition].IsSelected = true;
        }

        private void RefreshCleanerList()
        {
            // Cleared first so a missing folder leaves an empty list rather than the previous
            // folder's files.
            _listCleaners.Clear();

            if (!Directory.Exists(_cleanerRootPath)) return;
            {
                // Only the top folder is searched, and full paths are stored.
                foreach (var file in Directory.EnumerateFiles(_cleanerRootPath, "*.dataclean", SearchOption.TopDirectoryOnly)) _listCleaners.Add(file);
            }
        }

        private void RefreshFilteredList()
        {
            // The selected file name is captured before Load replaces the items, then reselected
            // by that name after the reload.
            var selected = SelectedCleaner?.FileName;
            _viewCleaners.Load(FilteredList());

            if (!string.IsNullOrEmpty(selected))
                _viewCleaners.SetSelectedItem(selected);
        }

        private IEnumerable<string> FilteredList()
        {
            // The search text is turned into a wildcard once and then matched against each name
            // without folder or extension.
            var wildCard = _searchText.MakeOpenWildcard();

            // Yields lazily in directory enumeration order; it is consumed by the Load call in
            // RefreshFilteredList.
            for (int i = 0; i < _listCleaners.Count; i++)
            {
                // Search for a particular word
                if (Path.GetFileNameWithoutExtension(_listCleaners[i])
                    .IsWildcardMatch(wildCard, true)) yield return _listCleaners[i];
            }
        }

        #endregion

        #region Persisted Settings

        private void SettingsLoad()
        {
            // Falls back to an empty path when nothing is stored; assigning through the property
            // triggers the full refresh.
            CleanerRootPath = ViewSettings.GetValue("RootPath", string.Empty);
        }
        private void SettingsSave()
        {
            ViewSettings["RootPath"] = _cleanerRootPath;
        }

        #endregion
    }
}
