/*
 * Cell effect that previews a toolbox rule on the grid by working out each cell's new value
 * through the rule context. When a selection is set, cells outside it are left untouched and cells
 * inside it get the muted background. Where the rule's value differs from the shown text, the cell
 * shows the new value, the change colour, or both, depending on two switches. Unlike the search
 * effect, it does no match highlighting.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.EditorDataCleaner;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;

public class ToolBoxHighlightEffect:ICellPresentEffect
{
    private readonly ProcessorContextRule _processorContext;
    private readonly GridSchemeHighlight _gridSchemeHighlight;

    public ToolBoxHighlightEffect(ProcessorContextRule processorContext)
    {
        _processorContext = processorContext;
        _gridSchemeHighlight = (ZoneApplication.Current.Services.Locate<IAppVisualService>() as DataEditAppVisualService)?.SchemeHighlight ?? 
                                   GridSchemeHighlight.CreateSchema();
    }
    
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
        if(cellPresenter is not CellPresenterBase cell)
            return;
        
        // Without a cell processor in the rule context no cell is touched, not even the muted
        // selection colour.
        if(_processorContext?.CellProcessor == null)
            return;
        
        if(_cellSelection != null)
        {
            if(!_cellSelection.ContainsCell(cellPresenter.Column, cellPresenter.Row))
                return;
            
            // The muted colour marks the selected area and is overwritten below when the cell's
            // value changes with change highlighting on.
            cell.BackgroundColor = _gridSchemeHighlight.HighlightColorMuted;
        }
       
        // The cell's text goes to the rule as it is, not turned into an empty string first.
        string newVal = _processorContext.ProcessValue(cellPresenter.Column, cellPresenter.Row, cell.Text);
        
        // For example, if the rule makes "abc" into "ABC", the cell shows "ABC" in the change
        // colour; an unchanged value keeps the muted or original background.
        if(!StringExtensions.NullEquals(newVal, cell.Text))
        {
            if(_showChanges)
                cell.Text = newVal;
            
            if(_highlightChanges)
                cell.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
        }
    }
}
