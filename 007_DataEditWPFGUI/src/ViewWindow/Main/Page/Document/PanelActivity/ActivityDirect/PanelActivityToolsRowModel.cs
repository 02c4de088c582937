/*
 * Model for the "Row Tools" activity panel. It shows one row-operation sub-panel at a time, and a
 * lowercase rule code chooses which one. Setting CurrentRuleCode calls ShowTool, which builds the
 * matching sub-model and stores it in CurrentPanel. The previous sub-panel saves its settings and
 * is disposed. CommandUpdateAll forwards to the new sub-panel's command. Each change of code also
 * sends MsgShowIndex(code, -1) through the application mediator. Async start and completion are
 * passed to the active sub-panel before the base class handles them.
 */
using DataEdit.WPFGUI.Constant;
using DataEdit.WPFGUI.Contract;
using DataEdit.WPFGUI.Messages.Constant;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.Interface;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.Shared;
using DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.SubPanels.RowTools;

using System.Windows.Input;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.ApplicationCore.WPF.ViewModel;

namespace DataEdit.WPFGUI.ViewWindow.Main.Page.Document.PanelActivity.ActivityDirect;

public class PanelActivityToolsRowModel : BasePanelActivityModel
{
    private string _currentRuleCode = string.Empty;
    private IActivitySubPanel? _activitySubPanel;
    private readonly IDataEditResourceService _sharedResource;

    public PanelActivityToolsRowModel(ZoneBase zoneParent, IDocumentView gridView) : base(zoneParent, gridView)
    {
        _sharedResource = ZoneApplication.Current.Services.Locate<IDataEditResourceService>();
        InDesignMode();
        // Going through the setter builds the split sub-panel at once and also sends the initial
        // MsgShowIndex.
        CurrentRuleCode = "row_split";
    }

    protected override void DisposeObject()
    {
        // Setting null saves and disposes the active sub-panel before the base class disposes.
        CurrentPanel = null;
        InDesignMode();
        base.DisposeObject();
    }

    public override bool ShowClose => true;
    public override string Title => "Row Tools";
    public override ActivityPanelType PanelType => ActivityPanelType.RowTools;
    public override int MinuminHeight => 260;

    public string CurrentRuleCode
    {
        get => _currentRuleCode;
        set
        {
            // Lowercasing maps "Row_Merge" and "row_merge" to the same code, so SetAndNotify sees
            // no change. A null code is stored as null, and ShowTool ignores it.
            value = value?.ToLower();
            if (SetAndNotify(ref _currentRuleCode, value))
            {
                ShowTool(_currentRuleCode);
                ((ZoneBase)ZoneApplication.Current).Mediator.SendOne(this, new MsgShowIndex(_currentRuleCode, -1));
            }
        }
    }

    public IActivitySubPanel? CurrentPanel
    {
        get => _activitySubPanel;
        private set
        {
            if (!Equals(_activitySubPanel, value))
            {
                if (_activitySubPanel != null)
                {
                    // Settings are saved before Dispose, while the sub-panel is still usable.
                    _activitySubPanel.SaveSettings();
                    _activitySubPanel.Dispose();
                    _activitySubPanel = null;
                }
                _activitySubPanel = value;
                RaisePropertyChanged(nameof(CurrentPanel));
                // CommandUpdateAll is derived from the sub-panel, so its change is raised here so
                // that bindings pick up the new command.
                RaisePropertyChanged(nameof(CommandUpdateAll));
            }
        }
    }

    /// <summary>
    /// This is null while no sub-panel is active.
    /// </summary>
    public override ICommand? CommandUpdateAll => _activitySubPanel?.CommandPanelExecute;

    public override ICommand? CommandRefresh => null;

    protected override void OnAsyncAction(ExecutionType execution)
    {
        switch (execution)
        {
            // AsyncStart passes true and AsyncComplete passes false. Other execution types go only
            // to the base class.
            case ExecutionType.AsyncStart:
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
    private void ShowTool(string strPanelType)
    {
        if (string.IsNullOrEmpty(strPanelType)) return;
        BasePanelActivitySubModel? basePanel = null;
        switch (strPanelType.ToLower())
        {
            case "row_split": basePanel = new SubRowTools_SplitModel(Zone, this); break;
            case "row_merge": basePanel = new SubRowTools_MergeModel(Zone, this); break;
            case "row_pivot": basePanel = new SubRowTools_PivotModel(Zone, this); break;
            case "row_delete_duplicate": basePanel = new SubRowTools_DeleteDuplicateModel(Zone, this); break;
            case "row_delete_empty": basePanel = new SubRowTools_DeleteEmptyModel(Zone, this); break;
        }
        // An unknown code such as "row_sort" builds nothing, so the old sub-panel stays.
        // CurrentRuleCode still holds the new code, and the message has already been sent.
        if (basePanel != null) CurrentPanel = basePanel;
    }
}
