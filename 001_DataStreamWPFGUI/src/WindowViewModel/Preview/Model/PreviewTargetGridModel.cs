/*
 * Adapts a PreviewTable to the text grid. Column and row counts come straight from the table, and
 * each presenter is filled with the IDs, names and text of the header or cell it asks for. Changed
 * cells get a background shaded by how often they changed. Assigning a different DataSource calls
 * NotifyRefresh so the grid reads the table again. While there is no source, the counts are zero
 * and every presenter is left untouched.
 */
namespace DataStream.WPFGUI.WindowViewModel.Preview.Model;

using DataStream.WPFGUI.WindowViewModel.Preview.PreviewStore;
using WelmeLio.Common;
using WelmeLio.Common.Text;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Skin.Style;
using System;
using System.Windows.Media;

public class PreviewTargetGridModel : TextGridModelSimple
{
  private PreviewTable? _dataSource;

  public PreviewTable? DataSource
  {
    get => _dataSource;
    set
    {
      // Equals stops a refresh when the same or an equal table is assigned again, and assigning
      // null over null does nothing.
      if (!Equals(_dataSource, value)) {
        _dataSource = value;
        NotifyRefresh();
      }
    }
  }

  #region TextGridModelSimple implementation

  public override int ColumnCount => _dataSource == null ? 0 : _dataSource.Columns.Count;

  public override int RowCount => _dataSource == null ? 0 : _dataSource.Rows.Count;

  public override void PresentGridHeader(CellPresenterGridHeader presenter) { }

  public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
  {
    if (_dataSource == null)
      return;

    // A column index the table lacks leaves the header blank instead of throwing.
    if (_dataSource.Columns.IsIndexInRange(presenter.Column)) {
      var column = _dataSource.Columns[presenter.Column];
      presenter.ColumnID = column.ID;
      presenter.ColumnName = column.Name;
    }
  }

  public override void PresentRowHeader(CellPresenterRowHeader presenter)
  {
    if (_dataSource == null)
      return;

    // Measurement passes go to the base implementation instead of reading a row.
    if (presenter.CellStatus.IsMeasurement()) {
      base.PresentRowHeader(presenter);
    }
    else if (_dataSource.Rows.IsIndexInRange(presenter.Row)) {
      var row = _dataSource.Rows[presenter.Row];
      presenter.RowID = row.ID;
    }
  }

  public override void PresentCell(CellPresenterCellSimple presenter)
  {
    if (_dataSource == null)
      return;

    var row = presenter.Row;
    var column = presenter.Column;

    if (_dataSource.Rows.IsIndexInRange(presenter.Row)) {
      var rowSource = _dataSource.Rows[row];
      var columnSource = _dataSource.Columns[column];
      // A cell that is not a PreviewCell, null included, leaves the presenter unchanged.
      if (rowSource[columnSource] is PreviewCell sourceCell) {
        presenter.ColumnID = columnSource.ID;
        presenter.RowID = rowSource.ID;
        presenter.CellText = sourceCell.Value?.ToString();

        // Comparing to true means a null or false HasChanged keeps the default background.
        if (sourceCell.HasChanged == true)
          presenter.BackgroundColor = Convert(sourceCell.ChangeCount);
      }
    }
  }
  #endregion

  /// <summary>
  /// Converts a number into a color falling between LightGoldenrodYellow and Goldenrod
  /// </summary>
  private Color Convert(int changeCount)
  {
    // Fifteen or more changes give full Goldenrod, and zero gives LightGoldenrodYellow. For 5
    // changes the factor is 1/3, which gives (239, 221, 150) after the byte cast truncates.
    double percentage = Math.Min(1, changeCount / 15d);

    Color start = Colors.LightGoldenrodYellow;
    Color end = Colors.Goldenrod;

    byte r = (byte)(start.R + (end.R - start.R) * percentage);
    byte g = (byte)(start.G + (end.G - start.G) * percentage);
    byte b = (byte)(start.B + (end.B - start.B) * percentage);

    return Color.FromRgb(r, g, b);
  }
}
