/*
 * Draws an overlay of alternative cell texts on top of a grid view. For each cell the grid
 * presents, it finds the same row and column by ID in the overlay block. When the overlay text
 * differs from the shown text, it can swap in the overlay text, paint the background with a
 * highlight color, or both. The effect does nothing until Overlay is set. The highlight color
 * comes from the application visual service's scheme when that service is a
 * DataEditAppVisualService; otherwise it comes from GridSchemeHighlight.CreateSchema().
 */
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect.Effects;

public class CellOverlayHighlightEffect : ICellPresentEffect
{
    #region Private Datastructure

    /// <summary>
    /// The view whose column and row indexes the grid's presenters refer to; it maps each presenter
    /// position to a row and column ID.
    /// </summary>
    private readonly View _viewSource;
    private readonly GridSchemeHighlight _gridSchemeHighlight;
    /// <summary>
    /// The block holding the texts to compare against; it is looked up by ID, so its order and size
    /// need not match the view.
    /// </summary>
    private CellBlock? _cellsOverlay;
    /// <summary>
    /// When true, differing overlay text replaces the presented text.
    /// </summary>
    private bool _showChanges = true;
    /// <summary>
    /// When true, differing cells get the change highlight background; this works independently of
    /// _showChanges.
    /// </summary>
    private bool _highlightChanges = true;

    #endregion

    #region Constructor

    public CellOverlayHighlightEffect(View viewSource)
    {
        _viewSource = viewSource;

        // The cast yields null if the located service is some other IAppVisualService, which
        // selects the fallback scheme below.
        DataEditAppVisualService? monitorService = ApplicationInstance.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService;
        _gridSchemeHighlight = monitorService?.SchemeHighlight ?? GridSchemeHighlight.CreateSchema();
    }
    #endregion

    #region Public properties

    public CellBlock? Overlay
    {
        get => _cellsOverlay;
        set => _cellsOverlay = value;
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

    #endregion

    #region Working methods

    /// <summary>
    /// Leaves the presenter untouched in several cases: it is not a text cell, there is no overlay,
    /// its position falls outside the view, or its row or column ID is missing from the overlay.
    /// </summary>
    public void Apply(ICellPresenter cellPresenter)
    {
        CellPresenterCellText? presenter = cellPresenter as CellPresenterCellText;
        if (presenter == null)
        {
            return;
        }

        if (_cellsOverlay == null)
        {
            return;
        }

        if (!_viewSource.Columns.IsIndexInRange(presenter.Column))
        {
            return;
        }

        if (!_viewSource.Rows.IsIndexInRange(presenter.Row))
        {
            return;
        }

        //Find corresponding rows and cells
        Column columnSource = _viewSource.Columns[cellPresenter.Column];
        Row rowSource = _viewSource.Rows[cellPresenter.Row];

        // Matching is by ID, not position. For example, view column 3 with ID 17 pairs with
        // whichever overlay column carries ID 17.
        Column? column = _cellsOverlay.Columns.FindID(columnSource.ID);
        Row? row = _cellsOverlay.Rows.FindID(rowSource.ID);

        if (column == null || row == null)
        {
            return;
        }

        string cellTextOverlay = row[column];
        // Cells whose overlay text equals the presented text under NullEquals get neither
        // replacement nor highlight.
        if (!cellTextOverlay.NullEquals(presenter.CellText))
        {
            //Replace text
            if (_showChanges)
            {
                presenter.CellText = cellTextOverlay;
            }

            //Indicate background
            if (_highlightChanges)
            {
                presenter.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
            }
        }
    }
    #endregion
}
