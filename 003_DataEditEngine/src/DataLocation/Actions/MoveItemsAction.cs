using DataEdit.Engine.DataLocation.Location.Interface;

using WelmeLio.Core.Architecture.Interface;

namespace DataEdit.Engine.DataLocation.Actions
{
    // Inside the namespace, so that Monitor<,> names the worker monitor and not the DataLocation.Monitor namespace.
    using WelmeLio.Core.Architecture.AsyncWorker;
    public class MoveItemsParams
    {
        public ILocation Location { get; set; }
        public string PathFrom { get; set; }
        public string PathTo { get; set; }
        public bool IsDirectory { get; set; }
    }

    public class MoveItemsResult
    {
        public ILocation Location { get; set; }
        public string PathFrom { get; set; }
        public string PathTo { get; set; }
    }

    /// <summary>
    /// Moves one file or folder within a location on a background worker.
    /// </summary>
    public class MoveItemsAction : IAsynAction<MoveItemsParams, MoveItemsResult>
    {
        public void Initialise( Monitor<MoveItemsParams, MoveItemsResult> monitor)
        {
        }

        public void Execute( Monitor<MoveItemsParams, MoveItemsResult> monitor )
        {
            var storage = monitor.Parameter.Location.Storage;

            bool moved;
            if(monitor.Parameter.IsDirectory == true )
            {
                monitor.SetMessageTemplate("Moving folder");
                // The bool result decides whether the move is reported as done and a result
                // returned.
                moved = storage.MoveFolder(monitor.Parameter.PathFrom, monitor.Parameter.PathTo);
                monitor.SetMessageTemplate(moved ? "Moved" : "Move failed");
            }
            else
            {
                monitor.SetMessageTemplate("Moving file");
                moved = storage.MoveFile(monitor.Parameter.PathFrom, monitor.Parameter.PathTo);
                monitor.SetMessageTemplate(moved ? "Moved" : "Move failed");
            }

            if( !moved )
                return;

            // The result echoes the request paths once the move has happened.
            monitor.Result = new MoveItemsResult()
            {
                Location = monitor.Parameter.Location,
                PathFrom = monitor.Parameter.PathFrom,
                PathTo   = monitor.Parameter.PathTo 
            };
        }

        public void Abandon()
        {
        }
    }
}
