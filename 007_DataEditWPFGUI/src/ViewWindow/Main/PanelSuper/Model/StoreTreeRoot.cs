/*
 * Forms the top of a file tree and holds its only selected node and its only editing node. Through
 * explicit events it tells subscribers such as LocationItem about structural changes, selection
 * changes and the start and end of an edit. Nodes never store their own selection or editing
 * flags. They call SetSelectedItem or SetEditingItem here, and this class updates its field and
 * then tells the old and new nodes to refresh their bindings.
 */
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events;
using System;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    /// <summary>
    /// Root class of the disk StoreTreeRoot structure. Notifies the UI of 
    /// changes made to the structure.
    /// </summary>
    public class StoreTreeRoot : StoreTreeDirectory
    {
        /// <summary>
        /// Only stored; setting it raises no property change.
        /// </summary>
        private string _strTitle = null;

        private StoreTreeFile _fileSelected = null;
        private StoreTreeFile _treeItemEditing = null;
        private event FileChangeEventDelegate _evntSelectedFileChanged;
        private event FileChangeEventDelegate _evntBeginEdit;
        private event FileChangeEventDelegate _evntEndEdit;
        private event FileStoreChangeEventDelegate _evntFileStoreChange;

        public StoreTreeRoot()
            : base()
        {
        }

        public virtual string Title
        {
            get
            {
                return _strTitle;
            }
            set
            {
                _strTitle = value;
            }
        }

        #region Events
        public event FileChangeEventDelegate SelectedFileChanged
        {
            add
            {
                _evntSelectedFileChanged += value;
            }
            remove
            {
                _evntSelectedFileChanged -= value;
            }
        }

        protected virtual void OnSelectedFileChanged(StoreTreeFile item)
        {
            if (null != _evntSelectedFileChanged)
            {
                _evntSelectedFileChanged(this, new FileChangeEventArgs(item));
            }
        }

        public event FileChangeEventDelegate BeginEdit
        {
            add
            {
                _evntBeginEdit += value;
            }
            remove
            {
                _evntBeginEdit -= value;
            }
        }

        protected virtual void OnBeginEdit(StoreTreeFile item)
        {
            if (null != _evntBeginEdit)
            {
                _evntBeginEdit(this, new FileChangeEventArgs(item));
            }
        }

        public event FileChangeEventDelegate EndEdit
        {
            add
            {
                _evntEndEdit += value;
            }
            remove
            {
                _evntEndEdit -= value;
            }
        }

        protected virtual void OnEndEdit(StoreTreeFile item)
        {
            if (null != _evntEndEdit)
            {
                _evntEndEdit(this, new FileChangeEventArgs(item));
            }
        }

        public event FileStoreChangeEventDelegate FileStoreChange
        {
            add
            {
                _evntFileStoreChange += value;
            }
            remove
            {
                _evntFileStoreChange -= value;
            }
        }

        /// <summary>
        /// Used by nodes and collections for Added, Deleting, Deleted and Expanding. If nothing is
        /// subscribed, it creates no args.
        /// </summary>
        protected internal virtual void OnFileStoreChange(FileStoreChangeEventArgs.Action actChange, StoreTreeFile fileChanged)
        {
            if (null != _evntFileStoreChange)
            {
                _evntFileStoreChange(this, new FileStoreChangeEventArgs(actChange, fileChanged));
            }
        }

        /// <summary>
        /// Works like the other overload but also passes a name string into the event args.
        /// </summary>
        protected internal virtual void OnFileStoreChange(FileStoreChangeEventArgs.Action actChange, string strName, StoreTreeFile fileChanged)
        {
            if (null != _evntFileStoreChange)
            {
                _evntFileStoreChange(this, new FileStoreChangeEventArgs(actChange, strName, fileChanged));
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Ends the edit through the node's IsEditing setter, which comes back to
        /// SetEditingItem(null) and raises EndEdit. Returns true only when an edit was active.
        /// </summary>
        public bool StopEdit()
        {
            if (null != _treeItemEditing)
            {
                _treeItemEditing.IsEditing = false;
                return true;
            }
            return false;
        }
        #endregion
        #region Internal Methods
        internal bool IsItemSelected(StoreTreeFile fileSelected)
        {
            return _fileSelected == fileSelected;
        }

        /// <summary>
        /// Setting the node that is already selected does nothing. Otherwise the field is updated
        /// first, so bindings that re-read IsSelected during the notifications get the new state,
        /// and SelectedFileChanged fires last.
        /// </summary>
        internal void SetSelectedItem(StoreTreeFile fileSelected)
        {
            if (_fileSelected != fileSelected)
            {
                var fileOld = _fileSelected;

                _fileSelected = fileSelected;
                if (null != fileOld)
                {
                    fileOld.NotifyIsSelectedChanged();
                }

                if (null != _fileSelected)
                {
                    _fileSelected.NotifyIsSelectedChanged();
                }
                OnSelectedFileChanged(_fileSelected);
            }
        }

        internal bool IsItemEditing(StoreTreeFile treeItemEditing)
        {
            return _treeItemEditing == treeItemEditing;
        }

        /// <summary>
        /// When the edit moves from node A to node B, EndEdit(A) fires before BeginEdit(B).
        /// LocationItem relies on that order: its EndEdit handler clears ItemEditing and then its
        /// BeginEdit handler sets it to B.
        /// </summary>
        internal void SetEditingItem(StoreTreeFile treeItemEditing)
        {
            if (_treeItemEditing != treeItemEditing)
            {
                var itemOld = _treeItemEditing;

                _treeItemEditing = treeItemEditing;
                if (null != itemOld)
                {
                    OnEndEdit(itemOld);
                    itemOld.NotifyIsEditingChanged();
                }

                if (null != _treeItemEditing)
                {
                    OnBeginEdit(_treeItemEditing);
                    _treeItemEditing.NotifyIsEditingChanged();
                }
            }
        }
        #endregion
    }
}
