/*
 * Hosts the row tools activity panel: a WPF list of tools and a view model that holds one
 * sub-panel per chosen tool code. Setting CurrentRuleCode lower-cases the code, builds the
 * matching sub-panel through ShowTool, and sends MsgShowIndex so the view selects and scrolls to
 * the list item with that Tag. Replacing CurrentPanel saves and disposes the previous sub-panel
 * before storing the new one. Five row operations are offered.
 */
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
using DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.SubPanels.RowTools;
using WelmeLio.ApplicationCore.WPF.Helper;
using System;
using System.Linq;
using System.Windows.Controls;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Shared.PanelActivity.ActivityDirect;

/// <summary>
/// Interaction logic for PanelActivityToolsRow.xaml
/// </summary>
public partial class PanelActivityToolsRow : UserControl
{
    #region Constructor

    public PanelActivityToolsRow()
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
    /// Unloading removes all mediator registrations of this control and arms a one-shot Loaded
    /// handler that registers again. Each handler unhooks itself before hooking the other, so only
    /// one is pending at a time.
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
        // Tags are compared case-insensitively; with no match, the selection stays as it was.
        ListBoxItem? listItem = listTools.Items.OfType<ListBoxItem>().FirstOrDefault(item => string.Equals(item.Tag as string, message.Name, StringComparison.OrdinalIgnoreCase));
        if (listItem != null)
        {
            listItem.IsSelected = true;
            ListBox? listParent = listTools;
            // Queued on the dispatcher so the scroll happens after the selection change is
            // processed.
            listParent?.Dispatcher.BeginInvoke(new Action(() => listParent.ScrollIntoView(listItem)));
        }
        return true;
    }

    #endregion

    #region Properties

    public PanelActivityToolsRowModel? ViewModel
    {
        get { return DataContext as PanelActivityToolsRowModel; }
    }

    #endregion
}

public class PanelActivityToolsRowModel : BasePanelActivityModel
{
    #region Local Data

    /// <summary>
    /// Starts empty so the constructor's assignment is seen as a change and builds the first tool.
    /// </summary>
    private string _currentRuleCode = string.Empty;
    private IActivitySubPanel? _activitySubPanel;
    private readonly IDataEditResourceService _sharedResource;

    #endregion

    #region Constructor

    public PanelActivityToolsRowModel(IDocumentView gridView)
        : base(gridView)
    {
        _sharedResource = ApplicationInstance.Current.Services.Locate<IDataEditResourceService>();
            
        // Loads the row split tool and announces it to the view.
        CurrentRuleCode = "row_split";
    }

    protected override void DisposeObject()
    {
        // Setting null runs the setter's teardown, which saves settings and disposes the
        // sub-panel.
        CurrentPanel = null;
            
        base.DisposeObject();
    }

    #endregion

    #region Visible

    public override bool ShowClose => true;
        
    #endregion

    #region Public properties
        
    public override string Title => "Row Tools";

    public override ActivityPanelType PanelType => ActivityPanelType.RowTools;

    public override int MinuminHeight => 260;

    public string CurrentRuleCode
    {
        get => _currentRuleCode;

        set
        {
            // Lower-casing makes codes that differ only in case equal; ShowTool and the message
            // run only when SetAndNotify reports a change.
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
            // Reassigning the same instance is skipped, so a panel that is being kept is never
            // disposed.
            if (!Equals(_activitySubPanel, value))
            {
                if (_activitySubPanel != null)
                {
                    // Settings are saved before disposal, while the sub-panel is still usable.
                    _activitySubPanel.SaveSettings();
                    _activitySubPanel.Dispose();
                    _activitySubPanel = null;
                }
                
                _activitySubPanel = value;

                RaisePropertyChanged(nameof(CurrentPanel));
                // CommandUpdateAll follows the current sub-panel, so its bindings must refresh
                // with it.
                RaisePropertyChanged(nameof(CommandUpdateAll));
            }
        }
    }

    #endregion

    #region Commands

    public override ICommand? CommandUpdateAll => _activitySubPanel?.CommandPanelExecute;
    public override ICommand? CommandRefresh => null;

    #endregion

    #region Base Overrides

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

    public override void SaveState()
    {
    }

    public override void LoadState()
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Unknown or empty codes leave the current panel in place. For example, "row_delete_empty"
    /// builds a SubRowTools_DeleteEmptyModel bound to this model.
    /// </summary>
    private void ShowTool(string strPanelType)
    {
        if (string.IsNullOrEmpty(strPanelType))
        {
            return;
        }

        BasePanelActivitySubModel? tools = null;

        //Normal find
        switch (strPanelType.ToLower())
        {
            case "row_split":
                tools = new SubRowTools_SplitModel(this);
                break;

            case "row_merge":
                tools = new SubRowTools_MergeModel(this);
                break;

            case "row_pivot":
                tools = new SubRowTools_PivotModel(this);
                break;

            case "row_delete_duplicate":
                tools = new SubRowTools_DeleteDuplicateModel(this);
                break;

            case "row_delete_empty":
                tools = new SubRowTools_DeleteEmptyModel(this);
                break;
        }

        if (tools is not null)
        {
            // The outgoing panel's settings are saved by the CurrentPanel setter during the swap.
            CurrentPanel = tools;
        }
    }

    #endregion
}
