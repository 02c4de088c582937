using DataEdit.Engine.DataLocation.Location.Interface;
using DataEdit.Engine.DataLocation.Monitor.Interface;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events;
using System;
using System.Collections.Generic;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    /// <summary>
    /// Location model. Contains a live mirror of the physical file system on the represented media.
    /// </summary>
    public class LocationItem : ItemList<ILocation>
    {
        #region Fields
        private StoreTreeRoot _treeRoot = null;
        private LocationItemCollection _parent = null;
        private IDeviceMonitor _deviceMonitor = null;
        private StoreTreeFile _itemEditing = null;
        private string _nameEditing = null;
        private bool _expanded = false;
        private bool _suspendUpdates = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Standard constructor with supplied model.
        /// </summary>
        /// <param name="location"></param>
        public LocationItem(ILocation location)
            : base(location)
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the device model
        /// </summary>
        public ILocation Location
        {
            get
            {
                return Model;
            }
        }

        /// <summary>
        /// Gets the actual tree model
        /// </summary>
        public StoreTreeRoot FileTree
        {
            get
            {
                // While updates are suspended the binding sees null, so the tree is detached from
                // the view until ResumeUpdates raises the change again.
                if (_suspendUpdates)
                {
                    return null;
                }
                return _treeRoot;
            }
        }

        /// <summary>
        /// Display seperator for every location node after the first one.
        /// </summary>
        public bool ShowSeperator
        {
            get
            {
                // Depends on Parent being set; reading this on an item not held by a collection
                // throws.
                return _parent.IndexOf(this) > 0;
            }
        }

        /// <summary>
        /// Gets/sets the current expanded status.
        /// <remarks>
        /// This property is used to bind the expanded state 
        /// of the specific device to the actual expander control.
        /// </remarks>
        /// </summary>
        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                SetAndNotify(ref _expanded, value, nameof(Expanded));
            }
        }

        /// <summary>
        /// Gets whether the device monitor has detected changes.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return _deviceMonitor?.HasChanges ?? false;
            }
        }
        #endregion
        #region Internal Properties
        internal LocationItemCollection Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                // Changing the owning collection tears down the old tree and monitor subscriptions
                // before building new ones, so an item is only wired up while it belongs to a
                // collection.
                if (!object.Equals(_parent, value))
                {
                    if (null != _deviceMonitor)
                    {
                        _deviceMonitor.ChangeDetected -= _deviceMonitor_ChangeDetected;
                        _deviceMonitor = null;
                    }

                    if (null != _treeRoot)
                    {
                        _treeRoot.SelectedFileChanged -= _treeRoot_SelectedFileChanged;
                        _treeRoot.FileStoreChange -= _treeRoot_FileStoreChange;
                        _treeRoot.BeginEdit -= _treeRoot_BeginEdit;
                        _treeRoot.EndEdit -= _treeRoot_EndEdit;
                        _treeRoot = null;
                    }

                    _parent = value;

                    if (null != _parent)
                    {
                        // A fresh tree is created on each attach, so expansion state and contents
                        // from an earlier attach are not kept.
                        _treeRoot = new StoreTreeRoot();
                        _treeRoot.FileStoreChange += _treeRoot_FileStoreChange;
                        _treeRoot.SelectedFileChanged += _treeRoot_SelectedFileChanged;
                        _treeRoot.BeginEdit += _treeRoot_BeginEdit;
                        _treeRoot.EndEdit += _treeRoot_EndEdit;
                        _deviceMonitor = Location.Monitor;
                        _deviceMonitor.ChangeDetected += _deviceMonitor_ChangeDetected;
                        // An empty path asks the owner to fetch the root level of this location.
                        _parent.Owner.StartFetchItems(this, string.Empty);
                    }
                }
            }
        }

        public StoreTreeFile ItemEditing
        {
            get
            {
                return _itemEditing;
            }
            set
            {
                if (SetAndNotify(ref _itemEditing, value, nameof(ItemEditing)))
                {
                    if (null != _itemEditing)
                    {
                        NameEditing = _itemEditing.Name;
                    }
                    else
                    {
                        NameEditing = null;
                    }
                }
            }
        }

        public string NameEditing
        {
            get
            {
                return _nameEditing;
            }
            set
            {
                SetAndNotify(ref _nameEditing, value, nameof(NameEditing));
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Suspends filetree updates. This causes the FileTree property to always return null. 
        /// The expectation is that the client will call ResumeUpdates when they're done, to cause
        /// all updates that happened during the SuspendUpdates to be made in one batch, avoiding RaisePropertyChanged issues.
        /// </summary>
        public void SuspendUpdates()
        {
            _suspendUpdates = true;
            RaisePropertyChanged(nameof(FileTree));
        }

        /// <summary>
        /// Resume filetree updates. This causes the FileTree property to return a valid value again.
        /// All property changes that have built up while updates were suspended can now be applied.
        /// </summary>
        public void ResumeUpdates()
        {
            _suspendUpdates = false;
            RaisePropertyChanged(nameof(FileTree));
        }

        public List<string> GetChangedFolders()
        {
            return _deviceMonitor?.GetChangedFolders();
        }

        public void CancelEdit()
        {
            _treeRoot.StopEdit();
        }
        private void _treeRoot_SelectedFileChanged(StoreTreeRoot sender, FileChangeEventArgs args)
        {
        }
        private void _treeRoot_BeginEdit(StoreTreeRoot sender, FileChangeEventArgs args)
        {
            ItemEditing = args.Item;
        }
        private void _treeRoot_EndEdit(StoreTreeRoot sender, FileChangeEventArgs args)
        {
            if (null != _itemEditing)
            {
                // Cleared through the property, which raises the change and resets NameEditing.
                ItemEditing = null;
            }
        }

        private void _treeRoot_FileStoreChange(object sender, FileStoreChangeEventArgs fcaInfo)
        {
            if (fcaInfo.Change == FileStoreChangeEventArgs.Action.Expanding)
            {
                // Expanding a folder asks the owner to fetch that folder's contents by its full
                // name relative to the location.
                _parent.Owner.StartFetchItems(this, fcaInfo.File.FullName);
            }
        }
        private void _deviceMonitor_ChangeDetected(object sender, EventArgs e)
        {
            // Device changes only flag a refresh on the owner; the tree itself is not changed
            // here.
            _parent.Owner.FlagLocationRefresh();
        }
        #endregion
    }

    public class LocationItemCollection : WelmeLio.Core.MVVM.ViewModelList.BoundItemCollection<ILocation, LocationItem>
    {
        private readonly PanelNavigationModel _panelOwner = null;
        public LocationItemCollection(PanelNavigationModel viewSource, Func<ILocation, LocationItem> funcCreateDest)
            : base(funcCreateDest)
        {
            _panelOwner = viewSource;
        }

        public PanelNavigationModel Owner
        {
            get
            {
                return _panelOwner;
            }
        }

        /// <summary>
        /// Attaching sets Parent first, which builds the tree and starts the initial fetch before
        /// the base notification.
        /// </summary>
        protected override void OnItemAdded(LocationItem tModelView)
        {
            tModelView.Parent = this;
            base.OnItemAdded(tModelView);
        }

        protected override void OnItemRemoving(LocationItem tModelView)
        {
            tModelView.Parent = null;
            base.OnItemRemoving(tModelView);
        }

        /// <summary>
        /// Each item is detached explicitly because clearing the list does not go through
        /// OnItemRemoving.
        /// </summary>
        protected override void OnListClearing()
        {
            foreach (LocationItem locitItem in this)
            {
                locitItem.Parent = null;
            }

            base.OnListClearing();
        }
    }
}
