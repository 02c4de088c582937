/*
 * Cell effect that previews values from an overlay block on top of the grid. For each simple cell
 * presenter it finds the overlay row and column with the same IDs as the view's row and column.
 * When the overlay value differs from the shown text, it replaces the text, paints the change
 * colour, or both, depending on two switches. Colours come from the application's highlight
 * scheme, or from a freshly created scheme when that service is not the DataEdit one.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;

public class CellOverlayHighlightEffect:ICellPresentEffect
{
    private readonly View _viewSource;
    private readonly GridSchemeHighlight _gridSchemeHighlight;

    public CellOverlayHighlightEffect(View viewSource)
    {
        _viewSource = viewSource;
        _gridSchemeHighlight = (ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? 
                                   GridSchemeHighlight.CreateSchema();
    }
    
    /// <summary>
    /// With no overlay set, Apply leaves every cell untouched.
    /// </summary>
    private CellBlock? _cellsOverlay;
    public CellBlock? Overlay
    {
        get => _cellsOverlay;
        set => _cellsOverlay = value;
    }
    
    private bool _showChanges = true;
    public bool ShowChanges
    {
        get => _showChanges;
        set => _showChanges = value;
    }
    
    private bool _highlightChanges = true;
    public bool HighlightChanges
    {
        get => _highlightChanges;
        set => _highlightChanges = value;
    }
    
    public void Apply(ICellPresenter cellPresenter)
    {
        // Only simple cell presenters are handled; other presenter types pass through unchanged.
        if(cellPresenter is not CellPresenterCellSimple cell)
            return;
        
        if(_cellsOverlay == null)
            return;
            
        // The range checks come before indexing, since presenters can refer to positions outside
        // the view.
        if(!_viewSource.Columns.IsIndexInRange(cell.Column))
            return;
            
        if(!_viewSource.Rows.IsIndexInRange(cell.Row))
            return;
        
        Column colView = _viewSource.Columns[cellPresenter.Column];
        Row rowView = _viewSource.Rows[cellPresenter.Row];
        
        // Rows and columns are matched by ID, not position, so the overlay may hold a subset in
        // any order; cells with no counterpart are left as they are.
        Column? colOverlay = _cellsOverlay.Columns.FindID(colView.ID);
        Row? rowOverlay = _cellsOverlay.Rows.FindID(rowView.ID);
        
        if(colOverlay == null || rowOverlay == null)
            return;
        
        string newVal = rowOverlay[colOverlay];
        
        // Returns when the overlay value equals the shown text. For example, overlay "11" against
        // shown "10" goes on to replace the text and paint the cell, while "10" against "10"
        // leaves it alone.
        if(!StringExtensions.NullEquals(newVal, cell.CellText) == false)
            return;
        
        if(_showChanges)
            cell.CellText = newVal;
        
        if(_highlightChanges)
            cell.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
    }
}
