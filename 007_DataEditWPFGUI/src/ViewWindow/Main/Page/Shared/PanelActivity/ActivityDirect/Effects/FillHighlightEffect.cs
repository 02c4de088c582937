using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;

/// <summary>
///     Presents a highlight to the presenter
/// </summary>
public class FillHighlightEffect : ICellPresentEffect
{
    /// <summary>
    ///     Source to be used for the presenter effect
    /// </summary>
    private readonly View _viewSource;

    /// <summary>
    ///     Highlight to be applied to the cells
    /// </summary>
    private readonly GridSchemeHighlight _gridSchemeHighlight;

    /// <summary>
    ///     Processor that computes the filled value of a cell
    /// </summary>
    private IFillProcessor? _fillProcessor;

    /// <summary>
    ///     Gets or sets the fill column to be processed
    /// </summary>
    private Column? _fillColumn;

    /// <summary>
    ///     Gets or sets the cell selection
    /// </summary>
    private CellSelection? _cellSelection;

    /// <summary>
    ///     Gets or sets a value indicating whether to show changes
    /// </summary>
    private bool _showChanges = true;

    /// <summary>
    ///     Gets or sets a value indicating whether to highlight changes
    /// </summary>
    private bool _highlightChanges = true;

    public FillHighlightEffect(View viewSource)
    {
        _viewSource = viewSource;
        // Uses the scheme highlight from the app visual service when that service is a
        // DataEditAppVisualService, otherwise a freshly created scheme, so a highlight is always
        // available.
        _gridSchemeHighlight = (ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight
            ?? GridSchemeHighlight.CreateSchema();
    }

    public IFillProcessor? Processor
    {
        get => _fillProcessor;
        set => _fillProcessor = value;
    }

    public Column? FillColumn
    {
        get => _fillColumn;
        set => _fillColumn = value;
    }

    public CellSelection? Selection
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

    /// <summary>
    /// Called once per presented cell; any guard failing leaves the cell exactly as the grid drew
    /// it, so only cells in the fill column and, when set, selected rows are touched.
    /// </summary>
    public void Apply(ICellPresenter cellPresenter)
    {
        if (cellPresenter is not CellPresenterCellText filterCellPresenter)
            return;

        if (_fillProcessor == null)
            return;

        if (_fillColumn == null)
            return;

        // The view's column collection is indexed by the presenter's column, so an out-of-range
        // index must return before that lookup.
        if (!_viewSource.Columns.IsIndexInRange(filterCellPresenter.Column))
            return;

        // Matches by column ID rather than position, so the effect follows the fill column
        // wherever it sits in the view.
        if ((_viewSource.Columns[cellPresenter.Column].ID != _fillColumn!.ID))
            return;

        // A null selection means every visible row in the fill column is previewed.
        if ((_cellSelection != null) && (!_cellSelection.ContainsRow(cellPresenter!.Row)))
            return;

        var newValue = Processor!.ProcessRow(_viewSource, cellPresenter!.Column,cellPresenter.Row);

        // Only a value that differs from the shown text changes anything, so cells the fill would
        // leave unchanged keep their normal text and colour.
        if (!newValue.NullEquals(filterCellPresenter.CellText))
        {
            // ShowChanges and HighlightChanges are independent: the new value can be shown without
            // colouring, or the cell coloured while keeping its current text.
            if (_showChanges)
                filterCellPresenter.CellText = newValue;
            
            if (_highlightChanges)
                filterCellPresenter.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
        }
    }
}
