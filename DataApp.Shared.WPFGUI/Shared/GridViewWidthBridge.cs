using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;

namespace DataApp.Shared.WPFGUI.Shared
{
    /// <summary>
    /// Keeps the column widths of a grid and of the view it shows in step: the widths the view's
    /// columns hold (e.g. from a view layout) size the grid's columns, and a width the user gives a
    /// grid column is kept on the view's column.
    /// </summary>
    public class GridViewWidthBridge
    {
        private readonly TextGridModelSimple _gridModel;
        private readonly View _view;

        public GridViewWidthBridge(TextGridModelSimple gridModel, View view)
        {
            _gridModel = gridModel;
            _view = view;
            SyncGridWidths();
        }

        /// <summary>
        /// Sizes the grid's columns by the widths the view's columns hold (a column without one is
        /// sized to its content).
        /// </summary>
        public void SyncGridWidths()
        {
            Dictionary<uint, double> widths = _view.ViewColumns.Where(columnView => columnView.Width > 0)
                .ToDictionary(columnView => columnView.ID, columnView => columnView.Width);
            if (widths.Count > 0)
            {
                _gridModel.ManualSizeColumns(widths);
            }
        }

        /// <summary>Keeps a width the user gave a grid column on the view's column.</summary>
        public void SyncViewWidth(Column column, int width)
        {
            int index = _view.ViewColumns.IndexOf(column);
            if (index < 0)
            {
                return;
            }
            _view.ViewColumns[index].Width = width;
            SyncGridWidths();
        }
    }
}
