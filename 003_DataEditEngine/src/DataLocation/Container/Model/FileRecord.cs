/*
 * Holds the name, size, timestamps and attributes of one file or folder entry. The path is the
 * only stored name. Name and Directory are derived from it on each read, and IsDirectory reads the
 * Directory bit of the attributes.
 */
using System;
using System.IO;

namespace DataEdit.Engine.DataLocation.Container.Model
{
    public class FileRecord
    {
        private long                    _lnSize;
        private string                  _strFullPath    = string.Empty;
        private DateTime                _dtCreationTime  = DateTime.MinValue;
        private DateTime                _dtLastAccessTime = DateTime.MinValue;
        private DateTime                _dtLastWriteTime = DateTime.MinValue;
        private FileAttributes          _faAttributes;

        public FileRecord() 
        {
        }

        public string Name 
        {
            // Both Name and Directory are derived on each read: for FullPath "docs/a.txt", Name is
            // "a.txt" and Directory is "docs".
            get { return Path.GetFileName(_strFullPath); }
        }

        public string Directory
        {
            get { return Path.GetDirectoryName(_strFullPath); }
        }

        public string FullPath 
        {
            get { return _strFullPath; }
            set { _strFullPath = value; }
        }

        public long Size 
        {
            get { return _lnSize; }
            set { _lnSize = value; }
        }

        public DateTime CreationTime
        {
            get { return _dtCreationTime; }
            set { _dtCreationTime = value; }
        }

        public DateTime LastAccessTime
        {
            get { return _dtLastAccessTime; }
            set { _dtLastAccessTime = value; }
        }

        public DateTime LastWriteTime
        {
            get { return _dtLastWriteTime; }
            set { _dtLastWriteTime = value; }
        }

        public virtual FileAttributes Attributes 
        {
            get { return _faAttributes; }
            set { _faAttributes = value; }
        }

        public bool IsDirectory()
        {
            // Any value that contains the Directory flag counts, whatever other attributes are
            // set, for example Directory | Hidden.
            return (_faAttributes & FileAttributes.Directory) != 0;
        }
    }
}
