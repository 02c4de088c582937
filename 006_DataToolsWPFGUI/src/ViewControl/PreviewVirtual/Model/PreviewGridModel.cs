/*
 * Grid model that presents a ViewVirtual table, whose column objects produce cell text from a row
 * index. Row headers and row IDs use the row position itself, and column headers use the column
 * position, while cells use the column's ID. Cells of ColumnVirtualLookup columns get a highlight
 * background, which is read once from an application resource at construction.
 */
using System;


using DataTools.Engine.MultiView;
using DataTools.Engine.MultiView.Columns;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;

namespace DataTools.WPFGUI.ViewControl.PreviewVirtual.Model
{
    /// <summary>Implements a custom model, which can view the during the loading process.</summary>
    public class PreviewGridModel : TextGridModelSimple
    {
        private readonly Color? _colorStart;

        #region Construct
        public PreviewGridModel()
        {
            // FindResource throws when the key is missing. The as-cast gives null when the
            // resource is not a Color, and that null is then passed on as the background of lookup
            // cells.
            _colorStart = System.Windows.Application.Current.FindResource("DataTools.Preview.Colors.CellHighlight.Start") as Color?;
        }
        #endregion

        #region Data Handling
        private Engine.MultiView.Tables.ViewVirtual _dataSource = null;

        public Engine.MultiView.Tables.ViewVirtual DataSource
        {
            get => _dataSource;
            set
            {
                if (!object.Equals(_dataSource, value))
                {
                    _dataSource = value;
                    NotifyRefresh();
                }
            }
        }

        /// <summary>Gets the column count.</summary>
        public override int ColumnCount
        {
            // Zero when no view is set. Rows come from the view's RowCount rather than from a row
            // collection.
            get => _dataSource?.Columns.Count ?? 0;
        }

        /// <summary>Gets the row count.</summary>
        public override int RowCount
        {
            get => _dataSource?.RowCount ?? 0;
        }

        #endregion
        #region Presentation Methods

        /// <summary>Presents the grid header.</summary>
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;
        }

        /// <summary>Presents the column header.</summary>
        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;

            int c = presenter.Column;
            if (ds.IsColumnIndexInRange(c))
            {
                var col = ds.Columns[c];
                // Here the column's position is its header ID, while PresentCell reports col.ID.
                presenter.ColumnID = (uint)c;
                presenter.ColumnName = col.Name;
            }
        }

        /// <summary>Presents the row header.</summary>
        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;
            // During measurement passes the base implementation decides what the row header shows.
            if (presenter.CellStatus.IsMeasurement())
            {
                base.PresentRowHeader(presenter);
                return;
            }

            int r = presenter.Row;
            if (ds.IsRowIndexInRange(r))
            {
                // Row 0 gets RowID 0, so IDs are positions. A row out of range keeps the
                // presenter's values.
                presenter.RowID = (uint)r;
            }
        }

        /// <summary>Presents the cell.</summary>
        public override void PresentCell(CellPresenterCellText presenter)
        {
            var ds = _dataSource;
            if (ds == null) return;

            int r = presenter.Row, c = presenter.Column;
            if (ds.IsRowIndexInRange(r))
            {
                var col = ds.Columns[c];
                presenter.ColumnID = col.ID;
                presenter.RowID = (uint)r;
                // The cell text comes from the column. For example, row 5 in column 2 reads
                // ds.Columns[2].GetValue(5).
                presenter.CellText = col.GetValue(r);

                // Any other column type leaves BackgroundColor as the presenter already had it.
                if (col is ColumnVirtualLookup)
                {
                    presenter.BackgroundColor = _colorStart;
                }
            }
        }

        #endregion
    }
}
