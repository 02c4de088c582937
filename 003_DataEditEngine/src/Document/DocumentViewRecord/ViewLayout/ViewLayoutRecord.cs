/*
 * Holds a saved view layout: the column view records, an optional frozen column and the file it
 * came from. Setting FileName reopens a FileTracker on that path, and the Source methods ask that
 * tracker whether the file has changed, resync it or check that it still exists.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.IO.Common;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout
{
    /// <summary>
    /// Class to hold the ViewLayoutRecord details
    /// </summary>
    /// <remarks>2025.12.1 - First Version</remarks>
    public class ViewLayoutRecord
    {
        private int? _frozenColumn = null;
        /// <summary>
        /// Created once and exposed only through a getter, so callers can fill or clear it but
        /// never replace it.
        /// </summary>
        readonly ColumnViewRecordCollection _columnRecordCollection = new ColumnViewRecordCollection();

        private string _strFileName = string.Empty;
        readonly private FileTracker _fileInfo = new FileTracker();

        public ViewLayoutRecord() { }

        /// <summary>
        ///  Gets the collection of ColumnRecords for the view
        /// </summary>
        public ColumnViewRecordCollection Columns => _columnRecordCollection;

        /// <summary>
        /// Gets or sets if there is a column frozen 
        /// </summary>
        public int? FrozenColumn
        {
            get { return _frozenColumn; }
            set
            {
                _frozenColumn = value;
            }
        }

        /// <summary>
        /// Derived from FileName; for example, a path ending in Wide.layout gives Wide, and the
        /// name is empty when no file is set.
        /// </summary>
        [XmlIgnore]
        public string Name => Path.GetFileNameWithoutExtension(_strFileName);

        [XmlIgnore]
        public string FileName
        {
            get => _strFileName;
            set
            {
                // Assigning the same name does nothing; a new name closes the old tracking first,
                // and an empty name leaves tracking closed.
                if (!object.Equals(_strFileName, value))
                {
                    _strFileName = value;
                    _fileInfo.Close();
                    if (!string.IsNullOrEmpty(_strFileName))
                    {
                        _fileInfo.Open(_strFileName);
                    }
                }
            }
        }
        [XmlIgnore]
        public string FileLocation => _fileInfo.Location;

        public bool SourceHasChanged() => _fileInfo.HasCHanged();
        public void SourceSync() => _fileInfo.Sync();
        public bool SourceCanAutoSave() => _fileInfo.FileExists;
    }
}
