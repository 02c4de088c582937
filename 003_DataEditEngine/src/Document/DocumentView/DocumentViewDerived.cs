using System;
using System.ComponentModel;

using DataEdit.Engine.Document.Constant;
using DataEdit.Engine.Document.Interface;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataEdit.Engine.Document.DocumentView
{
    /// <summary>
    /// A view made from another view of the document: it shows the rows of the document table that
    /// its page loads into it (filter results, duplicates, constructed rows), and can be closed.
    /// </summary>
    public abstract class DocumentViewDerived : IDataView, IDataViewInt
    {
        private readonly DataDocument _document;
        private readonly IDataView _source;
        private readonly ViewManual _dataView;
        private string _manualName;
        private string _description = string.Empty;

        protected DocumentViewDerived(DataDocument document, IDataView source)
        {
            _document = document;
            _source = source ?? document.MainView;
            _dataView = new ViewManual(document.DocumentTable);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid ID { get; } = Guid.NewGuid();

        public DataDocument Document => _document;

        /// <summary>
        /// The view this view was made from.
        /// </summary>
        public IDataView Source => _source;

        public bool CanClose => true;

        public abstract string TypeName { get; }

        public string DisplayName => string.IsNullOrEmpty(_manualName) ? TypeName : _manualName;

        public string ManualName
        {
            get => _manualName;
            set
            {
                _manualName = value;
                RaisePropertyChanged(nameof(ManualName));
                RaisePropertyChanged(nameof(DisplayName));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        public abstract DataViewType ViewType { get; }

        /// <summary>
        /// The rows the view shows, over the document table.
        /// </summary>
        public ViewManual DataView => _dataView;

        View IDataView.DataView => _dataView;

        public void UpdateState()
        {
            RaisePropertyChanged(nameof(DisplayName));
            RaisePropertyChanged(nameof(Description));
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void IDataViewInt.SetOwner(DocumentViewCollection viewCollection)
        {
        }

        public void Dispose()
        {
            _dataView.ResetView();
        }
    }
}
