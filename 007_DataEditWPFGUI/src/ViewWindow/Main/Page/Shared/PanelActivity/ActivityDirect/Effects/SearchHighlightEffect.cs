/*
 * Cell presentation effect that colours text cells in the grid according to a rule processor
 * context. Non-text cells, a missing cell processor, and cells outside a set selection are left
 * untouched. Other cells can show the processed value, get the change colour, or get the match
 * colour, and the change colour takes precedence over the match colour.
 */
using DataEdit.Engine.DataCleanRule;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.EditorDataCleaner;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;

/// <summary>
/// Renders search results (and their occurrences) with a highlight annotation.
/// Optionally shows the processed value of changed cells.
/// </summary>
public class SearchHighlightEffect : ICellPresentEffect
{
	readonly ProcessorContextRule _processorContext;
	readonly GridSchemeHighlight _gridSchemeHighlight;
	CellSelection _cellSelection;
	bool _showChanges = true;
	bool _highlightMatches = true;
	bool _highlightChanges = true;

	public SearchHighlightEffect(ProcessorContextRule processorContext)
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

	public bool HighlightMatches
	{
		get => _highlightMatches;
		set => _highlightMatches = value;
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

		// A null selection means every text cell is considered; with a selection, cells inside it
		// first get the muted colour, which a later change or match colour overwrites.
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

		var isHandled = false;
		// The unmodified value is kept so the match test below still sees the original text after
		// ShowChanges has replaced the displayed text.
		var originalValue = CellHelper.EmptyIfNull(cellPresenterCellText.Text);

		if (_showChanges || _highlightChanges)
		{
			string productValue = _processorContext.ProcessValue(
				cellPresenter.Column,
				cellPresenter.Row,
				originalValue);

			if (!productValue.NullEquals(originalValue))
			{
				if (_showChanges)
				{
					cellPresenterCellText.Text = productValue;
				}

				if (_highlightChanges)
				{
					cellPresenterCellText.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
					isHandled = true;
				}
			}
		}

		// Example: with ShowChanges on and HighlightChanges off, a changed cell shows the
		// processed text, isHandled stays false, and the match colour can still apply.
		if (!isHandled && _highlightMatches)
		{
			if (_processorContext.IsMatch(
				cellPresenter.Column,
				cellPresenter.Row,
				originalValue))
			{
				cellPresenterCellText.BackgroundColor = _gridSchemeHighlight.HighlightColor;
			}
		}
	}
}
