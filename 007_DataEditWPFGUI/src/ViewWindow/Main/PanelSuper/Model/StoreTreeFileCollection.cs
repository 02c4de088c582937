/*
 * Holds the children of one directory and keeps running counts of its files and subdirectories. On
 * add it links the child to the owning directory and reports Added to the tree's root. On remove
 * it reports Deleting, clears a removed directory's whole subtree, and then reports Deleted before
 * it unlinks the child. Clearing the list clears nested directories recursively, unlinks every
 * child and resets both counts.
 */
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Mapper;
using WelmeLio.Core.MVVM.ViewModel;
using System;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    public class StoreTreeFileCollection : BoundCollection<StoreTreeFile>
    {
        private readonly StoreTreeDirectory _dirOwner = null;
        private int _nFileCount = 0;
        private int _nDirCount = 0;

        internal StoreTreeFileCollection(StoreTreeDirectory dirOwner)
        {
            _dirOwner = dirOwner;
            // Sorting of the bound list uses TreeFileComparer.
            SortComparer = new TreeFileComparer();
        }

        public int FileCount
        {
            get
            {
                return _nFileCount;
            }
        }

        public int DirectoryCount
        {
            get
            {
                return _nDirCount;
            }
        }
        #region Methods
        /// <summary>
        /// Matches names with ordinal case-insensitive rules, so "Docs" finds "docs".
        /// </summary>
        public StoreTreeFile Find(string name)
        {
            return Find((StoreTreeFile item) => { return string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase); });
        }

        public void ExpandAll()
        {
            foreach (StoreTreeDirectory stfSet in this.OfType<StoreTreeDirectory>())
            {
                stfSet.IsExpanded = true;
            }
        }

        public void CollapseAll()
        {
            foreach (StoreTreeDirectory stfSet in this.OfType<StoreTreeDirectory>())
            {
                stfSet.IsExpanded = false;
            }
        }

        /// <summary>
        /// The parent link is set before Added fires, so handlers that read FullName, such as the
        /// expand handling in LocationItem, already see the child's full path.
        /// </summary>
        protected override void OnItemAdded(StoreTreeFile tModelView)
        {
            if (tModelView.IsDirectory)
            {
                _nDirCount++;
            }
            else
            {
                _nFileCount++;
            }

            tModelView._Parent = _dirOwner;
            FireFileChangeEvent(FileStoreChangeEventArgs.Action.Added, tModelView);
            base.OnItemAdded(tModelView);
        }

        /// <summary>
        /// Deleting fires while the item is still attached. Clearing a removed directory's Files
        /// raises the same removal work for its descendants before Deleted fires for the directory
        /// itself.
        /// </summary>
        protected override void OnItemRemoving(StoreTreeFile tModelView)
        {
            StoreTreeDirectory stdRemove = tModelView as StoreTreeDirectory;

            FireFileChangeEvent(FileStoreChangeEventArgs.Action.Deleting, tModelView);
            if (null != stdRemove)
            {
                stdRemove.Files.Clear();
                _nDirCount--;
            }
            else
            {
                _nFileCount--;
            }

            FireFileChangeEvent(FileStoreChangeEventArgs.Action.Deleted, tModelView);
            tModelView._Parent = null;
            base.OnItemRemoving(tModelView);
        }

        /// <summary>
        /// Clearing raises no Added or Deleted events of its own for these children. It only
        /// recurses into subdirectories and detaches each child before both counts drop to zero.
        /// </summary>
        protected override void OnListClearing()
        {
            foreach (StoreTreeFile stfFile in this)
            {
                StoreTreeDirectory stdDir = stfFile as StoreTreeDirectory;

                if (null != stdDir)
                {
                    stdDir.Files.Clear();
                }

                stfFile._Parent = null;
            }
            _nDirCount = 0;
            _nFileCount = 0;
            base.OnListClearing();
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Resolved through the owning directory on each call, so it is null while the owner is
        /// detached from a StoreTreeRoot.
        /// </summary>
        private StoreTreeRoot Root
        {
            get
            {
                StoreTreeRoot stfRoot = null;

                if (null != _dirOwner)
                {
                    stfRoot = _dirOwner.Root;
                }
                return stfRoot;
            }
        }

        private void FireFileChangeEvent(FileStoreChangeEventArgs.Action actChange, StoreTreeFile fileChanged)
        {
            Root?.OnFileStoreChange(actChange, fileChanged);
        }
        #endregion
    }
}
