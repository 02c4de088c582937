/*
 * Runs the navigation super-panel: a list of open documents filtered by search text, and a tree of
 * file-system locations kept in a JSON file between sessions. The constructor loads the saved
 * locations, pairs them with a view collection of LocationItem entries, and rebuilds the document
 * list whenever the container's pages change. Changing SearchText rebuilds the wildcard, drops the
 * cached file filter and restarts every location fetch. Fetch, move and delete work runs on a
 * shared background processor. Each started operation's tracker goes into _setTrackers, and a
 * completion is applied on the UI thread only if its tracker is still in that set, so
 * CancelAllBackground also discards late results. Disposal cancels pending work, then saves the
 * locations.
 */
using DataEdit.Engine.DataLocation.Actions;
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.Location;
using DataEdit.Engine.DataLocation.Location.Implimentation;
using DataEdit.Engine.DataLocation.Location.Interface;
using DataEdit.Engine.DataLocation.LocationFilter;
using DataApp.Shared.Engine.FormatList.Helper;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Constants;
using DataEdit.WPFGUI.ViewWindow.Main.Model.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Mapper;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModelList;
using WelmeLio.Core.MVVM.ViewModelList.Embellisher;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Constant;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper
{
    /// <summary>
    /// Model for the navigation panel, built over the zone view model that the constructor hands to
    /// the base class.
    /// </summary>
    public class PanelNavigationModel : BasePanelSuperModel
    {
        /// <summary>
        /// Located once in the constructor and set to null on dispose. It supplies the document
        /// enumeration for the filtered list, and it opens and shows document windows.
        /// </summary>
        private IDataEditWindowManagerService _dataEditWindowManager;
        
        /// <summary>
        /// Rebuilt as a whole by RefreshDocumentList from the filtered page enumeration, with each
        /// page wrapped in a PageItem.
        /// </summary>
        private readonly BoundItemCollectionSelect<IPage, PageItem> _openPages;
        private string _searchText;
        /// <summary>
        /// Derived from _searchText by MakeOpenWildcard. It is matched against page titles and also
        /// becomes the name part of every pattern in _fileFilter.
        /// </summary>
        private string _wildCard;
        /// <summary>
        /// Built lazily by CheckFileFilter. Null means the filter is rebuilt before the next fetch,
        /// which is how a new search wildcard reaches the file patterns.
        /// </summary>
        private FilterAcceptReject _fileFilter;

        /// <summary>
        /// Model list of locations, loaded from the JSON file in the constructor and written back
        /// in DisposeObject.
        /// </summary>
        private readonly LocationCollection _locations;
        /// <summary>
        /// Location_Find returns an index into this view collection, and Location_Open uses that
        /// index on _locations, so both collections must hold the same locations in the same order.
        /// </summary>
        private readonly LocationItemCollection _locationsView;
        /// <summary>
        /// Keeps _locationsView in step with _locations. ActionLocationClose therefore removes only
        /// from the model collection.
        /// </summary>
        private ObservableToBoundAdaptor<ILocation, LocationItem> _locationsViewSyncAdaptor;

        #region Commands

        private RelayCommand _cmdCloseNavigation;
        private RelayCommand _cmdClearSearch;

        private RelayCommand _cmdShowPage;
        private RelayCommand _cmdDocumentOpen;

        private RelayCommand _cmdLocationClose;
        private RelayCommand _cmdLocationRefresh;
        private RelayCommand _cmdLocationReveal;
        private RelayCommand _cmdLocationCopyPath;
        private RelayCommand _cmdLocationCopyPathRelative;
        private RelayCommand _cmdLocationRename;
        private RelayCommand _cmdLocationRenameSave;
        private RelayCommand _cmdLocationRenameCancel;
        private RelayCommand _cmdLocationDelete;
        #endregion
        /// <summary>
        /// Tracks background operations that are still pending. A completion whose tracker has been
        /// removed from this set is ignored.
        /// </summary>
        private readonly HashSet<ITracker> _setTrackers = new HashSet<ITracker>();
        /// <summary>
        /// Used as a one-shot debounce. FlagLocationRefresh enables it, and the tick disables it
        /// before doing any work, so several flags raised within 50 ms lead to one refresh pass.
        /// </summary>
        private readonly DispatcherTimer _timerUpdate = new DispatcherTimer();

        
        public PanelNavigationModel(IViewModel modelZone)
            : base(modelZone)
        {
            _dataEditWindowManager = ApplicationInstance.Current.Services.Locate<IDataEditWindowManagerService>();
            
            _openPages = new BoundItemCollectionSelect<IPage, PageItem>(x => new PageItem(x));
            // Derives the wildcard from whatever _searchText holds at construction, so the
            // filtered document list and any early file filter start from a defined value.
            _wildCard = _searchText.MakeOpenWildcard();

            
            //File Locations
            _locations = Location_FromFile();
            _locationsView = new LocationItemCollection(this, x => new LocationItem(x));
            // Built after both collections exist, so the view is filled from the locations that
            // were just loaded.
            _locationsViewSyncAdaptor = new ObservableToBoundAdaptor<ILocation, LocationItem>(_locations, _locationsView, true);
            _locationsView.CollectionChanged += _locationsView_CollectionChanged;

            // Subscribes before the first RefreshDocumentList. Pages added after this point
            // trigger a rebuild through OpenDocuments_CollectionChanged.
            DocumentContainer.Pages.CollectionChanged += OpenDocuments_CollectionChanged;
            RefreshDocumentList();
            // The timer is wired only outside the designer. It starts disabled and runs only once
            // FlagLocationRefresh is called.
            if (!EnvironmentHelper.InDesignMode())
            {
                _timerUpdate.Tick += _timerUpdate_Tick;
                _timerUpdate.Interval = TimeSpan.FromMilliseconds(50);
                _timerUpdate.IsEnabled = false;
            }
        }



        protected override void DisposeObject()
        {
            // Pending trackers are cancelled and the set is cleared first, so no completion queued
            // on the dispatcher can touch the collections that are torn down below.
            CancelAllBackground();
            DocumentContainer.Pages.CollectionChanged -= OpenDocuments_CollectionChanged;
            _locationsView.CollectionChanged -= _locationsView_CollectionChanged;
            // Saves before the Clear below. Reversing these two lines would write an empty
            // location list to the file.
            Location_ToFile(_locations);
            _locations.Clear();

            _locationsViewSyncAdaptor?.Dispose();
            _locationsViewSyncAdaptor = null;

            if (!EnvironmentHelper.InDesignMode())
            {
                _timerUpdate.Tick -= _timerUpdate_Tick;
                _timerUpdate.IsEnabled = false;
            }
            _dataEditWindowManager = null;
            base.DisposeObject();
        }







        #region Open Documents
        public BoundItemCollectionSelect<IPage, PageItem> OpenDocuments => _openPages;
        public string SearchText
        {
            get { return _searchText; }
            set {
                // The wildcard, filter and both lists are refreshed only when SetAndNotify reports
                // a changed value.
                if (SetAndNotify(ref _searchText, value))
                {
                    _wildCard = _searchText.MakeOpenWildcard();
                    // The cached filter embeds the old wildcard in each pattern, so it is dropped
                    // and CheckFileFilter rebuilds it on the next fetch.
                    _fileFilter = null;
                    RefreshDocumentList();
                    // Cancels in-flight fetches and restarts them for every location, as a
                    // whole-tree search when text is present.
                    RefreshLocationList();
                }
            }
        }

        #endregion


        public LocationItemCollection Locations => _locationsView;
        /// <summary>
        /// Open a folder (location) and expand it in the tree
        /// </summary>
        public bool Location_Open(string rootPath)
        {
            var blnAdded = false;
            try
            {
                // A null, empty or missing directory fails this test, and the method returns false
                // without any message.
                if (Directory.Exists(rootPath))
                {
                    var index = Location_Find<ILocation>(rootPath);
                    ILocation location = null;
                    if (index == -1)
                    {
                        location = new FileSystemLocation(rootPath);
                        index = _locations.Add(location);
                        blnAdded = true;
                    }
                    else
                    {
                        // Valid only because the view and model lists share indices.
                        location = _locations[index];
                    }

                    //Expand this folder in the tree
                    foreach(var locationView in _locationsView)
                    {
                        locationView.Expanded = (locationView.Location == location);
                    }
                }    
            }
            catch(Exception ex)
            {
                // Failures are logged and shown to the user through the mediator instead of being
                // thrown to the caller.
                var msg = new MsgShowMessage()
                {
                    IconType = MessageIconType.Error,
                    Name = "Open Error",
                    Message = $"The following error occurred opening the Location: '{ex.Message}'."
                };
                AppLog.Output.WriteError("Open Location Error", ex);
                ApplicationInstance.Current.Mediator.SendOne(this, msg);
            }

            return blnAdded;
        }
        internal void FlagLocationRefresh()
        {
            // Only arms the timer. The actual refetch of changed folders happens in
            // _timerUpdate_Tick.
            _timerUpdate.IsEnabled = true;
        }
        internal void CancelEdit() {
            // Ends any rename in progress on every location.
            foreach(var location in Locations)
                location.CancelEdit();
        }
        #region Commands

        /// <summary>
        /// Each command is created on first access and then cached in its field.
        /// </summary>
        public ICommand CommandCloseNavigation => _cmdCloseNavigation ?? (
            _cmdCloseNavigation = new RelayCommand(ActionCloseNavigation, CanCloseNavigation));
        private void ActionCloseNavigation(object obj)
        {
            // Closing the panel is done by clearing the container's super-panel type.
            DocumentContainer.SuperPanelType = SuperPanelType.None;
        }
        private bool CanCloseNavigation(object obj)
        {
            return (true);
        }


        public ICommand CommandClearSearch => _cmdClearSearch ?? (
           _cmdClearSearch = new RelayCommand(ActionClearSearch, CanClearSearch));
        private void ActionClearSearch(object obj)
        {
            // Clears through the property, not the field, so the setter's refresh of both lists
            // runs.
            SearchText = null;
        }
        private bool CanClearSearch(object obj)
        {
            return !string.IsNullOrEmpty(_searchText);
        }



        public ICommand CommandShowPage => _cmdShowPage ?? (
            _cmdShowPage = new RelayCommand(ActionShowPage, CanShowPage));
        private void ActionShowPage(object obj)
        {
            var pageItem = obj as PageItem;
            // CanShowPage enables this only for a PageItem, so the page passed on comes from the
            // clicked item.
            _dataEditWindowManager.ShowDocumentWindow(pageItem?.Page);
        }
        private bool CanShowPage(object obj)
        {
            return (obj is PageItem);
        }

        public ICommand CommandDocumentOpen => _cmdDocumentOpen ?? (
            _cmdDocumentOpen = new RelayCommand(ActionDocumentOpen, CanDocumentOpen));
        private void ActionDocumentOpen(object objParams)
        {
            var treeFile = objParams as StoreTreeFile;
            // Passing true makes the path the location root combined with the node's FullName.
            var filePath = TreeFile_ToPath(treeFile, true);
            _dataEditWindowManager.OpenDocument(filePath);
        }
        private bool CanDocumentOpen(object objParams)
        {
            return objParams is StoreTreeFile;
        }


        public ICommand CommandLocationClose => _cmdLocationClose ?? (
            _cmdLocationClose = new RelayCommand(ActionLocationClose, CanLocationClose));
        private void ActionLocationClose(object obj)
        {
            var locationItem = obj as LocationItem;
            if (locationItem != null)
                _locations.Remove(locationItem.Location);
        }
        private bool CanLocationClose(object obj)
        {
            return (obj is LocationItem);
        }



        public ICommand CommandLocationRefresh => _cmdLocationRefresh ?? (
            _cmdLocationRefresh = new RelayCommand(ActionLocationRefresh, CanLocationRefresh));
        /// <summary>
        /// A LocationItem is refreshed from its root, because folderPath stays empty. A tree node
        /// is resolved to its owning location: a directory node is fetched at its FullName, and a
        /// file node at its FullPath.
        /// </summary>
        private void ActionLocationRefresh(object obj)
        {
            var locationItem = obj as LocationItem;
            var folderPath = string.Empty;
            if (locationItem == null)
            {
                var treeFile = obj as StoreTreeFile;
                if (treeFile != null)
                {
                    locationItem = TreeFile_ToLocation(treeFile);
                    if (treeFile.IsDirectory)
                        folderPath = treeFile.FullName;
                    else
                        folderPath = treeFile.FullPath;
                }
            }
            // A node that belongs to no location resolves to null, and nothing is fetched.
            if (locationItem != null)
            {
                StartFetchItems(locationItem, folderPath);
            }
        }
        private bool CanLocationRefresh(object obj)
        {
            return (obj is LocationItem) || (obj is StoreTreeFile);
        }


        public ICommand CommandLocationReveal => _cmdLocationReveal ?? (
            _cmdLocationReveal = new RelayCommand(ActionLocationReveal, CanLocationReveal));
        /// <summary>
        /// Each parameter shape is checked separately. A string opens that folder, a directory node
        /// opens its absolute folder, and a file node is shown through MsgShowFile with its
        /// absolute path.
        /// </summary>
        private void ActionLocationReveal(object obj)
        {
            //Open root path from Location
            var rootPath = obj as string;
            if(!string.IsNullOrEmpty(rootPath))
            {
                ApplicationInstance.Current.Mediator.SendOne(this,
                    new MsgOpenFolder(rootPath));
            }

            //Open directory in the tree
            var treeFolder = obj as StoreTreeDirectory;
            if(treeFolder!=null)
            {
                var folderPath = TreeFile_ToPath(treeFolder, true);
                ApplicationInstance.Current.Mediator.SendOne(this,
                    new MsgOpenFolder(folderPath));
            }

            //Open the file in the tree
            var treeFile = obj as StoreTreeFile;
            if(treeFile!=null)
            {
                var filePath = TreeFile_ToPath(treeFile, true);
                ApplicationInstance.Current.Mediator.SendOne(this,
                    new MsgShowFile(filePath));
            }
                
        }
        private bool CanLocationReveal(object obj)
        {
            //Open root path from Location
            var rootPath = obj as string;
            // A string parameter is allowed only when it names an existing directory.
            if (!string.IsNullOrEmpty(rootPath))
            {
                return Directory.Exists(rootPath);
            }

            //Open directory in the tree
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                // Passing false combines the location root with FullPath. A node outside every
                // location gives an empty path, and the command is disabled.
                var folderPath = TreeFile_ToPath(treeFile, false);
                if (string.IsNullOrEmpty(folderPath))
                    return (false);
                return (Directory.Exists(folderPath));
            }

            return (false);
        }


        public ICommand CommandLocationCopyPath => _cmdLocationCopyPath ?? (
            _cmdLocationCopyPath = new RelayCommand(ActionLocationCopyPath, CanLocationCopyPath));
        /// <summary>
        /// A LocationItem copies its root path and a tree node copies its absolute path. Any other
        /// parameter copies an empty string.
        /// </summary>
        private void ActionLocationCopyPath(object obj)
        {
            var locationItem = obj as LocationItem;
            var folderPath = string.Empty;
            if (locationItem == null)
            {
                var treeFile = obj as StoreTreeFile;
                if (treeFile != null)
                {
                    folderPath = TreeFile_ToPath(treeFile, true);
                }
            }
            else
                folderPath = locationItem.Location.RootPath;

            ClipboardHelper.SetText(folderPath);
        }
        private bool CanLocationCopyPath(object obj)
        {
            return (obj is LocationItem) || (obj is StoreTreeFile);
        }

        public ICommand CommandLocationCopyPathRelative => _cmdLocationCopyPathRelative ?? (
            _cmdLocationCopyPathRelative = new RelayCommand(ActionLocationCopyPathRelative, CanLocationCopyPathRelative));
        private void ActionLocationCopyPathRelative(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                // FullName is used without the location root, so the copied path is relative to
                // the location.
                var folderPath = treeFile.FullName;
                ClipboardHelper.SetText(folderPath);
            }
        }
        private bool CanLocationCopyPathRelative(object obj)
        {
            return (obj is StoreTreeFile);
        }

        public ICommand CommandLocationRename => _cmdLocationRename ?? (
            _cmdLocationRename = new RelayCommand(ActionLocationRename, CanLocationRename));
        private void ActionLocationRename(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                // Only switches the node into edit mode. The new name is committed by
                // CommandLocationRenameSave.
                treeFile.IsEditing = true;
            }
        }
        private bool CanLocationRename(object obj)
        {
            return (obj is StoreTreeFile);
        }

        public ICommand CommandLocationRenameSave => _cmdLocationRenameSave ?? (
            _cmdLocationRenameSave = new RelayCommand(ActionLocationRenameSave, CanLocationRenameSave));
        private void ActionLocationRenameSave(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                var locationItem = TreeFile_ToLocation(treeFile);
                if (locationItem != null)
                {
                    // The edited name is read from the owning LocationItem, not from the node.
                    var fileNameNew = locationItem.NameEditing;
                    // Renaming is done as a background move from the node's current FullName to
                    // the path that MakeRenamePath builds from the new name.
                    StartMoveItem(locationItem, 
                        treeFile.FullName, treeFile.MakeRenamePath(fileNameNew), 
                        treeFile.IsDirectory);
                }
            }
        }
        private bool CanLocationRenameSave(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                var locationItem = TreeFile_ToLocation(treeFile);
                if (locationItem != null)
                {
                    var fileNameNew = locationItem.NameEditing;
                    if (string.IsNullOrEmpty(fileNameNew))
                        return (false);
                    // The comparison is ordinal and case-sensitive, so renaming "a.json" to
                    // "A.json" is still enabled.
                    if (string.Equals(fileNameNew, treeFile.Name))
                        return (false);
                    return (true);
                }
            }

            // Disabled for non-nodes, for nodes outside any location, for an empty name and for an
            // unchanged name.
            return (false);
        }

        public ICommand CommandLocationRenameCancel => _cmdLocationRenameCancel ?? (
            _cmdLocationRenameCancel = new RelayCommand(ActionLocationRenameCancel, CanLocationRenameCancel));
        private void ActionLocationRenameCancel(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                var locationItem = TreeFile_ToLocation(treeFile);
                if (locationItem != null)
                {
                    locationItem.CancelEdit();
                }
            }
        }
        private bool CanLocationRenameCancel(object obj)
        {
            // Always enabled. The action does nothing unless the parameter is a node that belongs
            // to a location.
            return (true);
        }

        public ICommand CommandLocationDelete => _cmdLocationDelete ?? (
            _cmdLocationDelete = new RelayCommand(ActionLocationDelete, CanLocationDelete));
        private void ActionLocationDelete(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                var locationItem = TreeFile_ToLocation(treeFile);
                if (locationItem != null)
                {
                    // A single name goes in both the confirmation list and the delete request. It
                    // is relative to the location, being the node's FullName.
                    string[] names = new string[] { treeFile.FullName };
                    var msg = new MsgActionConfirmMultiple()
                    {
                        Name = "Confirm Delete",
                        Message = $"Are you sure you want to delete these items?",
                        Items = names
                    };
                    ApplicationInstance.Current.Mediator.SendOne(this, msg);
                    // Proceed is read as soon as SendOne returns, so the answer must already be
                    // set by the handler of the confirmation message.
                    if (msg.Proceed)
                    {
                        // A directory name goes in the folder list and a file name in the file
                        // list; the other list is passed as null.
                        if (treeFile.IsDirectory)
                            StartDeleteItems(locationItem, null, names);
                        else
                            StartDeleteItems(locationItem, names, null);
                    }                        
                }
            }
        }
        private bool CanLocationDelete(object obj)
        {
            var treeFile = obj as StoreTreeFile;
            if (treeFile != null)
            {
                return (true);
            }
            return (false);
        }
        #endregion
        #region Event Handlers

        private void _timerUpdate_Tick(object sender, EventArgs e)
        {
            // Disabled first so the timer fires once per flag. A FlagLocationRefresh raised during
            // this pass arms it again.
            _timerUpdate.IsEnabled = false;
            foreach(var locationView in _locationsView)
            {
                // Each changed folder reported by a location gets its own fetch. A null result
                // means that location has nothing to refresh.
                var changedFolders = locationView.GetChangedFolders();
                if(changedFolders!=null)
                {
                    foreach(var changedFolder in changedFolders)
                        StartFetchItems(locationView, changedFolder);
                }
            }
        }
        private void _locationsView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        private void OpenDocuments_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the container's pages rebuilds the filtered document list from
            // scratch.
            RefreshDocumentList();
        }
        #endregion
        #region Background

        /// <summary>
        /// Fetches a location's whole tree through the current file filter. RefreshLocationList
        /// uses it while search text is present.
        /// </summary>
        internal void StartFetchTree(LocationItem locationItem, string rootPath)
        {
            if (locationItem == null)
                return;
            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            CheckFileFilter();
            var fetchParms = new FetchTreeParams()
            {
                Location = locationItem.Location,
                RootPath = rootPath,
                Filter = _fileFilter
            };
            // The tracker is registered in the set before any completion can be applied, since the
            // completion handlers check membership first.
            _setTrackers.Add(resourceService.SharedProcessor.Start<FetchTreeAction, FetchTreeParams, FetchTreeResult>(
                fetchParms, AsyncFetchTreeComplete));
        }
        private void AsyncFetchTreeComplete(ITracker<FetchTreeResult> tracker)
        {
            // The completion may arrive off the UI thread. BeginInvoke queues the handler on the
            // UI dispatcher, so it runs only after the starting UI call, including the Add above,
            // has returned.
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<FetchTreeResult>>(SyncFetchTreeComplete), tracker);
        }
        private void SyncFetchTreeComplete(ITracker<FetchTreeResult> tracker)
        {
            // A tracker missing from the set was cancelled or cleared, for example by typing in
            // the search box, so the stale result is dropped.
            if (!_setTrackers.Contains(tracker))
                return;
            _setTrackers.Remove(tracker);
            try
            {
                var result = tracker.Result;
                var locationItem = _locationsView.FindEntry(result.Location);
                if(locationItem!=null)
                {
                    StoreTreeRoot root = locationItem.FileTree;
                    // The root's files are cleared and refilled between SuspendUpdates and
                    // ResumeUpdates.
                    locationItem.SuspendUpdates();
                    root.Files.Clear();

                    foreach (var item in result.Items)
                    {
                        // Directory entries are skipped. Folders appear in the rebuilt tree only
                        // as the paths EnsurePath returns for matching files, so folders with no
                        // match are not shown.
                        if(!item.IsDirectory())
                        {
                            var v = root.EnsurePath(item.Directory, true) as StoreTreeDirectory;
                            if (v != null)
                                v.Files.Add(TreeFileMapper.ToTreeFile(item));
                        }
                    }

                    locationItem.ResumeUpdates();
                }
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Fetch items error", ex);
            }
        }
        /// <summary>
        /// Fetches the items of a single folder, given relative to the location root, with an empty
        /// path meaning the root level.
        /// </summary>
        internal void StartFetchItems(LocationItem locationItem, string rootPath)
        {
            if (locationItem == null)
                return;
            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            CheckFileFilter();
            var fetchParms = new FetchItemsParams()
            {
                Location = locationItem.Location,
                RootPath = rootPath,
                Filter = _fileFilter
            };
            _setTrackers.Add(resourceService.SharedProcessor.Start<FetchItemsAction, FetchItemsParams, FetchItemsResult>(
                fetchParms, AsyncFetchItemsComplete));
        }
        private void AsyncFetchItemsComplete(ITracker<FetchItemsResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<FetchItemsResult>>(SyncFetchItemsComplete), tracker);
        }
        private void SyncFetchItemsComplete(ITracker<FetchItemsResult> tracker)
        {
            if (!_setTrackers.Contains(tracker))
                return;
            _setTrackers.Remove(tracker);
            try
            {
                var result = tracker.Result;
                var locationItem = _locationsView.FindEntry(result.Location);
                if (locationItem != null)
                {
                    var root = locationItem.FileTree;
                    // If the folder is no longer in the tree, or the path resolves to something
                    // that is not a directory, the result is dropped without an error.
                    var storeFolder = root.FromPath(result.RootPath) as StoreTreeDirectory;
                    if(storeFolder!=null)
                    {
                        // The fetched items are mapped to tree nodes and handed to Load on that
                        // folder's Files.
                        storeFolder.Files.Load(result.Items.Select(item => TreeFileMapper.ToTreeFile(item)));
                    }
                }
            }
            catch(Exception ex)
            {
                AppLog.Output.WriteError("Fetch items error", ex);
            }
        }
        /// <summary>
        /// Starts a background move of one item within a location. ActionLocationRenameSave uses it
        /// to rename.
        /// </summary>
        internal void StartMoveItem(LocationItem locationItem, string pathFrom, string pathTo, bool isDirectory)
        { 
            if (locationItem == null)
                return;
            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            var moveParms = new MoveItemsParams()
            {
                Location = locationItem.Location,
                PathFrom = pathFrom,
                PathTo = pathTo,
                IsDirectory = isDirectory
            };
            _setTrackers.Add(resourceService.SharedProcessor.Start<MoveItemsAction, MoveItemsParams, MoveItemsResult>(
                moveParms, AsyncMoveItemsComplete));
        }
        private void AsyncMoveItemsComplete(ITracker<MoveItemsResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<MoveItemsResult>>(SyncMoveItemsComplete), tracker);
        }
        private void SyncMoveItemsComplete(ITracker<MoveItemsResult> tracker)
        {
            if (!_setTrackers.Contains(tracker))
                return;
            _setTrackers.Remove(tracker);
            try
            {
                var result = tracker.Result;
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Move items error", ex);
            }
        }
        /// <summary>
        /// Either path list may be null. ActionLocationDelete always fills exactly one of them.
        /// </summary>
        internal void StartDeleteItems(LocationItem locationItem, IEnumerable<string> filePaths, IEnumerable<string> folderPaths)
        {
            if (locationItem == null)
                return;
            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            var deleteParams = new DeleteItemsParams()
            {
                Location = locationItem.Location,
                FilePaths = filePaths,
                FolderPaths = folderPaths
            };
            _setTrackers.Add(resourceService.SharedProcessor.Start<DeleteItemsAction, DeleteItemsParams, DeleteItemsResult>(
                deleteParams, AsyncDeleteItemsComplete));
        }
        private void AsyncDeleteItemsComplete(ITracker<DeleteItemsResult> tracker)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<DeleteItemsResult>>(SyncDeleteItemsComplete), tracker);
        }
        private void SyncDeleteItemsComplete(ITracker<DeleteItemsResult> tracker)
        {
            if (!_setTrackers.Contains(tracker))
                return;
            _setTrackers.Remove(tracker);
            try
            {
                var result = tracker.Result;
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Delete items error", ex);
            }
        }
        private void CancelAllBackground()
        {
            // Cancelling and then clearing the set means that a completion arriving afterwards
            // fails the membership check and is ignored.
            foreach (var tracker in _setTrackers)
                tracker.Cancel();
            _setTrackers.Clear();
        }
        #endregion

        private void RefreshDocumentList()
        {
            // FilteredList is lazy, so the window manager is enumerated only when Load reads it.
            _openPages.Load(FilteredList());
        }

        private IEnumerable<IPageDocument> FilteredList()
        {
            foreach(var item in _dataEditWindowManager.IterateDocuments<IPageDocument>())
            {
                if (IsMatch(item))
                    yield return item;
            }
        }

        private bool IsMatch(IPageDocument page)
        {
            // Empty or null search text matches every document.
            if (string.IsNullOrEmpty(_searchText))
                return (true);
            return (page.Title.IsWildcardMatch(_wildCard, true));
        }

        /// <summary>
        /// Without search text each location refetches its root level. With search text each
        /// location is expanded and its whole tree is fetched through the rebuilt filter.
        /// </summary>
        private void RefreshLocationList()
        {
            CancelAllBackground();
            foreach(var locationItem in _locationsView)
            {
                if(string.IsNullOrEmpty(_searchText))
                {
                    StartFetchItems(locationItem, string.Empty);
                }
                else
                {
                    locationItem.Expanded = true;
                    StartFetchTree(locationItem, string.Empty);
                }
            }
        }
        /// <summary>
        /// Accepts a bare tree node, which gives a null window, or a two-element array of a
        /// WindowMainBaseModel and a node. Any other shape, or a null element in the array, returns
        /// null.
        /// </summary>
        private Tuple<WindowMainBaseModel, StoreTreeFile> ExtractOpenDocumentParams(object objParams)
        {
            WindowMainBaseModel windowParent = null;
            var treeFile = objParams as StoreTreeFile;
            if (treeFile != null)
                return (new Tuple<WindowMainBaseModel, StoreTreeFile>(windowParent, treeFile));
            var listParams = objParams as object[];
            if(listParams!=null && listParams.Length==2)
            {
                windowParent = listParams[0] as WindowMainBaseModel;
                treeFile = listParams[1] as StoreTreeFile;
                if (windowParent!=null && treeFile!=null)
                    return (new Tuple<WindowMainBaseModel, StoreTreeFile>(windowParent, treeFile));
            }
            return (null);
        }

        /// <summary>
        /// Returns the view index of the first location of type T whose RootPath equals fileName
        /// ignoring case. An empty name or no match returns -1.
        /// </summary>
        private int Location_Find<T>(string fileName)
            where T : class, ILocation
        {
            if (string.IsNullOrEmpty(fileName))
                return (-1);
            for (int i = 0; i < _locationsView.Count; i++)
            {
                var v = _locationsView[i].Location as T;
                if (v != null)
                {
                    if (string.Equals(fileName, v.RootPath, StringComparison.OrdinalIgnoreCase))
                        return (i);
                }
            }
            return (-1);
        }
        /// <summary>
        /// A missing file gives an empty collection. A file that fails to read or decode is logged
        /// and deleted, and an empty collection is used instead. RemoveInvalid is applied in every
        /// case before the collection is returned.
        /// </summary>
        private LocationCollection Location_FromFile()
        {
            var fileName = DataApp.Shared.Engine.Constant.FilePath.Location_GetPath(this.AppEnvironment);
            LocationCollection l = null;
            try
            {
                if (File.Exists(fileName))
                {
                    System.IO.TextReader reader = null;
                    // The true flag lets the reader detect a byte-order mark and override UTF-8 if
                    // one is present.
                    using (reader = new StreamReader(fileName, Encoding.UTF8, true))
                    {
                        l = JSON.DecodeFrom<LocationCollection>(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Output.WriteError("Loading location", "Panel Navigation", ex);
                //Purge the file
                try
                {
                    File.Delete(fileName);
                }
                catch { }
            }

            if (l == null)
                l = new LocationCollection();

            l.RemoveInvalid();
            return (l);
        }
        private void Location_ToFile(LocationCollection rcSave)
        {
            if (rcSave == null)
                return;
            var fileName = DataApp.Shared.Engine.Constant.FilePath.Location_GetPath(this.AppEnvironment);

            try
            {
                System.IO.TextWriter writer = null;
                // Passing false for append means the file is overwritten on each save.
                using (writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    JSON.EncodeTo(rcSave, writer);
                }
            }
            catch (Exception ex)
            {
                // On a write failure the file is deleted instead of being left partly written, so
                // the next load starts empty instead of failing to decode.
                AppLog.Output.WriteError("Saving location", "Panel Navigation", ex);
                //Purge the file
                try
                {
                    File.Delete(fileName);
                }
                catch { }
            }
        }

        /// <summary>
        /// Finds the owning location by comparing the node's root by reference with each location's
        /// FileTree. A node with no root returns null.
        /// </summary>
        private LocationItem TreeFile_ToLocation(StoreTreeFile treeFile)
        {
            if (treeFile == null)
                return (null);
            var treeRoot = treeFile?.Root;
            if (treeRoot == null)
                return (null);
            var locationItem = (from view in _locationsView
                          where view.FileTree == treeRoot
                          select view).FirstOrDefault();
            return (locationItem);
        }

        /// <summary>
        /// For example, with root "C:\Data" and a node FullName of "sub\a.json", a true includeFile
        /// gives "C:\Data\sub\a.json". A false includeFile combines the root with FullPath instead.
        /// A null node, or one outside every location, gives an empty string.
        /// </summary>
        private string TreeFile_ToPath(StoreTreeFile treeFile, bool includeFile)
        {
            if (treeFile == null)
                return (string.Empty);
            var locationItem = TreeFile_ToLocation(treeFile);
            if (locationItem == null)
                return (string.Empty);
            string pathReturn;
            if (includeFile)
                pathReturn = Path.Combine(locationItem.Location.RootPath, treeFile.FullName);
            else
                pathReturn = Path.Combine(locationItem.Location.RootPath, treeFile.FullPath);
            return (pathReturn);
        }
        private void CheckFileFilter()
        {
            // Built at most once per wildcard. SearchText resets the field to null so the next
            // fetch rebuilds it.
            if (_fileFilter != null) return;

            var resourceService = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            _fileFilter = new FilterAcceptReject();
            // For wildcard W and an extension "json", the patterns added are "W.json", "W.json.gz"
            // and "W.json.gzip". Every extension from the data profiles adds these three patterns.
            foreach (var sFileExt in DataProfileHelper.GetAllExtensions(resourceService.DataProfiles))
            {
                _fileFilter.AcceptFilter.Add($"{_wildCard}.{sFileExt}");
                _fileFilter.AcceptFilter.Add($"{_wildCard}.{sFileExt}.gz");
                _fileFilter.AcceptFilter.Add($"{_wildCard}.{sFileExt}.gzip");
            }
        }
    }
}
