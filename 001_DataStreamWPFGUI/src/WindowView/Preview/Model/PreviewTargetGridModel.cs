/*
 * Fills row and column IDs, header names and cell text by index from a preview table, with zero
 * rows and columns when none is set. Each cell is read as a PreviewCell, and changed cells are
 * tinted. The tint is blended between two colour resources looked up once at construction. It
 * moves toward the end colour as a cell's change count grows and reaches it at 15 changes. Cells
 * whose value is not a PreviewCell get no text or IDs from this model.
 */
using DataApp.Shared.Engine.Exchange.Stage;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using WelmeLio.Core.TextTable.Storage.Shared.Extensions;
using WelmeLio.Core.WPFGUI.Areas.Confirmation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using System.Windows;
using System.Windows.Media;

namespace DataStream.WPFGUI.WindowView.Preview.Model
{
    public class PreviewTargetGridModel : TextGridModelSimple
    {
        private PreviewTable _dataSource;
        private readonly Color? _colorStart;
        private readonly Color? _colorEnd;

        public PreviewTargetGridModel()
        {
            // A missing resource, or one that is not a Color, gives null; Convert then uses
            // default(Color) for that end, whose RGB channels are zero.
            _colorStart = Application.Current.TryFindResource("DataStream.Preview.Colors.CellHighlight.Start") as Color?;
            _colorEnd = Application.Current.TryFindResource("DataStream.Preview.Colors.CellHighlight.End") as Color?;
        }

        public PreviewTable DataSource
        {
            get { return _dataSource; }
            set
            {
                if (!Equals(_dataSource, value))
                {
                    _dataSource = value;
                    // Only a different table triggers the refresh.
                    NotifyRefresh();
                }
            }
        }

        public override int ColumnCount => _dataSource?.Columns.Count ?? 0;

        public override int RowCount => _dataSource?.Rows.Count ?? 0;

        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }
        }

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }

            if (dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                var column = dataSource.Columns[presenter.Column];

                presenter.ColumnID = column.ID;
                presenter.ColumnName = column.Name;
      
            }
        }


        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }

            // Measurement passes go to the base presenter without a row ID lookup.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);
                return;
            }

            if (dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                var row = dataSource.Rows[presenter.Row];

                presenter.RowID = row.ID;
            }
        }

        public override void PresentCell(CellPresenterCellSimple presenter)
        {
            var dataSource = _dataSource;
            if (dataSource == null)
            {
                return;
            }

            {
                int intRow = presenter.Row;
                int intCol = presenter.Column;

                if (dataSource.Rows.IsIndexInRange(presenter.Row))
                {
                    var row = dataSource.Rows[intRow];
                    var column = dataSource.Columns[intCol];

                    // Values of any other type fail the as-cast, which leaves the presenter's
                    // text, IDs and colour untouched.
                    var cellInfo = row[column] as PreviewCell;
                    if (cellInfo != null)
                    {
                        presenter.ColumnID = column.ID;
                        presenter.RowID = row.ID;
                        presenter.CellText = cellInfo.Value;
                        // Unchanged cells keep whatever background the presenter already has.
                        if (cellInfo.HasChanged)
                        {
                            presenter.BackgroundColor = Convert(cellInfo.ChangeCount);
                        }
                    }
                }
            }
        }

        private Color Convert(int changeCount)
        {
            // Fraction of the way from start to end, capped at 1; e.g. 3 changes gives 0.2, and 15
            // or more gives 1.0.
            var percentage = System.Math.Min(1.0d, (changeCount / 15.0d));
            var start = _colorStart.GetValueOrDefault();
            var end = _colorEnd.GetValueOrDefault();

            // Each channel is interpolated and truncated to a byte, and FromRgb makes the result
            // fully opaque; e.g. start R 255, end R 155 and fraction 0.2 give 255 - 100 × 0.2 =
            // 235.
            return Color.FromRgb(
                (byte)(start.R + (end.R - start.R) * percentage),
               (byte)(start.G + (end.G - start.G) * percentage),
               (byte)(start.B + (end.B - start.B) * percentage)
            );
        }
    }
}
