/*
 * Lists the direct children of one folder in a location and returns them as a single list of
 * FileRecord. Execute asks the storage for the subfolders first, with no filter, then for the
 * files passed through the optional accept/reject filter. It puts the combined list, the location
 * and the root path into the monitor's result.
 */
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.LocationFilter;
using DataEdit.Engine.DataLocation.Location.Interface;

using WelmeLio.Core.Architecture.Interface;

using System.Collections.Generic;

namespace DataEdit.Engine.DataLocation.Actions
{
    // Inside the namespace, so that Monitor<,> names the worker monitor and not the DataLocation.Monitor namespace.
    using WelmeLio.Core.Architecture.AsyncWorker;
    public class FetchItemsParams
    {
        public ILocation Location { get; set; }
        /// <summary>
        /// The folder to list is handed to the storage unchanged; FileSystemStorage combines it
        /// under the location's own root.
        /// </summary>
        public string RootPath { get; set; }
        public FilterAcceptReject Filter { get; set; }
    }

    public class FetchItemsResult
    {
        public ILocation                        Location { get; set; }
        public string                           RootPath { get; set; }
        public List<FileRecord>                 Items { get; set; }
    }

    public class FetchItemsAction : IAsynAction<FetchItemsParams, FetchItemsResult>
    {
        public void Initialise( Monitor<FetchItemsParams, FetchItemsResult> monitor )
        {
        }

        public void Execute( Monitor<FetchItemsParams, FetchItemsResult> monitor )
        {
            var folderItems = new List<FileRecord>();
            var storage     = monitor.Parameter.Location.Storage;

            monitor.SetMessageTemplate("Fetching items");

            // AddRange enumerates each lazy listing at once. Folders therefore always come before
            // files in Items, and any error from reading the folder is raised here inside Execute.
            folderItems.AddRange(storage.ListFolders(monitor.Parameter.RootPath, null ) );
            folderItems.AddRange(storage.ListFiles(monitor.Parameter.RootPath, monitor.Parameter.Filter ) );

            monitor.Result = new FetchItemsResult()
            {
                Location = monitor.Parameter.Location,
                RootPath = monitor.Parameter.RootPath,
                Items = folderItems
            };

            monitor.SetMessageTemplate("Fetched");
        }

        public void Abandon()
        {
        }
    }
}
