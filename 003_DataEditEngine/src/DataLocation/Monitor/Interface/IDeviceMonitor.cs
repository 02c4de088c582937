using System;
using System.Collections.Generic;

namespace DataEdit.Engine.DataLocation.Monitor.Interface
{
    /// <summary>
    /// Watches a device for changes; it is disposable, so the owner must dispose it to stop
    /// monitoring.
    /// </summary>
    public interface IDeviceMonitor : IDisposable
    {
        // Handle to event to be notified of a change
        event EventHandler ChangeDetected;
        // Indicates if there is a level state change for monitoring
        bool HasChanges { get; }
        // Get a list of directories changed
        List<string> GetChangedFolders();
    }
}
