using System;
using System.Collections.ObjectModel;
using System.Linq;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    /// <summary>
    /// Shows a table (such as a summary) in a window of its own, from where the table can be
    /// saved.
    /// </summary>
    public class WindowTableViewerModel : BaseWindowViewModel
    {
        private TableViewerParams _parameters;
        private readonly ObservableCollection<string> _rows = new ObservableCollection<string>();
        private RelayCommand _cmdSave;

        public TableViewerParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                LoadRows();
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(TableName));
            }
        }

        public string TableName => _parameters?.TableName ?? string.Empty;

        /// <summary>The column names, then each row, the cells separated by tabs.</summary>
        public ObservableCollection<string> Rows => _rows;

        /// <summary>Saves the table through the caller's save function.</summary>
        public RelayCommand CommandSave => _cmdSave ??= new RelayCommand(ActionSave, objParam => _parameters?.SaveFunction != null && _parameters.DataSource != null);

        protected override void DisposeObject()
        {
            // The window owns the copy of the table it was given.
            (_parameters?.DataSource as IDisposable)?.Dispose();
            base.DisposeObject();
        }

        private void ActionSave(object objParam)
        {
            _parameters.SaveFunction(_parameters.DataSource);
        }

        private void LoadRows()
        {
            _rows.Clear();
            IReportSource source = _parameters?.DataSource;
            if (source == null)
            {
                return;
            }

            _rows.Add(string.Join("\t", source.Columns.Select(column => column.Name)));
            for (int rowIndex = 0; rowIndex < source.Rows.Count; rowIndex++)
            {
                var row = source.Rows[rowIndex];
                _rows.Add(string.Join("\t", source.Columns.Select(column => row[column])));
            }
        }
    }
}
