/*
 * Base for monitors that collect the folders touched by changes under a root path. Subclasses pass
 * file paths to AddFileName, which records each path's parent folder in a case-insensitive set,
 * and call OnChangeDetected to raise ChangeDetected. A consumer checks HasChanges and calls
 * GetChangedFolders, which returns the folders sorted and relative to the root, then empties the
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataEdit.Engine.DataLocation.Monitor.Interface;
using DataEdit.Engine.DataLocation.Constant; 

namespace DataEdit.Engine.DataLocation.Monitor.Shared
{
    public abstract class DeviceMonitorBase : IDeviceMonitor, IDisposable
    {
        private bool _disposedValue;

        private readonly string _rootPath;

        event EventHandler? _evntCollectionChanged;

        /// <summary>
        /// Folder names that differ only in letter case under the current culture count as one
        /// entry.
        /// </summary>
        private readonly HashSet<string> _setChangedFolders = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        protected DeviceMonitorBase(string rootPath)
        {
            // Trailing separators are trimmed so RemoveRoot cuts exactly the root's length;
            // "/data/" is stored as "/data".
            _rootPath = rootPath.TrimEnd(Common.PathSeparators);
        }

        ~DeviceMonitorBase()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string RootPath
        {
            get
            {
                return _rootPath;
            }
        }

        public bool HasChanges
        {
            get
            {
                return _setChangedFolders.Count > 0;
            }
        }

        public List<string>? GetChangedFolders()
        {
            if (_setChangedFolders.Count == 0)
            {
                // Returns null, not an empty list, when nothing has changed.
                return null;
            }

            // Sorting happens before the root is removed, so the order follows the full paths.
            List<string> lstChangedFiles = _setChangedFolders.OrderBy(folder => folder).Select(RemoveRoot).ToList();
            // Reading empties the set, so a folder is reported again only after a new change.
            _setChangedFolders.Clear();
            return lstChangedFiles;
        }

        public event EventHandler? ChangeDetected
        {
            add { _evntCollectionChanged += value; }
            remove { _evntCollectionChanged -= value; }
        }

        protected virtual void OnChangeDetected()
        {
            _evntCollectionChanged?.Invoke(this, EventArgs.Empty);
        }


        protected void AddFileName(string fileName)
        {
            // Only the parent folder is kept; a path with a trailing separator gives the folder
            // itself.
            string strFolder = Path.GetDirectoryName(fileName);
            _setChangedFolders.Add(strFolder);
        }

        private string RemoveRoot(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath))
            {
                return string.Empty;
            }
            // Cuts the root's characters and then any leading or trailing separators, so the root
            // folder itself becomes an empty string.
            return fullPath.Remove(0, _rootPath.Length).Trim(Common.PathSeparators);
        }
    }
}
