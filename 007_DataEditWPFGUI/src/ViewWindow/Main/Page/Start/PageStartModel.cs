/*
 * Holds the state and commands for the home page, which shows pinned document locations and pinned
 * files next to the recent lists owned by the parent page container. The pinned lists are loaded
 * from user settings the first time any pinned property is read. They are written back after each
 * pin, delete or reorder, and again on dispose. Commands receive an MRUEntry as parameter. Pinning
 * moves an entry from the container's recent lists into the matching pinned list, and the reorder
 * commands shift an entry one place within whichever pinned list holds it.
 */
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.FileCollection;
using WelmeLio.Core.WPFGUI.Common;
using WelmeLio.Core.WPFGUI.SettingsSpecialised;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using DataEdit.Engine.Document.Constant;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Start
{
    /// <summary>Implements <see cref="IPageStart"/></summary>
    public class PageStartModel : BaseComponentViewModel, IPageStart
    {
        /// <summary>
        /// Found by searching up the model parents; it is searched again whenever the parent
        /// changes and cleared on dispose.
        /// </summary>
        private IPageContainer _documentContainer;

        /// <summary>
        /// Stays null until PinnedEntries_Load runs. Load and save test only _pinDocumentFiles, so
        /// that field being null stands for "neither list loaded".
        /// </summary>
        private MRUFileCollection _pinDocumentLocations;
        private MRUFileCollection _pinDocumentFiles;

        public PageStartModel(IViewModel modelZone)
            : base(modelZone)
        {
            _documentContainer = ModelHelper.FindParent<IPageContainer>(this);
        }

        protected override void DisposeObject()
        {
            // Saving happens before the container reference is dropped. PinnedEntries_Save writes
            // nothing if the lists were never loaded.
            PinnedEntries_Save();

            _documentContainer = null;
            base.DisposeObject();
        }

        protected override void OnParentModelChanging()
        {
            base.OnParentModelChanging();
        }

        protected override void OnParentModelChanged()
        {
            // The container is searched again before the base notification runs, because the new
            // parent chain may lead to a different container.
            _documentContainer = ModelHelper.FindParent<IPageContainer>(this);
            base.OnParentModelChanged();
        }

        #region IPage

        public string Title => "Home";

        public string TitleExpanded => "Garridor Data Edit Home Page";

        public string Name => "#HOME";

        #endregion IPage

        #region IPage_Document

        public bool ShowClose => false;

        public bool DocumentLocked => false;

        public bool ClosePending => false;

        public StorageState? StorageStatus => null;

        #endregion IPage_Document

        #region IPageStart

        public IPageContainer DocumentContainer => _documentContainer;

        /// <summary>
        /// Each of these getters calls PinnedEntries_Load first, so the first binding read loads
        /// both lists and later reads skip the load.
        /// </summary>
        public MRUFileCollection DocumentPinnedLocations { get { PinnedEntries_Load(); return _pinDocumentLocations; } }
        public bool HavePinnedLocations { get { PinnedEntries_Load(); return _pinDocumentLocations.Count > 0; } }

        public MRUFileCollection DocumentPinnedFiles { get { PinnedEntries_Load(); return _pinDocumentFiles; } }
        public bool HavePinnedFiles { get { PinnedEntries_Load(); return _pinDocumentFiles.Count > 0; } }

        #endregion IPageStart

        #region commands

        private RelayCommand _relayCmdDeleteRecent;
        /// <summary>
        /// The command is created on first access and cached in the backing field. The same pattern
        /// is used for the commands below.
        /// </summary>
        public RelayCommand CommandDeleteRecent => _relayCmdDeleteRecent ?? ( _relayCmdDeleteRecent = new RelayCommand(ActionDeleteRecent, ActionCanDeleteRecent) );

        private RelayCommand _relayCmdDeletePinned;
        public RelayCommand CommandDeletePinned => _relayCmdDeletePinned ?? ( _relayCmdDeletePinned = new RelayCommand(ActionDeletePinned, ActionCanDeletePinned) );

        private RelayCommand _relayCmdPin;
        public RelayCommand CommandPinRecent => _relayCmdPin ?? ( _relayCmdPin = new RelayCommand(ActionPinRecent, ActionCanPinRecent) );

        private RelayCommand _relayCmdMoveUp;
        public RelayCommand CommandMoveUp => _relayCmdMoveUp ?? ( _relayCmdMoveUp = new RelayCommand(ActionMoveUp, ActionCanMoveUp) );

        private RelayCommand _relayCmdMoveDown;
        public RelayCommand CommandMoveDown => _relayCmdMoveDown ?? ( _relayCmdMoveDown = new RelayCommand(ActionMoveDown, ActionCanMoveDown) );

        private void ActionDeleteRecent(object objParams)
        {
            if ( objParams is MRUEntry entry )
            {
                // The entry is removed from both recent lists, since the parameter does not say
                // which list the clicked entry came from.
                DocumentContainer.DocumentMRULocations.Remove(entry);
                DocumentContainer.DocumentMRUFiles.Remove(entry);
            }
        }

        private bool ActionCanDeleteRecent(object objParam) => objParam is MRUEntry;

        private void ActionDeletePinned(object objParams)
        {
            if ( objParams is MRUEntry entry )
            {
                _pinDocumentLocations.Remove(entry);
                _pinDocumentFiles.Remove(entry);
                // The change is saved straight away, not only on dispose.
                PinnedEntries_Save();
            }
            // These notifications are raised even when the parameter is not an MRUEntry. The Have*
            // getters recount the lists, so the bound views refresh.
            RaisePropertyChanged(nameof(HavePinnedLocations));
            RaisePropertyChanged(nameof(HavePinnedFiles));
        }

        private bool ActionCanDeletePinned(object objParam) => objParam is MRUEntry;

        private void ActionPinRecent(object objParams)
        {
            if ( objParams is MRUEntry entry )
            {
                // Each recent list is checked on its own. An entry found in both is moved into
                // both pinned lists, and an entry found in neither changes nothing but is still
                // followed by a save.
                if ( DocumentContainer.DocumentMRULocations.Contains(entry) )
                {
                    DocumentContainer.DocumentMRULocations.Remove(entry);
                    _pinDocumentLocations.AddEntry(entry);
                }
                if ( DocumentContainer.DocumentMRUFiles.Contains(entry) )
                {
                    DocumentContainer.DocumentMRUFiles.Remove(entry);
                    _pinDocumentFiles.AddEntry(entry);
                }
                PinnedEntries_Save();
            }
            RaisePropertyChanged(nameof(HavePinnedLocations));
            RaisePropertyChanged(nameof(HavePinnedFiles));
        }

        private bool ActionCanPinRecent(object objParam) => objParam is MRUEntry;

        private void ActionMoveUp(object objParams)
        {
            if ( objParams is MRUEntry entry )
            {
                // IndexOf gives -1 for an entry not in this list, and 0 means it is already first.
                // Both cases are skipped by the index > 0 test. For example, index 2 moves to 1.
                int index = _pinDocumentLocations.IndexOf(entry);
                if ( index > 0 )
                {
                    _pinDocumentLocations.Move(index, index - 1);
                }
                index = _pinDocumentFiles.IndexOf(entry);
                if ( index > 0 )
                {
                    _pinDocumentFiles.Move(index, index - 1);
                }
                PinnedEntries_Save();
            }
        }

        /// <summary>
        /// Returns true when the entry can move up in at least one pinned list, matching
        /// ActionMoveUp, which tries both lists.
        /// </summary>
        private bool ActionCanMoveUp(object objParam)
        {
            if ( objParam is MRUEntry entry )
            {
                int index = _pinDocumentLocations.IndexOf(entry);
                if ( index != -1 && index > 0 )
                {
                    return true;
                }
                index = _pinDocumentFiles.IndexOf(entry);
                if ( index != -1 && index > 0 )
                {
                    return true;
                }
            }
            return false;
        }

        private void ActionMoveDown(object objParams)
        {
            if ( objParams is MRUEntry entry )
            {
                int index = _pinDocumentLocations.IndexOf(entry);
                // The entry moves only if it is present and not last. With Count 3, index 1 moves
                // to 2, while index 2 stays put.
                if ( index != -1 && index < _pinDocumentLocations.Count - 1 )
                {
                    _pinDocumentLocations.Move(index, index + 1);
                }
                index = _pinDocumentFiles.IndexOf(entry);
                if ( index != -1 && index < _pinDocumentFiles.Count - 1 )
                {
                    _pinDocumentFiles.Move(index, index + 1);
                }
                PinnedEntries_Save();
            }
        }

        /// <summary>
        /// Returns true when the entry can move down in at least one pinned list, using the same
        /// bounds as ActionMoveDown.
        /// </summary>
        private bool ActionCanMoveDown(object objParam)
        {
            if ( objParam is MRUEntry entry )
            {
                int index = _pinDocumentLocations.IndexOf(entry);
                if ( index != -1 && index < _pinDocumentLocations.Count - 1 )
                {
                    return true;
                }
                index = _pinDocumentFiles.IndexOf(entry);
                if ( index != -1 && index < _pinDocumentFiles.Count - 1 )
                {
                    return true;
                }
            }
            return false;
        }

        #endregion commands

        #region exposed methods

        /// <summary>
        /// Has no body, so activating the page changes no state.
        /// </summary>
        public void PageActivated()
        {
        }

        public void UpdateTitle()
        {
        }

        #endregion exposed methods

        public void ShowGuide()
        {
        }

        private void PinnedEntries_Load()
        {
            if ( _pinDocumentFiles == null )
            {
                // The settings service is located each time it is needed rather than kept in a
                // field.
                IAppFacilitiesService appFacilities = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

                // The capacity comes from "File/MaxRecentFiles", with 10 passed as the default
                // value. Both pinned lists share this capacity.
                int maxRecentFiles = appFacilities.UserSettings.GetValue<int>("File/MaxRecentFiles", 10);

                _pinDocumentLocations = new MRUFileCollection(maxRecentFiles);
                _pinDocumentFiles = new MRUFileCollection(maxRecentFiles);

                // The settings keys used here must match the ones in PinnedEntries_Save, or saved
                // pins would not be read back.
                General.FileListRead(appFacilities.UserSettings, "PinnedListLocation", _pinDocumentLocations);
                General.FileListRead(appFacilities.UserSettings, "PinnedListDocument", _pinDocumentFiles);
            }
        }

        private void PinnedEntries_Save()
        {
            // Skipping the write when nothing was loaded stops an unread page from overwriting the
            // stored pins with empty lists.
            if ( _pinDocumentFiles != null )
            {
                IAppFacilitiesService appFacilities = ApplicationInstance.Current.Services.Locate<IAppFacilitiesService>();

                // Writes under the same two keys that PinnedEntries_Load reads, passing "PIN" as
                // the extra argument for both lists.
                General.FileListWrite(appFacilities.UserSettings, "PinnedListLocation", "PIN", _pinDocumentLocations);
                General.FileListWrite(appFacilities.UserSettings, "PinnedListDocument", "PIN", _pinDocumentFiles);
            }
        }
    }
}
