/*
 * Models one node of an in-memory file tree: a name and metadata that are fixed at construction,
 * plus a parent link that StoreTreeFileCollection sets and clears. The root is found by climbing
 * the parent links, and selection and editing state live on that StoreTreeRoot, not on the node,
 * so each tree has at most one selected and one editing item. Paths are built by walking the
 * ancestors, leaving out the root's name. A node with no StoreTreeRoot above it reports itself as
 * unselected and not editing, and it raises no events.
 */
using DataEdit.Engine.DataLocation.Container.Model;
using WelmeLio.Core.Common;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    public class StoreTreeFile : NotificationObject, IComparable
    {
        /// <summary>
        /// Shared nameless sentinel. StoreTreeDirectory adds it as the lone child of a directory
        /// that has not been expanded yet, and later detects it by reference.
        /// </summary>
        public static StoreTreeFile Empty = new StoreTreeFile();
        /// <summary>
        /// Assigned only through _Parent, which the owning collection sets when the node is added
        /// and clears when it is removed or cleared.
        /// </summary>
        private StoreTreeDirectory _objParent = null;
        private readonly string _strName = string.Empty;
        private readonly string _strExtension = string.Empty;

        // Per user storage:
        private readonly DateTime _dtCreationTime = DateTime.MinValue;
        private readonly DateTime _dtLastAccessTime = DateTime.MinValue;
        private readonly DateTime _dtLastWriteTime = DateTime.MinValue;

        // Per info storage:
        private readonly long _lnSize;
        private readonly FileAttributes _faAttributes;

        #region Constructor
        protected StoreTreeFile()
        {
        }

        /// <summary>
        /// The extension comes from the name, so "report.txt" gives ".txt" and "folder" gives an
        /// empty string.
        /// </summary>
        protected StoreTreeFile(string fileName)
        {
            _strName = fileName;
            _strExtension = System.IO.Path.GetExtension(_strName);
        }

        /// <summary>
        /// Only for copying from a FileRecord source, only called internally
        /// </summary>
        /// <param name="fileCopy"></param>
        protected internal StoreTreeFile(FileRecord fileCopy)
        {
            // Just copy everything for now:
            _strName = fileCopy.Name;
            // All metadata is read once from the FileRecord into readonly fields, and nothing here
            // refreshes it afterwards.
            _strExtension = System.IO.Path.GetExtension(_strName);
            _lnSize = fileCopy.Size;
            _dtCreationTime = fileCopy.CreationTime;
            _dtLastAccessTime = fileCopy.LastAccessTime;
            _dtLastWriteTime = fileCopy.LastWriteTime;
            _faAttributes = fileCopy.Attributes;
        }
        #endregion
        #region Properties
        public StoreTreeDirectory Parent
        {
            get
            {
                return _objParent;
            }
        }

        /// <summary>
        /// A directory starts the climb from itself and a file from its parent, and the climb goes
        /// up to the topmost ancestor. The result is null when that ancestor is not a
        /// StoreTreeRoot, for example for a detached node or the Empty sentinel.
        /// </summary>
        public StoreTreeRoot Root
        {
            get
            {
                StoreTreeDirectory root = this as StoreTreeDirectory;
                root = (null != root) ? root : _objParent;

                while (null != root?._objParent)
                {
                    root = root._objParent;
                }

                return root as StoreTreeRoot;
            }
        }

        /// <summary>
        /// Basic file name, as per the source. Callers should make sure they don't display
        /// any extension, generally needed if the shell api isn't being used.
        /// </summary>
        public string Name
        {
            get
            {
                return _strName;
            }
        }

        public string Extension
        {
            get
            {
                return _strExtension;
            }
        }

        public long Size
        {
            get
            {
                return _lnSize;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return _dtCreationTime;
            }
        }

        public DateTime LastAccessTime
        {
            get
            {
                return _dtLastAccessTime;
            }
        }

        public DateTime LastWriteTime
        {
            get
            {
                return _dtLastWriteTime;
            }
        }

        public virtual FileAttributes Attributes
        {
            get
            {
                return _faAttributes;
            }
        }

        /// <summary>
        /// Decided by the runtime type, not by Attributes.
        /// </summary>
        public bool IsDirectory
        {
            get
            {
                return (this is StoreTreeDirectory);
            }
        }

        /// <summary>
        /// Gets the path of the folder holding this item, relative to the root.
        /// </summary>
        public string FullPath
        {
            // Gives the folder path without the item's own name. For root > "docs" > "a.txt" this
            // returns "docs", and for an item directly under the root it returns an empty string.
            get
            {
                return GetPath();
            }
        }


        /// <summary>
        /// Full name with the basic directory tree prepended. This is used to give
        /// the client a chance to get the full pathname without having to care
        /// about where the location it is. Append the location as required.
        /// </summary>
        public string FullName
        {
            // Passes true, so a directory gets no trailing separator: root > "docs" > "sub" gives
            // "docs" + separator + "sub".
            get
            {
                return GetFullName(true);
            }
        }

        /// <summary>
        /// Setting false clears the root's selection whichever node holds it, and setting true
        /// moves the selection to this node.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return Root?.IsItemSelected(this) ?? false;
            }
            set
            {
                Root?.SetSelectedItem(value ? this : null);
            }
        }

        /// <summary>
        /// Goes through the root as selection does, so a change here also raises the root's
        /// BeginEdit and EndEdit events.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return Root?.IsItemEditing(this) ?? false;
            }
            set
            {
                Root?.SetEditingItem(value ? this : null);
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Throws InvalidCastException for an object that is not a StoreTreeFile. A null argument
        /// gets past the cast and then fails in Compare.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Compare(this, (StoreTreeFile)obj);
        }

        public static int Compare(StoreTreeFile fileOne, StoreTreeFile fileTwo)
        {
            // Sorts by name with current-culture case-insensitive rules, while
            // StoreTreeFileCollection.Find matches names with ordinal case-insensitive rules.
            return string.Compare(fileOne._strName, fileTwo._strName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Builds the path that this item would have under a new name. For an item in "docs\sub"
        /// renamed to "b.txt" the result is "docs\sub\b.txt", and directly under the root it is
        /// just "b.txt".
        /// </summary>
        public string MakeRenamePath(string newName)
        {
            StringBuilder sbPathRetriever = new StringBuilder();
            AddRootPath(sbPathRetriever);
            if (sbPathRetriever.Length > 0)
            {
                sbPathRetriever.Append(Path.DirectorySeparatorChar);
            }

            sbPathRetriever.Append(newName);
            return sbPathRetriever.ToString();
        }

        public string GetPath()
        {
            StringBuilder sbPathRetriever = new StringBuilder();
            AddRootPath(sbPathRetriever);
            return sbPathRetriever.ToString();
        }

        /// <summary>
        /// With bDirAsFile false, a directory also gets a trailing separator, so "docs\sub" becomes
        /// "docs\sub\". Files are never affected.
        /// </summary>
        public string GetFullName(bool bDirAsFile)
        {
            StringBuilder sbPathRetriever = new StringBuilder();
            AddRootPath(sbPathRetriever);

            if (sbPathRetriever.Length > 0)
            {
                sbPathRetriever.Append(Path.DirectorySeparatorChar);
            }

            sbPathRetriever.Append(Name);
            if ((this is StoreTreeDirectory) && !bDirAsFile)
            {
                sbPathRetriever.Append(Path.DirectorySeparatorChar);
            }
            return sbPathRetriever.ToString();
        }
        #endregion
        #region Internal Properties
        internal StoreTreeDirectory _Parent
        {
            get
            {
                return _objParent;
            }
            set
            {
                _objParent = value;
            }
        }
        #endregion
        #region Protected and Internal Methods
        /// <summary>
        /// Raises nothing when no StoreTreeRoot is reached, so nodes that are not attached to a
        /// tree stay silent.
        /// </summary>
        protected void FireFileChangeEvent(FileStoreChangeEventArgs.Action actChange, StoreTreeFile fileChanged)
        {
            Root?.OnFileStoreChange(actChange, fileChanged);
        }

        /// <summary>
        /// The root calls this on both the old and the new node when the selection moves, so both
        /// bindings refresh.
        /// </summary>
        internal void NotifyIsSelectedChanged()
        {
            RaisePropertyChanged(nameof(IsSelected));
        }

        internal void NotifyIsEditingChanged()
        {
            RaisePropertyChanged(nameof(IsEditing));
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Pushes ancestor names from the nearest upward and pops them so the topmost comes first.
        /// For root &gt; "a" &gt; "b" &gt; file the result is "a\b". A separator goes in only
        /// between names, so every caller passes an empty builder.
        /// </summary>
        private void AddRootPath(StringBuilder sbRet)
        {
            StoreTreeDirectory stdParent;
            Stack<string> nameStack = new Stack<string>();

            for (stdParent = Parent; null != stdParent; stdParent = stdParent.Parent)
            {
                if (!stdParent.IsRoot)
                {
                    nameStack.Push(stdParent.Name);
                }
            }

            while (nameStack.Count > 0)
            {
                if (sbRet.Length > 0)
                {
                    sbRet.Append(Path.DirectorySeparatorChar);
                }

                sbRet.Append(nameStack.Pop());
            }
        }
        #endregion
    }
}
