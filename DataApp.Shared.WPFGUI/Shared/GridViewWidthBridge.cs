using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;

namespace DataApp.Shared.WPFGUI.Shared
{
    /// <summary>
    /// Keeps the column widths of a grid and of the view it shows in step: the widths the view
    /// holds (e.g. from a view layout) size the grid's columns, and a width the user gives a grid
    /// column is kept on the view's column.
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
        /// Sizes the grid's columns from the widths the view's shown columns hold (a column without
        /// a width is sized to its content).
        /// </summary>
        public void SyncGridWidths()
        {
            List<double> widths = _view.ViewColumns.Where(columnView => columnView.Visible)
                .Select(columnView => columnView.Width > 0 ? columnView.Width : double.NaN)
                .ToList();
            if (widths.Any(width => !double.IsNaN(width)))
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

            // the grid keeps the width too, so that a redraw does not size the column again
            int shownIndex = _view.Columns.IndexOf(column);
            if (shownIndex >= 0)
            {
                List<double> widths = _gridModel.ColumnWidths.ToList();
                while (widths.Count <= shownIndex)
                {
                    widths.Add(double.NaN);
                }
                widths[shownIndex] = width;
                _gridModel.ManualSizeColumns(widths);
            }
        }
    }
}
