using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor
{
    /// <summary>
    /// Edits a table (such as a lookup list) in a window of its own: its cells in a grid, rows added
    /// and deleted. "Save" hands the table to the caller's save function, and the window closes
    /// when the caller accepts it.
    /// </summary>
    public class WindowTableEditorModel : BaseWindowViewModel
    {
        private readonly TableEditorGridModel _gridModel = new TableEditorGridModel();
        private TableEditorParams _parameters;
        private CellSelection _cellSelection = new CellSelection();
        private RelayCommand _cmdAddRow;
        private RelayCommand _cmdDeleteRow;

        public TableEditorParams Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                _gridModel.DataSource = _parameters?.DataSource;
                _gridModel.AutoSizeColumns(true);
                RaisePropertyChanged(nameof(Parameters));
                RaisePropertyChanged(nameof(TableName));
            }
        }

        public string TableName => _parameters?.TableName ?? string.Empty;

        public TableEditorGridModel GridModel => _gridModel;

        public CellSelection CellSelection
        {
            get => _cellSelection;
            set => SetAndNotify(ref _cellSelection, value);
        }

        /// <summary>Adds an empty row at the end.</summary>
        public RelayCommand CommandAddRow => _cmdAddRow ??= new RelayCommand(ActionAddRow, objParam => _parameters?.DataSource != null);

        /// <summary>Deletes the rows of the selected cells.</summary>
        public RelayCommand CommandDeleteRow => _cmdDeleteRow ??= new RelayCommand(ActionDeleteRow, CanDeleteRow);

        /// <summary>
        /// "Save" hands the table to the save function and gives its answer; anything else gives
        /// false (the edits are dropped).
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter != "Save" || !CanCompleteOperation(parameter))
            {
                return false;
            }

            return _parameters.SaveFunction(_parameters.DataSource);
        }

        public bool CanCompleteOperation(string parameter)
        {
            return parameter != "Save" || (_parameters?.SaveFunction != null && _parameters.DataSource != null);
        }

        private void ActionAddRow(object objParam)
        {
            _parameters.DataSource.Rows.Add(_parameters.DataSource.CreateRow());
            _gridModel.NotifyAddedRows();
        }

        private bool CanDeleteRow(object objParam)
        {
            return _parameters?.DataSource != null && _cellSelection != null && !_cellSelection.IsEmpty()
                && _parameters.DataSource.Rows.IsIndexInRange(_cellSelection.Bounds.TopRow);
        }

        private void ActionDeleteRow(object objParam)
        {
            var rows = _parameters.DataSource.Rows;
            int bottom = System.Math.Min(_cellSelection.Bounds.BottomRow, rows.Count - 1);
            rows.RemoveBlock(_cellSelection.Bounds.TopRow, bottom - _cellSelection.Bounds.TopRow + 1);
            CellSelection = new CellSelection();
            _gridModel.NotifyAddedRows();
        }
    }
}
