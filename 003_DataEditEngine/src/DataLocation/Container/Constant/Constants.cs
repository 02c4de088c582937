using System;

namespace DataEdit.Engine.DataLocation.Container.Constant
{
    /// <summary>
    /// Classification of locations as per a Device capability
    /// The application is deemed appropriate by the location relative to the device process
    /// The process (file.Open/Save) is deemed invalid if the actions do not align with the capabilities
    /// </summary>
    public enum Storage
    {
        /// <summary>Location is directly accessable</summary>
        Online = 0,
        /// <summary>Device is not available</summary>
        NearLine = 1,
        /// <summary>Device can never be available</summary>
        Offline = 2
    }

    /// <summary>
    /// Capability of the device storage
    /// </summary>
    [Flags]
    public enum DeviceCaps
    {
        /// <summary>Write new files</summary>
        Add = 1, 
        /// <summary>Create a searchable tree</summary>
        CreateDir = 2,
        /// <summary>Rename files and directories</summary>
        Rename = 4,
        /// <summary>Update the contents of files</summary>
        Update = 8,
        /// <summary>Delete files and directories</summary>
        Delete = 16,
        /// <summary>Move files/directories out and back into a parent directory</summary>
        Move = 32,
        /// <summary>Copy files/directories out and back into a parent directory</summary>
        Copy = 64,
        /// <summary>Everything a local file system can do</summary>
        FileSystemTest = Add | CreateDir | Rename | Update | Delete | Move | Copy
    }
}
