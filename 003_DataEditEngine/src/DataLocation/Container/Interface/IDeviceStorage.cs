using System.Collections.Generic;
using DataEdit.Engine.DataLocation.Container.Constant;
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.LocationFilter;

namespace DataEdit.Engine.DataLocation.Container.Interface
{
    /// <summary>
    /// File operations on one storage device; callers should test capabilities with DeviceTestCaps
    /// before trying an operation the device may not support.
    /// </summary>
    public interface IDeviceStorage
    {
        // Gets the storage type
        Storage StorageType { get; }
        // Test this device storage type for this capability
        bool DeviceTestCaps(DeviceCaps dcTest);

        // List all the files beneath this directory
        IEnumerable<FileRecord> ListFiles(string parentFolderPath, FilterAcceptReject fileFilter = null);
        // List all the folders beneath this directory
        IEnumerable<FileRecord> ListFolders(string parentFolderPath, FilterAcceptReject fileFilter = null);
        // Move a file to another folder
        bool MoveFile(string filePathFrom, string filePathTo);
        // Move a folder to another folder
        bool MoveFolder(string folderPathFrom, string folderPathTo);
        // Delete any files nominated (use this for single file delete as it is quicker)
        bool DeleteFiles(IEnumerable<string> filePaths);
        // Delete any folders/files nominated
        bool DeleteFolders(IEnumerable<string> folderPaths);
        // Open this file for exclusive read access
        System.IO.Stream OpenRead(string filePath);
        // Open this file for update access
        System.IO.Stream OpenWrite(string filePath);
    }
}
