/*
 * Adapts a View of text columns and rows to the grid model so a grid can display it. Row and
 * column counts come from the assigned view and are zero when none is assigned. Each present call
 * fills the presenter with the IDs, header names or cell text for the requested index. Assigning a
 * different DataSource calls NotifyRefresh so the grid redraws. The constructor adds multiline
 * effects to column headers and cells, coloured from the application's highlight scheme, or from a
 * newly created scheme when the located visual service is not a DataEditAppVisualService.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Effects;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools.Model;

public class FillLookupGridModel : TextGridModelSimple
{
	private View? _dataSource;

	public View? DataSource
	{
		get
		{
			return _dataSource;
		}
		set
		{
			if (!object.Equals(_dataSource, value))
			{
				_dataSource = value;
				// Refresh runs only on an actual change of view, so reassigning the same view does
				// not redraw.
				NotifyRefresh();
			}
		}
	}

	public override int ColumnCount
	{
		get
		{
			if (_dataSource != null)
			{
				return _dataSource.Columns.Count;
			}
			return 0;
		}
	}

	public override int RowCount
	{
		get
		{
			if (_dataSource != null)
			{
				return _dataSource.Rows.Count;
			}
			return 0;
		}
	}

	public FillLookupGridModel()
	{
		// The cast yields null for any other IAppVisualService implementation, and then the ??
		// falls back to CreateSchema.
		GridSchemeHighlight gridSchemeHighlight = (ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
		base.ColumnHeaderEffects.Add(new MultiLineEffectColumn(gridSchemeHighlight.MultilineTextColor));
		base.CellEffects.Add(new MultiLineEffectCell(gridSchemeHighlight.MultilineTextColor));
	}

	public override void PresentGridHeader(CellPresenterGridHeader presenter)
	{
		_ = _dataSource;
	}

	public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
	{
		if (_dataSource == null)
		{
			return;
		}
		// Out-of-range column indexes leave the presenter untouched instead of throwing.
		if (_dataSource.Columns.IsIndexInRange(presenter.Column))
		{
			Column column = _dataSource.Columns[presenter.Column];
			presenter.ColumnID = column.ID;
			presenter.ColumnName = column.Name;
			// Every column type except NumberInt clears LeftAlign; integer columns keep whatever
			// alignment the presenter already had.
			if (column.ColumnType != TextType.NumberInt)
			{
				presenter.LeftAlign = false;
			}
		}
	}

	public override void PresentRowHeader(CellPresenterRowHeader presenter)
	{
		if (_dataSource == null)
		{
			return;
		}
		// Measurement passes go to the base implementation, so sizing does not depend on row IDs.
		if (CellStateHelper.IsMeasurement(presenter.CellStatus))
		{
			base.PresentRowHeader(presenter);
		}
		else if (_dataSource.Rows.IsIndexInRange(presenter.Row))
		{
			Row row = _dataSource.Rows[presenter.Row];
			presenter.RowID = row.ID;
		}
	}

	public override void PresentCell(CellPresenterCellText presenter)
	{
		if (_dataSource == null)
		{
			return;
		}
		int row = presenter.Row;
		int column = presenter.Column;
		// Only the row index is range-checked here; the column index comes straight from the
		// presenter.
		if (_dataSource.Rows.IsIndexInRange(presenter.Row))
		{
			Row rowItem = _dataSource.Rows[row];
			Column columnItem = _dataSource.Columns[column];
			presenter.ColumnID = columnItem.ID;
			presenter.RowID = rowItem.ID;
			// The cell text is looked up by indexing the row with the column object, not with an
			// integer position.
			presenter.CellText = rowItem[columnItem];
			if (columnItem.ColumnType != TextType.NumberInt)
			{
				presenter.LeftAlign = false;
			}
		}
	}
}
