/*
 * Defines a location for a local folder. It reports its class and type name and builds its display
 * name from the root path. It counts as valid only while that folder exists. It supplies a
 * FileSystemStorage and a FileSystemMonitor, both rooted at the same path.
 */
using DataEdit.Engine.DataLocation.Monitor.Implimentation;
using DataEdit.Engine.DataLocation.Container.Implementation;
using DataEdit.Engine.DataLocation.Location.Constant;
using DataEdit.Engine.DataLocation.Location.Shared;
using DataEdit.Engine.DataLocation.Monitor.Interface;

using System.Xml.Serialization;
using System.IO;

namespace DataEdit.Engine.DataLocation.Location.Implimentation
{
    public class FileSystemLocation : LocationBase<FileSystemStorage>
    {
        private FileSystemLocation()
            : base()
        {
        }

        public FileSystemLocation( string rootPath)
            :base(rootPath)
        {
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        [XmlIgnore]
        public override LocationClass Class => LocationClass.FileSystemFolder;

        [XmlIgnore]
        public override string TypeName => "Local Folder";

        protected override string MakeLocationName()
        {
            // For root "/data" the name reads Path: '/data'. LocationBase stores it the first time
            // Name is read, so later changes to the root do not alter it.
            return $"Path: '{RootPath}'";
        }

        public override bool IsValid()
        {
            if(string.IsNullOrEmpty(RootPath))
            {
                return false;
            }

            // The folder is checked on each call, so a location becomes invalid if its folder is
            // removed later.
            return Directory.Exists(RootPath);
        }

        protected override FileSystemStorage CreateStorage()
        {
            return new FileSystemStorage(RootPath);
        }

        protected override IDeviceMonitor CreateMonitor()
        {
            return new FileSystemMonitor( RootPath );
        }
    }
}
