using DataEdit.Engine.DataLocation.Container.Interface;
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.LocationFilter;
using DataEdit.Engine.DataLocation.Location.Interface;

using WelmeLio.Core.Architecture.Interface;

using System.Collections.Generic;
using System.IO;

namespace DataEdit.Engine.DataLocation.Actions
{
    // Inside the namespace, so that Monitor<,> names the worker monitor and not the DataLocation.Monitor namespace.
    using WelmeLio.Core.Architecture.AsyncWorker;
    public class FetchTreeParams
    {
        public ILocation Location { get; set; }
        public string RootPath { get; set; }
        public FilterAcceptReject Filter { get; set; }
    }

    public class FetchTreeResult
    {
        public ILocation                        Location { get; set; }
        public string                           RootPath { get; set; }
        public List<FileRecord>                 Items { get; set; }
    }

    /// <summary>
    /// Lists every file that passes the filter in a folder and all its subfolders. Each item's
    /// FullPath is its path below the root folder, so its Directory names the folders between.
    /// </summary>
    public class FetchTreeAction : IAsynAction<FetchTreeParams, FetchTreeResult>
    {
        public void Initialise( Monitor<FetchTreeParams, FetchTreeResult> monitor )
        {
        }

        public void Execute( Monitor<FetchTreeParams, FetchTreeResult> monitor )
        {
            var treeItems = new List<FileRecord>();
            var storage   = monitor.Parameter.Location.Storage;

            monitor.SetMessageTemplate("Fetching tree");

            AddFolder(storage, monitor.Parameter.RootPath ?? string.Empty, string.Empty, monitor.Parameter.Filter, treeItems);

            monitor.Result = new FetchTreeResult()
            {
                Location = monitor.Parameter.Location,
                RootPath = monitor.Parameter.RootPath,
                Items = treeItems
            };

            monitor.SetMessageTemplate("Fetched");
        }

        public void Abandon()
        {
        }

        /// <summary>
        /// Adds the files of one folder, then those of its subfolders (folders are walked unfiltered).
        /// </summary>
        private static void AddFolder(IDeviceStorage storage, string folderPath, string relativePath, FilterAcceptReject filter, List<FileRecord> treeItems)
        {
            foreach (var file in storage.ListFiles(folderPath, filter))
            {
                file.FullPath = Path.Combine(relativePath, file.Name);
                treeItems.Add(file);
            }

            foreach (var folder in storage.ListFolders(folderPath, null))
            {
                AddFolder(storage, Path.Combine(folderPath, folder.Name), Path.Combine(relativePath, folder.Name), filter, treeItems);
            }
        }
    }
}
