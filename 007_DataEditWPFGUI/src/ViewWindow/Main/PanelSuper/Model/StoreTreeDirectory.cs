using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model.Events;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DataEdit.WPFGUI.ViewWindow.Main.PanelSuper.Model
{
    public class StoreTreeDirectory : StoreTreeFile
    {
        private readonly StoreTreeFileCollection _fcChildren = null;
        private bool _isExpanded = false;

        #region Constructors
        protected StoreTreeDirectory()
            : base()
        {
            _fcChildren = new StoreTreeFileCollection(this);
        }

        protected StoreTreeDirectory(string fileName)
            : base(fileName)
        {
            _fcChildren = new StoreTreeFileCollection(this);
        }

        /// <summary>
        /// Only for copying from a FileRecord source, only called internally
        /// </summary>
        /// <param name="fileCopy"></param>
        protected internal StoreTreeDirectory(FileRecord fileCopy)
            : base(fileCopy)
        {
            _fcChildren = new StoreTreeFileCollection(this);
            // Folders copied from a record start with a single placeholder child, so the view
            // shows an expander before any contents are loaded.
            AddPlaceHolder();
        }
        #endregion
        #region Properties
        public StoreTreeFileCollection Files
        {
            get
            {
                return _fcChildren;
            }
        }

        public bool IsRoot
        {
            get
            {
                return (this is StoreTreeRoot);
            }
        }

        /// <summary>
        /// Gets/Sets the expanded state of the directory. When the state is
        /// set to 'now expanded' for the first time, event will be generated
        /// giving the client a chance to add the actual children to the tree model.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (SetAndNotify(ref _isExpanded, value, nameof(IsExpanded)))
                {
                    if (_isExpanded)
                    {
                        // Contents are requested only when the placeholder is still the only
                        // child; folders already loaded or created through EnsurePath do not fire
                        // Expanding again.
                        if (DetectPlaceHolder())
                        {
                            _fcChildren.Clear();
                            FireFileChangeEvent(FileStoreChangeEventArgs.Action.Expanding, this);
                        }
                    }
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Performs a search through the tree structure to locate the file (that can be used to positition the selection)
        /// based on the path name provided.
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public StoreTreeFile FromPath(string strPath)
        {
            StoreTreeFile stfRet = null;
            StoreTreeDirectory stdDir = this;
            string[] grsPaths = null;

            if (string.IsNullOrEmpty(strPath))
            {
                return this;
            }

            // Both separator kinds are accepted, and empty segments from doubled or leading
            // separators are skipped.
            grsPaths = strPath.Split(PathSeparators);

            for (int nIndex = 0; null != stdDir && nIndex < grsPaths.Length; nIndex++)
            {
                if (grsPaths[nIndex].Length > 0)
                {
                    stfRet = stdDir.Files.Find(grsPaths[nIndex]);
                    stdDir = stfRet as StoreTreeDirectory;
                }
            }
            // Returns null when any segment is missing or passes through a non-folder; for "a/b"
            // the result is the child "b" of folder "a".
            return stfRet;
        }

        /// <summary>
        /// Given a string path find the tree file. If the tree file cannot be found, "ensure" that it will be
        /// available by creating the necessary tree items.
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public StoreTreeFile EnsurePath(string strPath, bool expand = false)
        {
            StoreTreeFile stfRet = null;
            StoreTreeDirectory stdDir = this;
            string[] grsPaths = null;

            if (string.IsNullOrEmpty(strPath))
            {
                return this;
            }
            grsPaths = strPath.Split(PathSeparators);

            for (int nIndex = 0; null != stdDir && nIndex < grsPaths.Length; nIndex++)
            {
                if (grsPaths[nIndex].Length > 0)
                {
                    stfRet = stdDir.Files.Find(grsPaths[nIndex]);

                    if (null == stfRet)
                    {
                        // Missing segments are created as folders, even when the last one names a
                        // file.
                        StoreTreeDirectory stdCreate = new StoreTreeDirectory(grsPaths[nIndex]);
                        stdDir.Files.Add(stdCreate);
                        stdDir = stdCreate;
                    }
                    else
                    {
                        stdDir = stfRet as StoreTreeDirectory;
                    }
                    if ((null != stdDir) && expand)
                    {
                        stdDir.IsExpanded = true;
                    }
                }
            }
            // Returns the last folder reached, or null when a segment names an existing file
            // rather than a folder.
            return stdDir;
        }

        public IEnumerable<StoreTreeFile> GetFiles()
        {
            return from fileCheck in _fcChildren where !fileCheck.IsDirectory select fileCheck;
        }

        public IEnumerable<StoreTreeDirectory> GetDirectories()
        {
            return from fileCheck in _fcChildren where fileCheck.IsDirectory select fileCheck as StoreTreeDirectory;
        }
        #endregion
        #region Internal Methods
        public static char[] PathSeparators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
        private void AddPlaceHolder()
        {
            _fcChildren.Add(Empty);
        }

        private bool DetectPlaceHolder()
        {
            // Removing the placeholder here means the method has a side effect: a true result
            // leaves the collection empty.
            return (_fcChildren.Count == 1 && _fcChildren[0] == Empty && _fcChildren.Remove(Empty));
        }
        #endregion
    }
}
