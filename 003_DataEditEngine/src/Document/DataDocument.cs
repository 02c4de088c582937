using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.Macro;

using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.DocumentView;
using DataEdit.Engine.Document.Events;
using DataEdit.Engine.Document.Interface;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document
{
    /// <summary>
    /// An open document: its table, the main view over it and the other views, the undo stack, the
    /// exchange configuration it was read with and where it is stored.
    /// </summary>
    public class DataDocument : INotifyPropertyChanged, IDisposable
    {
        private readonly Table _documentTable;
        private readonly DocumentViewMain _mainView;
        private readonly DocumentViewCollection _documentViews;
        private readonly UndoBroker _undoBroker = new UndoBroker();

        private IConfiguration _configuration;
        private CultureInfo _documentRegion = CultureInfo.CurrentCulture;
        private StorageState _storageStatus = StorageState.None;
        private bool _readOnly;
        private string _fileName;

        public DataDocument(Table documentTable, IConfiguration configuration)
        {
            _documentTable = documentTable;
            _configuration = configuration;
            _mainView = new DocumentViewMain(this, new ViewTable(documentTable));
            _documentViews = new DocumentViewCollection(this);
            _documentViews.Add(_mainView);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event DocumentChangeEventDelegate DocumentChanged;

        #region Properties

        public Table DocumentTable => _documentTable;

        /// <summary>
        /// The view over the whole table; always the first of DocumentViews.
        /// </summary>
        public IDataView MainView => _mainView;

        public DocumentViewCollection DocumentViews => _documentViews;

        public UndoBroker UndoBroker => _undoBroker;

        public IConfiguration Configuration
        {
            get => _configuration;
            set { _configuration = value; RaisePropertyChanged(nameof(Configuration)); }
        }

        /// <summary>
        /// The culture used to sort and compare values.
        /// </summary>
        public CultureInfo DocumentRegion
        {
            get => _documentRegion;
            set { _documentRegion = value ?? CultureInfo.CurrentCulture; RaisePropertyChanged(nameof(DocumentRegion)); }
        }

        public bool ReadOnly
        {
            get => _readOnly || ReadOnlySource;
            set { _readOnly = value; RaisePropertyChanged(nameof(ReadOnly)); }
        }

        /// <summary>
        /// The source cannot be written back (for example a file opened read only).
        /// </summary>
        public bool ReadOnlySource { get; set; }

        public StorageState StorageStatus
        {
            get => _storageStatus;
            set { _storageStatus = value; RaisePropertyChanged(nameof(StorageStatus)); }
        }

        public string FileName
        {
            get => _fileName;
            set { _fileName = value; RaisePropertyChanged(nameof(FileName)); RaisePropertyChanged(nameof(Name)); }
        }

        public string Name => string.IsNullOrEmpty(_fileName) ? "Untitled" : Path.GetFileName(_fileName);

        /// <summary>
        /// The folder the document's file is in; null for a document with no file.
        /// </summary>
        public string FileLocation => string.IsNullOrEmpty(_fileName) ? null : Path.GetDirectoryName(_fileName);

        #endregion

        #region Create

        /// <summary>
        /// A blank document of the given number of columns and rows.
        /// </summary>
        public static DataDocument CreateNew(int columns, int rows, IConfiguration configuration)
        {
            Table table = new Table();
            table.ColumnsExpandCount(columns);
            for (int index = 0; index < rows; index++)
            {
                table.Rows.Add(table.CreateRow());
            }
            return new DataDocument(table, configuration) { StorageStatus = StorageState.None };
        }

        /// <summary>
        /// A new document holding a copy of the rows and columns a view shows.
        /// </summary>
        public static DataDocument FromView(IDataView dataView)
        {
            View view = dataView.DataView;
            Table table = new Table(view.Columns);
            for (int rowIndex = 0; rowIndex < view.Rows.Count; rowIndex++)
            {
                Row row = table.CreateRow();
                for (int columnIndex = 0; columnIndex < view.Columns.Count; columnIndex++)
                {
                    row[table.Columns[columnIndex]] = view.Rows[rowIndex][view.Columns[columnIndex]];
                }
                table.Rows.Add(row);
            }
            IConfiguration configuration = dataView.Document?.Configuration?.Clone() as IConfiguration;
            return new DataDocument(table, configuration) { DocumentRegion = dataView.Document?.DocumentRegion };
        }

        /// <summary>
        /// A new document holding what the clipboard holds: a cell block this program copied, or
        /// else the clipboard text read with the given options and configuration.
        /// </summary>
        public static DataDocument FromClipboard(ExchangeOptionsCSV options, IConfiguration configuration)
        {
            CellBlock block;
            string blockPath = ClipboardManager.GetCellBlockPath();
            if (!string.IsNullOrEmpty(blockPath))
            {
                block = ClipboardManager.LoadCellBlock(blockPath);
            }
            else
            {
                block = ClipboardHelper.GetClipboardText(System.Windows.Clipboard.GetDataObject())?.ToCellBlock(options, configuration);
            }

            if (block == null)
            {
                throw new InvalidOperationException("The clipboard holds no data.");
            }

            Table table = new Table(block.Columns);
            foreach (Row blockRow in block.Rows)
            {
                table.Rows.Add(table.CreateRow(blockRow));
            }
            return new DataDocument(table, configuration);
        }

        #endregion

        /// <summary>
        /// Tells the document's listeners that it changed without an edit of its cells (for
        /// example new settings).
        /// </summary>
        public void MarkChanged()
        {
            RaiseDocumentChanged(DocumentChangeAction.Changed);
        }

        /// <summary>
        /// Only a document read from a file it may write back to can be saved in place.
        /// </summary>
        public bool SourceCanAutoSave()
        {
            return !string.IsNullOrEmpty(_fileName) && !ReadOnlySource;
        }

        public void RaiseDocumentChanged(DocumentChangeAction action)
        {
            DocumentChanged?.Invoke(this, new DocumentChangeEventArgs(action));
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            _documentViews.Clear();
            _undoBroker.UndoStack.Clear();
        }
    }
}
