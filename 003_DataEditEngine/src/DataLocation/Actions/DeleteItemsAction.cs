/*
 * Deletes a set of files and a set of folders from a location's storage as one asynchronous
 * action, then reports the request back. Execute reads its parameters from the monitor, runs the
 * deletes through ILocation.Storage, sets the monitor's message around each step and stores the
 * result on the monitor. Initialise and Abandon do nothing.
 */
using DataEdit.Engine.DataLocation.Location.Interface;

using WelmeLio.Core.Architecture.Interface;
using System.Collections.Generic;

namespace DataEdit.Engine.DataLocation.Actions
{
    // Inside the namespace, so that Monitor<,> names the worker monitor and not the DataLocation.Monitor namespace.
    using WelmeLio.Core.Architecture.AsyncWorker;
    /// <summary>
    /// Either path list may be null to skip that kind of item. The paths go to the storage as
    /// given; for FileSystemStorage they are combined under the location root.
    /// </summary>
    public class DeleteItemsParams
    {
        public ILocation                  Location { get; set; } 
        public IEnumerable<string>        FilePaths { get; set; }
        public IEnumerable<string>        FolderPaths { get; set; }
    }

    public class DeleteItemsResult
    {
        public ILocation                  Location { get; set; }
        public IEnumerable<string>        FilePaths { get; set; }
        public IEnumerable<string>        FolderPaths { get; set; }
    }

    public class DeleteItemsAction : IAsynAction<DeleteItemsParams, DeleteItemsResult>
    {
        public void Initialise( Monitor<DeleteItemsParams, DeleteItemsResult> monitor )
        {
        }

        public void Execute( Monitor<DeleteItemsParams, DeleteItemsResult> monitor )
        {
            var storage = monitor.Parameter.Location.Storage;

            // Files are deleted before folders. The result is built from the parameters whatever
            // the two delete calls return, so it echoes the request and not what was actually
            // removed.
            if(monitor.Parameter.FilePaths != null)
            {
                monitor.SetMessageTemplate("Deleting files");
                storage.DeleteFiles(monitor.Parameter.FilePaths);
                monitor.SetMessageTemplate("Deleted");
            }

            if(monitor.Parameter.FolderPaths != null)
            {
                monitor.SetMessageTemplate("Deleting folders");
                storage.DeleteFolders(monitor.Parameter.FolderPaths);
                monitor.SetMessageTemplate("Deleted");
            }

            monitor.Result = new DeleteItemsResult()
            {
                Location = monitor.Parameter.Location,
                FilePaths = monitor.Parameter.FilePaths,
                FolderPaths = monitor.Parameter.FolderPaths
            };
        }

        public void Abandon()
        {
        }
    }
}
