/*
 * Watches a folder tree with a FileSystemWatcher and passes each reported path to the base class's
 * changed-folder set, then raises ChangeDetected. Subdirectories are included, and the filter
 * covers file names, directory names and creation time. Dispose unhooks every handler and disposes
 * the watcher before the base cleanup runs.
 */
using System.IO;
using DataEdit.Engine.DataLocation.Monitor.Shared;

namespace DataEdit.Engine.DataLocation.Monitor.Implimentation
{
    public class FileSystemMonitor : DeviceMonitorBase
    {
        private FileSystemWatcher? _fileSystemWatcher;

        public FileSystemMonitor(string rootPath)
            : base(rootPath)
        {
            _fileSystemWatcher = new FileSystemWatcher(RootPath);

            // LastWrite and Size are not in the filter, so content writes alone are not among the
            // watched changes.
            _fileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.CreationTime;

            _fileSystemWatcher.Changed += new FileSystemEventHandler(OnChanged);
            _fileSystemWatcher.Created += new FileSystemEventHandler(OnCreated);
            _fileSystemWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
            _fileSystemWatcher.Renamed += new RenamedEventHandler(OnRenamed);
            _fileSystemWatcher.Error += new ErrorEventHandler(OnError);
            _fileSystemWatcher.IncludeSubdirectories = true;
            // Events are enabled only after every handler is attached and the options are set.
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        protected override void Dispose(bool disposing)
        {
            if(_fileSystemWatcher != null)
            {
                // Removing a newly created delegate works because delegates are equal when their
                // target and method match.
                _fileSystemWatcher.Changed -= new FileSystemEventHandler(OnChanged);
                _fileSystemWatcher.Created -= new FileSystemEventHandler(OnCreated);
                _fileSystemWatcher.Deleted -= new FileSystemEventHandler(OnDeleted);
                _fileSystemWatcher.Renamed -= new RenamedEventHandler(OnRenamed);
                _fileSystemWatcher.Error -= new ErrorEventHandler(OnError);
                _fileSystemWatcher.Dispose();
                // Clearing the field makes a second Dispose skip this block.
                _fileSystemWatcher = null;
            }
            base.Dispose(disposing);
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // Only true Changed notifications are recorded by this handler.
            if(e.ChangeType != WatcherChangeTypes.Changed )
            {
                return;
            }
            AddFileName(e.FullPath);
            OnChangeDetected();
        }

        private void OnCreated(object sender, FileSystemEventArgs e)
        {
            AddFileName(e.FullPath);
            OnChangeDetected();
        }

        private void OnDeleted(object sender, FileSystemEventArgs e)
        {
            AddFileName(e.FullPath);
            OnChangeDetected();
        }

        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            // Both the old and new paths are recorded, so the folders of both are marked as
            // changed.
            AddFileName(e.OldFullPath);
            AddFileName(e.FullPath);
            OnChangeDetected();
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            // Notifications may have been lost, so the root folder itself is recorded as changed;
            // the trailing separator makes AddFileName keep the root rather than its parent.
            AddFileName(RootPath + Path.DirectorySeparatorChar);
            OnChangeDetected();
        }
    }
}
