namespace DataEdit.Engine.DataLocation.Location.Constant
{
    /// <summary>
    /// Describes teh type of location
    /// </summary>
    public enum LocationClass
    {
        /// <summary>Test Location</summary>
        None = 0,
        /// <summary>File System Location</summary>
        FileSystemFolder = 1
    }
}
