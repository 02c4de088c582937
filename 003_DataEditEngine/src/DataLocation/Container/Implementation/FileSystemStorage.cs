/*
 * Gives a location a storage backed by a local folder and resolves every path argument under one
 * root. ListFiles and ListFolders turn a folder's direct children into FileRecord objects that
 * carry only the bare name. Move and delete calls resolve their paths against the same root.
 * OpenRead and OpenWrite return file streams that use the shared buffer size.
 */
using DataEdit.Engine.DataLocation.Container.Constant;
using DataEdit.Engine.DataLocation.Container.Interface;
using DataEdit.Engine.DataLocation.Container.Model;
using DataEdit.Engine.DataLocation.Constant;
using DataEdit.Engine.DataLocation.LocationFilter;

using WelmeLio.Windows.API.Wrapper;

using System;
using System.Collections.Generic;
using System.IO;

using System.Linq;

namespace DataEdit.Engine.DataLocation.Container.Implementation
{
    public class FileSystemStorage : IDeviceStorage
    {
        private readonly string _rootPath;
        private readonly bool _useShell = true;


        public FileSystemStorage(string rootPath)
        {
            // Trailing separators are trimmed so the root is stored one way whatever the caller
            // typed, for example "/data/" becomes "/data". Path.Combine adds a single separator
            // back later.
            _rootPath = rootPath.TrimEnd(Common.PathSeparators);
        }

        public Constant.Storage StorageType => Storage.Online;

        /// <summary>
        /// True when the requested flags share any bit with FileSystemTest, so a mask that combines
        /// it with other flags also passes.
        /// </summary>
        public bool DeviceTestCaps(DeviceCaps dcTest) => (dcTest & DeviceCaps.FileSystemTest) != 0;

        /// <summary>
        /// This is an iterator, so the folder is not read until the caller starts enumerating. An
        /// error such as a missing folder appears at that point, not at this call. Only direct
        /// children are listed.
        /// </summary>
        public IEnumerable<FileRecord> ListFiles(string parentFolderPath, FilterAcceptReject fileFilter = null)
        {
            DirectoryInfo   diFolder     = new DirectoryInfo(MakeFullPath(parentFolderPath));

            FileInfo[]      afsiFiles    = diFolder.GetFiles();

            foreach ( FileInfo fsiTest in afsiFiles )
            {
                // The filter is given the bare name, as for a FileRecord, not the full path.
                if (fileFilter == null || fileFilter.TestFile(fsiTest.Name) == true )
                {
                    yield return ConvertFile(fsiTest);
                }
            }

            yield break;
        }

        public IEnumerable<FileRecord> ListFolders(string parentFolderPath, FilterAcceptReject fileFilter = null)
        {
            DirectoryInfo diFolder = new DirectoryInfo(MakeFullPath(parentFolderPath));

            DirectoryInfo[] adisNextFolders = diFolder.GetDirectories();

            foreach (DirectoryInfo disFolder in adisNextFolders)
            {
                if (fileFilter == null || fileFilter.TestFile(disFolder.FullName) == true)
                {
                    yield return ConvertDirectory(disFolder);
                }
            }

            yield break;
        }

        public bool MoveFile(string filePathFrom, string filePathTo)
        {
            var fromFilePath = MakeFullPath(filePathFrom);
            var toFilePath = MakeFullPath(filePathTo);

            // The move only goes ahead when the source exists and nothing is at the destination,
            // so an existing target is never overwritten and false means nothing moved. File.Move
            // can still throw for other reasons, such as a missing destination folder.
            if(File.Exists(fromFilePath) == true && File.Exists(toFilePath) == false )
            {
                File.Move(fromFilePath, toFilePath);
                return true;
            }

            return false;
        }

        public bool MoveFolder(string folderPathFrom, string folderPathTo)
        {
            var fromFilePath = MakeFullPath(folderPathFrom);
            var toFilePath = MakeFullPath(folderPathTo);

            if (Directory.Exists(fromFilePath) == true && Directory.Exists(toFilePath) == false)
            {
                Directory.Move(fromFilePath, toFilePath);
                return true;
            }

            return false;
        }

        public bool DeleteFiles(IEnumerable<string> filePaths)
        {
            var fullPathList = filePaths.Select( path => MakeFullPath(path) ).ToList();

            if( _useShell == true )
            {
                // The whole resolved list goes to ShellFileOperation.SendToRecycleBin in one call,
                // and its bool becomes this method's result.
                return ShellFileOperation.SendToRecycleBin(fullPathList);
            }

            int     nDeleted = 0;

            foreach( var path in fullPathList)
            {
                if( File.Exists(path) == true )
                {
                    File.Delete(path);
                    nDeleted++; 
                }
            }

            return nDeleted > 0;
        }

        public bool DeleteFolders(IEnumerable<string> folderPaths)
        {
            var fullPathList = folderPaths.Select( path => MakeFullPath(path) ).ToList();

            if( _useShell == true)
            {
                return ShellFileOperation.SendToRecycleBin(fullPathList);
            }

            int nDeleted = 0;

            foreach (var path in fullPathList)
            {
                if (Directory.Exists(path) == true)
                {
                    Directory.Delete(path, recursive: true);
                    nDeleted++;
                }
            }

            return nDeleted > 0;
        }

        public Stream OpenRead(string filePath)
        {
            // Opens an existing file for reading and lets others read it too, with a 65536-byte
            // buffer and a sequential-scan hint. The caller owns the returned stream and must
            // dispose it.
            return new FileStream(MakeFullPath(filePath), FileMode.Open, FileAccess.Read, FileShare.Read, Common.BUFFER_SIZE, FileOptions.SequentialScan);
        }

        public Stream OpenWrite(string filePath)
        {
            // A missing file is created. FileShare.None keeps the file exclusive until the stream
            // is disposed.
            return new FileStream(MakeFullPath(filePath), FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, Common.BUFFER_SIZE, FileOptions.SequentialScan);
        }

        /// <summary>
        /// For example, "a.txt" under root "/data" gives "/data/a.txt". Path.Combine returns a
        /// rooted argument unchanged instead of placing it under the root.
        /// </summary>
        private string MakeFullPath(string relativePath)
        {
            return Path.Combine( _rootPath, relativePath );
        }

        private FileRecord ConvertFile(FileInfo fsiConvert)
        {
            // FullPath holds only the bare name, so FileRecord.Name equals FullPath and Directory
            // carries no folder part.
            return new FileRecord()
            {
                FullPath        = fsiConvert.Name,
                Size            = fsiConvert.Length,
                Attributes      = fsiConvert.Attributes,
                LastAccessTime  = fsiConvert.LastAccessTime,
                CreationTime    = fsiConvert.CreationTime,
                LastWriteTime   = fsiConvert.LastWriteTime,
            };
        }

        private FileRecord ConvertDirectory(DirectoryInfo fsiConvert)
        {
            // Directories report a size of 0. Their attributes include FileAttributes.Directory,
            // which is the bit FileRecord.IsDirectory tests.
            return new FileRecord()
            {
                FullPath        = fsiConvert.Name,
                Size            = 0,
                Attributes      = fsiConvert.Attributes,
                LastAccessTime  = fsiConvert.LastAccessTime,
                CreationTime    = fsiConvert.CreationTime,
                LastWriteTime   = fsiConvert.LastWriteTime,
            };
        }

    }
}
