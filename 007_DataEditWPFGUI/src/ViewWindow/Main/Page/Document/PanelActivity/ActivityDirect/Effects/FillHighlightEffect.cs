/*
 * Cell effect that previews a fill operation on the grid before it is applied. It acts only on
 * simple cell presenters in the fill column, matched by column ID, and, when a selection is set,
 * only on rows that the selection contains. For each such cell it asks the fill processor for the
 * new value at that position. When that value differs from the shown text, it shows the value,
 * paints the change colour, or both, depending on two switches. Without a processor or a fill
 * column no cell is touched.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.Actions.Direct.EditCell.FillProcessor;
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

public class FillHighlightEffect:ICellPresentEffect
{
    private readonly View _viewSource;
    private readonly GridSchemeHighlight _gridSchemeHighlight;

    public FillHighlightEffect(View viewSource)
    {
        _viewSource = viewSource;
        _gridSchemeHighlight = (ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? 
                                   GridSchemeHighlight.CreateSchema();
    }
    
    private IFillProcessor? _fillProcessor;
    public IFillProcessor? Processor
    {
        get => _fillProcessor;
        set => _fillProcessor = value;
    }
    
    private Column? _fillColumn;
    public Column? FillColumn
    {
        get => _fillColumn;
        set => _fillColumn = value;
    }
    
    /// <summary>
    /// When null, every row of the fill column is previewed; otherwise only rows contained in the
    /// selection.
    /// </summary>
    private CellSelection? _cellSelection;
    public CellSelection? Selection
    {
        get => _cellSelection;
        set => _cellSelection = value;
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
        if(cellPresenter is not CellPresenterCellSimple cell)
            return;
        
        if(_fillProcessor == null)
            return;
        
        if(_fillColumn == null)
            return;
        
        if(!_viewSource.Columns.IsIndexInRange(cell.Column))
            return;
        
        // The column is compared by ID, so the preview follows the fill column even when its
        // position in the view changes.
        if(_viewSource.Columns[cellPresenter.Column].ID != _fillColumn.ID)
            return;
        
        if(_cellSelection != null)
        {
            if(!_cellSelection.ContainsRow(cellPresenter.Row))
                return;
        }
        
        // The processor gets the whole view and the cell's position, not the cell's text, so the
        // value it works out can depend on other cells.
        string newValue = _fillProcessor.ProcessRow(_viewSource, cellPresenter.Column, cellPresenter.Row);
        
        
        // Returns when the computed value equals the shown text. For example, a value of "A" over
        // a shown "A" leaves the cell plain, while "A" over an empty cell paints and replaces it.
        if(!StringExtensions.NullEquals(newValue, cell.CellText) == false)
            return;
        
        if(_showChanges)
            cell.CellText = newValue;
        
        if(_highlightChanges)
            cell.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
    }
}
