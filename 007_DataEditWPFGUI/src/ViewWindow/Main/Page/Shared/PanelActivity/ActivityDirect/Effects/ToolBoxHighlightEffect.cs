/*
 * Cell presentation effect that shows how a rule processor context would change each text cell. It
 * skips non-text cells, a missing cell processor and, when a selection is set, cells outside it;
 * cells inside the selection get the muted colour first. Each remaining cell is run through
 * ProcessValue, and when the result differs the effect can display it and paint the change colour
 * over the muted one.
 */
using DataEdit.Engine.DataCleanRule;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.EditorDataCleaner;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;

/// <summary>
/// Shows the processed value of cells and highlights changed cells.
/// </summary>
public class ToolBoxHighlightEffect : ICellPresentEffect
{
	readonly ProcessorContextRule _processorContext;
	readonly GridSchemeHighlight _gridSchemeHighlight;
	CellSelection _cellSelection;
	bool _showChanges = true;
	bool _highlightChanges = true;

	public ToolBoxHighlightEffect(ProcessorContextRule processorContext)
	{
		_processorContext = processorContext;
		var visualService = ApplicationInstance.Current.Services
			.Locate<IAppVisualService>() as DataEditAppVisualService;
		_gridSchemeHighlight =
			visualService?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
	}

	public CellSelection Selection
	{
		get => _cellSelection;
		set => _cellSelection = value;
	}

	public bool ShowChanges
	{
		get => _showChanges;
		set => _showChanges = value;
	}

	public bool HighlightChanges
	{
		get => _highlightChanges;
		set => _highlightChanges = value;
	}

	public void Apply(ICellPresenter cellPresenter)
	{
		if (cellPresenter is not CellPresenterCellText cellPresenterCellText)
		{
			return;
		}

		if (_processorContext?.CellProcessor is null)
		{
			return;
		}

		if (_cellSelection != null)
		{
			if (_cellSelection.ContainsCell(cellPresenter.Column, cellPresenter.Row))
			{
				cellPresenterCellText.BackgroundColor = _gridSchemeHighlight.HighlightColorMuted;
			}
			else
			{
				return;
			}
		}

		// The displayed text is passed as it is, without replacing null by an empty string, and
		// that same text is compared against the result below.
		string productValue = _processorContext.ProcessValue(
			cellPresenter.Column,
			cellPresenter.Row,
			cellPresenterCellText.Text);

		if (!productValue.NullEquals(cellPresenterCellText.Text))
		{
			// ShowChanges and HighlightChanges act independently, so with only ShowChanges on, the
			// new text appears without a colour change.
			if (_showChanges)
			{
				cellPresenterCellText.Text = productValue;
			}

			if (_highlightChanges)
			{
				cellPresenterCellText.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
			}
		}
	}
}
