/*
 * Shows the document's whole table as a view that cannot be closed. Its display name follows the
 * document's name unless a manual name is set, so UpdateState raises DisplayName again whenever
 * that name may have changed.
 */
using System;
using System.ComponentModel;

using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// The view of the whole document table. It cannot be closed.
    /// </summary>
    public class DocumentViewMain : IDataView, IDataViewInt
    {
        private readonly DataDocument _document;
        private readonly View _dataView;
        private string _manualName;

        internal DocumentViewMain(DataDocument document, View dataView)
        {
            _document = document;
            _dataView = dataView;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid ID { get; } = Guid.NewGuid();

        public DataDocument Document => _document;

        public bool CanClose => false;

        public string TypeName => "Main";

        /// <summary>
        /// With no manual name, this is the document's Name: "Untitled" when it has no file name,
        /// else the file's name.
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(_manualName) ? _document.Name : _manualName;

        public string ManualName
        {
            get => _manualName;
            set
            {
                _manualName = value;
                // DisplayName is raised as well, since it is derived from ManualName.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ManualName)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayName)));
            }
        }

        public string Description => "All rows";

        public DataViewType ViewType => DataViewType.Main;

        public View DataView => _dataView;

        public void UpdateState()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayName)));
        }

        void IDataViewInt.SetOwner(DocumentViewCollection viewCollection)
        {
        }

        /// <summary>
        /// Does nothing, unlike derived views, which reset their row list when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
