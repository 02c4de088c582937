using System.Linq;
using System.Text;
using System.Windows;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Collections.List.Indexed;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System.IO;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.ApplicationCore.WPF.Helper;
using System.Xml.Serialization;
using DataEdit.Engine.Document.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Helper;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Model;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout;
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewSet;

namespace DataEdit.Engine.Document.DocumentViewRecord.Helper
{
    /// <summary>
    /// Aids support for the ColumnViewRecord and collection of column records
    /// </summary>
    public static class DocumentViewRecordExtensions
    {
        /// <summary>
        /// File that can be saved and should have be automatically updated on a save
        /// </summary>
        /// <param name="dataViewType">DataViewType to check</param>
        /// <returns>True if the view can be saved</returns>
        public static bool CanSave(this DataViewType dataViewType)
        {
            // The views with a record of their own (quick filter, filter, duplicate rows), view
            // sets, view layouts and open files can be saved; every other type returns false.
            switch (dataViewType)
            {
                case DataViewType.QuickFilter:
                case DataViewType.Filter:
                case DataViewType.DuplicateRows:
                case DataViewType.View_Set:
                case DataViewType.View_Layout:
                case DataViewType.OpenFile:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Load and aggregate the ViewSetRecordCollection from multiple files
        /// </summary>
        /// <param name="strFileNames">Files to load</param>
        /// <param name="columns">Columns of the Current TextStoreEditable</param>
        /// <returns>null or resolve to the ViewSetRecordCollection</returns>
        public static ViewSetRecordCollection FromFiles(string[] strFileNames, IColumnCollection columns)
        {
            // Files are read in the given order and their records are appended; a file that
            // decodes to null adds nothing, and a read or decode error propagates and stops the
            // remaining files.
            var viewSetRecords = new ViewSetRecordCollection();

            foreach (var filenName in strFileNames)
            {
                var viewColl = FromFile(filenName, columns);
                if (viewColl != null)
                {
                    foreach (var viewSetRecord in viewColl)
                    {
                        viewSetRecords.Add(viewSetRecord);
                    }
                }
            }
            return viewSetRecords;
        }

        /// <summary>
        /// Load the ViewSetRecordCollection from a file
        /// </summary>
        /// <param name="strFileName">FileName to load</param>
        /// <param name="columns">Columns of the Current TextStoreEditable</param>
        /// <returns>null or resolve to the ViewSetRecordCollection</returns>
        public static ViewSetRecordCollection? FromFile(string strFileName, IColumnCollection columns)
        {
            ViewSetRecordCollection ? rcSave = null;
            // UTF-8 is the default, but byte order mark detection lets a file with a different
            // marked encoding still be read.
            using (TextReader  tr = new StreamReader(strFileName, Encoding.UTF8, true) )
            {
                rcSave = JSON.DecodeFrom<ViewSetRecordCollection>(tr);
                if (rcSave != null)
                {
                    // Columns are resolved against the current store before the collection is
                    // returned.
                    rcSave.ResolveColumns(columns);
                }
            }
            return rcSave;
        }


        /// <summary>
        ///  Saves the ViewSetRecordCollection into file
        /// </summary>
        /// <param name="rcSave">ViewSetRecordCollection to save</param>
        /// <param name="strFileName">File to save into</param>
        public static void ToFile(this ViewSetRecordCollection rcSave, string strFileName)
        {
            // An existing file is overwritten, not appended to.
            using (TextWriter tr = new StreamWriter(strFileName, false, Encoding.UTF8) )
            {
                JSON.EncodeTo(rcSave, tr);
            }
        }
    }
}
