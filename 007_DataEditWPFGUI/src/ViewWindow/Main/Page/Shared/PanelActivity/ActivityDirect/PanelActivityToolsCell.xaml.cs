/*
 * Hosts the cell tools activity panel: a WPF list of tools and a view model that holds one
 * sub-panel per chosen tool code. Setting CurrentRuleCode lower-cases the code and builds the
 * matching sub-panel. It then sends MsgShowIndex so the view selects and scrolls to the list item
 * whose Tag matches. Replacing CurrentPanel saves and disposes the old sub-panel and removes its
 * preview effect from the grid. It then starts the period callback and adds the new sub-panel's
 * preview effect. Selection changes, sub-panel notifications and activation keep that effect in
 * step, redrawing the grid when the sub-panel reports a change.
 */
using DataEdit.Engine.Actions.Interface;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Messages;
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.CellTools;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support;
using System;
using System.Linq;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

/// <summary>
/// Interaction logic for PanelActivityToolsCell.xaml
/// </summary>
public partial class PanelActivityToolsCell : UserControl
{
    #region Constructor

    public PanelActivityToolsCell()
    {
        InitializeComponent();

        //Register for messages
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
            
        //Cleanup just deregisters from the mediator.
        Unloaded += View_Unloaded;
           
    }
    #endregion
        
    #region Cleanup
        
    /// <summary>
    /// Unloading drops every mediator registration of this control and arms a one-shot Loaded
    /// handler that registers again. A control removed from and returned to the visual tree
    /// therefore resumes receiving MsgShowIndex. Each handler unhooks itself before hooking the
    /// other, so only one of them is pending at a time.
    /// </summary>
    private void View_Unloaded(object sender, RoutedEventArgs e)
    {
        Unloaded -= View_Unloaded;
        ApplicationInstance.Current.Mediator.UnRegister(this);
        Loaded += View_Loaded;
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
        Loaded -= View_Loaded;
        ApplicationInstance.Current.Mediator.Register<MsgShowIndex>(this, MsgShowIndex_Handler);
        Unloaded += View_Unloaded;
    }

    #endregion
        
    #region Message Handlers

    private bool MsgShowIndex_Handler(object? sender, MsgShowIndex message)
    {
        // Tags are compared case-insensitively. If no item matches, the current selection is kept.
        ListBoxItem? listItem = listTools.Items.OfType<ListBoxItem>().FirstOrDefault(item => string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
        if (listItem != null)
        {
            listItem.IsSelected = true;
            ListBox? listParent = listTools;
            // The scroll is queued on the dispatcher so it runs after the selection change has
            // been processed.
            listParent?.Dispatcher.BeginInvoke(new Action(() => listParent.ScrollIntoView(listItem)));
        }
        return true;
    }

    #endregion

    #region Properties

    public PanelActivityToolsCellModel? ViewModel
    {
        get { return DataContext as PanelActivityToolsCellModel; }
    }

    #endregion
}

public class PanelActivityToolsCellModel : BasePanelActivityModel
{
    #region Local Data

    /// <summary>
    /// Starts empty so that the constructor's assignment counts as a change and builds the first
    /// tool.
    /// </summary>
    private string _currentRuleCode = string.Empty;
    private IActivitySubPanel? _activitySubPanel;
    private readonly IDataEditResourceService _sharedResource;
    /// <summary>
    /// Preview effect supplied by the current sub-panel. It is null when there is no sub-panel or
    /// the sub-panel supplies none.
    /// </summary>
    private ICellPresentEffect? _fillHighlight;

    #endregion

    #region Constructor

    public PanelActivityToolsCellModel(IDocumentView gridView)
        : base(gridView)
    {
        _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            
        // Because the field starts empty, this loads the fill-step tool and announces it to the
        // view.
        CurrentRuleCode = "cell_fill_step";
    }

    protected override void DisposeObject()
    {
        // Setting null runs the setter's teardown: it saves settings, removes the preview effect
        // and disposes the sub-panel.
        CurrentPanel = null;
            
        base.DisposeObject();
    }

    #endregion

    #region Visible

    public override bool ShowClose => true;
        
    #endregion

    #region Public properties
        
    public override string Title => "Cell Tools";

    public override ActivityPanelType PanelType => ActivityPanelType.CellTools;

    public override int MinuminHeight => 270;

    public string CurrentRuleCode
    {
        get => _currentRuleCode;

        set
        {
            // Lower-casing makes codes that differ only in case count as equal, so they do not
            // rebuild the tool.
            value = value?.ToLower();
            if (SetAndNotify(ref _currentRuleCode, value))
            {
                ShowTool(_currentRuleCode);
                ApplicationInstance.Current.Mediator.SendOne(this, new MsgShowIndex(_currentRuleCode));
            }
        }
    }
        
    public IActivitySubPanel? CurrentPanel
    { 
        get => _activitySubPanel;

        private set
        {
            // Reassigning the same instance skips the teardown, which would otherwise dispose the
            // panel that is being kept.
            if (!Equals(_activitySubPanel, value))
            {
                if (_activitySubPanel != null)
                {
                    _activitySubPanel.SaveSettings();
                        
                    // The preview must be removed before disposal and before the new panel's
                    // CreatePreview overwrites _fillHighlight.
                    DestroyPreview();
                        
                    _activitySubPanel.Dispose();
                    _activitySubPanel = null;
                }
                
                _activitySubPanel = value;
                if (_activitySubPanel != null)
                {
                    StartPeriodCallback();
                        
                    CreatePreview();
                }
                    
                RaisePropertyChanged(nameof(CurrentPanel));
                // CommandUpdateAll forwards to the current sub-panel's command, so bindings to it
                // must refresh too.
                RaisePropertyChanged(nameof(CommandUpdateAll));
                    
                // Forces a full redraw so highlights from the old panel disappear even if the new
                // one reports no change. When the new value is null, UpdatePreview returns early
                // and no redraw happens.
                UpdatePreview(true);
            }
        }
    }
        
    public ICellPresentEffect? FillHighlight => _fillHighlight;

    #endregion

    #region Commands

    public override ICommand? CommandUpdateAll => _activitySubPanel?.CommandPanelExecute;
    public override ICommand? CommandRefresh => null;

    #endregion

    #region Base Overrides

    public override void SaveState()
    {
    }

    public override void LoadState()
    {
    }

    protected override bool PeriodCallback()
    {
        // Returns false when no sub-panel is shown; otherwise it returns the sub-panel's own
        // answer.
        return _activitySubPanel != null && _activitySubPanel.PeriodCallback();
    }

    protected override void OnActivated()
    {
        if (GridView != null && _fillHighlight is not null)
        {
            // Activation puts the current preview effect back on the grid, and deactivation takes
            // it off.
            GridView.CellEffects.Add(_fillHighlight);
        }

        base.OnActivated();
    }

    protected override void OnDeActivated()
    {
        if (GridView != null && _fillHighlight is not null)
        {
            GridView.CellEffects.Remove(_fillHighlight);
        }

        base.OnDeActivated();
    }

    protected override void OnAsyncAction(ExecutionType execution)
    {
        switch (execution)
        {
            case ExecutionType.AsyncStart:
                // Forwards the start and end of background work to the sub-panel as true and
                // false.
                _activitySubPanel?.OnBackgroundUpdate(true);
                break;
            case ExecutionType.AsyncComplete:
                _activitySubPanel?.OnBackgroundUpdate(false);
                break;
        }

        base.OnAsyncAction(execution);
    }

    protected override void SelectionChanged()
    {
        // Refreshes the preview for the new selection but redraws only if the sub-panel reports
        // the effect changed.
        UpdatePreview(false);

        base.SelectionChanged();
    }

    #endregion

    #region Public Methods

    internal void SubPanelChanged()
    {
        // Queues the update on the application dispatcher, so it runs later on the UI thread
        // rather than inside the caller's own change handling.
        Application.Current.Dispatcher.BeginInvoke(new Action(()
            => { UpdatePreview(false); }));
    }

    #endregion
        
    #region Private Methods

    /// <summary>
    /// Unknown or empty codes leave the current panel in place. For example, "cell_fill_lookup"
    /// builds a SubCellTools_FillLookupModel bound to this model.
    /// </summary>
    private void ShowTool(string strPanelType)
    {
        if (string.IsNullOrEmpty(strPanelType))
        {
            return;
        }

        BasePanelActivitySubModel? tools = null;

        CurrentPanel?.SaveSettings();

        //Normal find
        switch (strPanelType.ToLower())
        {
            case "cell_fill_step":
                tools = new SubCellTools_FillStepModel(this);
                break;

            case "cell_fill_calculated":
                tools = new SubCellTools_FillCalculatedModel(this);
                break;

            case "cell_fill_expression":
                tools = new SubCellTools_FillExpressionModel(this);
                break;

            case "cell_fill_lookup":
                tools = new SubCellTools_FillLookupModel(this);
                break;
        }

        if (tools is not null)
        {
            CurrentPanel = tools;
        }
    }

    #endregion

    #region Preview Functions

    private void CreatePreview()
    {
        if (_activitySubPanel == null)
        {
            return;
        }
            
        // The sub-panel may return null, in which case no effect is added and UpdatePreview passes
        // null back to it.
        _fillHighlight = _activitySubPanel.CreatePreviewEffect();
        if (_fillHighlight != null)
        {
            GridView.CellEffects.Add(_fillHighlight);
        }
    }

    private void DestroyPreview()
    {
        if (_fillHighlight != null)
        {
            GridView.CellEffects.Remove(_fillHighlight);
            _fillHighlight = null;
        }
    }

    private void UpdatePreview(bool redraw)
    {
        if (_activitySubPanel == null)
        {
            return;
        }
        
        // UpdatePreviewEffect reports whether the effect changed. Redrawing on either that or the
        // redraw flag keeps the grid from repainting on every selection move.
        if (_activitySubPanel.UpdatePreviewEffect(_fillHighlight) || redraw)
        {
            GridView.RedrawAll();
        }
    }
    #endregion
}
