// Replacement for the framework's file change tracker (WelmeLio.Core.IO.Common); called members only.
using System;
using System.IO;

namespace WelmeLio.Core.IO.Common
{
    /// <summary>
    /// Remembers a file's size and last write time so a later check can tell whether it changed.
    /// </summary>
    public class FileTracker
    {
        private string _fileName;
        private long _length;
        private DateTime _lastWrite;

        public void Open(string fileName)
        {
            _fileName = fileName;
            Sync();
        }

        public void Close()
        {
            _fileName = null;
        }

        /// <summary>The folder of the tracked file.</summary>
        public string Location => string.IsNullOrEmpty(_fileName) ? null : Path.GetDirectoryName(Path.GetFullPath(_fileName));

        public bool FileExists => !string.IsNullOrEmpty(_fileName) && File.Exists(_fileName);

        /// <summary>True when the file's size or write time differs from the last Sync.</summary>
        public bool HasCHanged()
        {
            if (!FileExists)
            {
                return false;
            }
            FileInfo info = new FileInfo(_fileName);
            return info.Length != _length || info.LastWriteTimeUtc != _lastWrite;
        }

        public void Sync()
        {
            if (FileExists)
            {
                FileInfo info = new FileInfo(_fileName);
                _length = info.Length;
                _lastWrite = info.LastWriteTimeUtc;
            }
        }
    }
}
