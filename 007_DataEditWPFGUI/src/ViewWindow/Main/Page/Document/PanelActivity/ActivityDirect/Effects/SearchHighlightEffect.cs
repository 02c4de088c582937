/*
 * Cell effect that previews a search rule on the grid, marking matching cells and showing
 * replacements. When a selection is set, cells outside it are left untouched and cells inside it
 * get the muted colour first. The rule then works out each cell's new value. A differing value may
 * replace the text and paint the change colour, and a cell not painted for a change may instead
 * get the match colour. Background colours overwrite one another, so a cell ends with change,
 * match or muted colour, in that order of precedence.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using DataApp.Shared.WPFGUI.Services;
using DataEdit.Engine.EditorDataCleaner;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect.Effects;

public class SearchHighlightEffect:ICellPresentEffect
{
    private readonly ProcessorContextRule _processorContext;
    private readonly GridSchemeHighlight _gridSchemeHighlight;

    public SearchHighlightEffect(ProcessorContextRule processorContext)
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
    
    private bool _highlightMatches = true;
    public bool HighlightMatches
    {
        get => _highlightMatches;
        set => _highlightMatches = value;
    }
    
    private bool _highlightChanges = true;
    public bool HighlightChanges
    {
        get => _highlightChanges;
        set => _highlightChanges = value;
    }
    
    public void Apply(ICellPresenter cellPresenter)
    {
        // Any base cell presenter is accepted, which is broader than the simple presenter that the
        // overlay and fill effects require.
        if(cellPresenter is not CellPresenterBase cell)
            return;
        
        // Without a cell processor in the rule context no cell is touched, not even the muted
        // selection colour.
        if(_processorContext?.CellProcessor == null)
            return;
        
        if(_cellSelection != null)
        {
            if(_cellSelection.ContainsCell(cellPresenter.Column, cellPresenter.Row))
                cell.BackgroundColor = _gridSchemeHighlight.HighlightColorMuted;
            else
                return;
        }
        
        bool changeHighlight = false;
        // A null cell text is turned into an empty string before it goes to the rule.
        string? text = CellHelper.EmptyIfNull(cell.Text);
        // When both switches are off, the rule's value is never worked out and only the match test
        // can colour the cell.
        if(_showChanges || _highlightChanges)
        {
            string newVal = _processorContext.ProcessValue(cellPresenter.Column, cellPresenter.Row, text);
        
            if(!StringExtensions.NullEquals(newVal, text))
            {
                if(_showChanges)
                    cell.Text = newVal;
            
                if(_highlightChanges)
                {
                    cell.BackgroundColor = _gridSchemeHighlight.HighlightColorChange;
                    changeHighlight = true;
                }
            }
        }
        
        // The match colour is skipped only when a change colour was painted. With change
        // highlighting off, a changed cell can still get the match colour.
        if(!changeHighlight)
        {
            if(_highlightMatches)
            {
                // The match test runs on the original text, even when the cell now shows the
                // replaced value.
                bool match = _processorContext.IsMatch(cellPresenter.Column, cellPresenter.Row, text);
                if(match)
                    cell.BackgroundColor = _gridSchemeHighlight.HighlightColor;
            }
        }
    }
}
