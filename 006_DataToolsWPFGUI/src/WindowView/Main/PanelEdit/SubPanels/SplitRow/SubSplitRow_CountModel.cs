/*
 * Sub-panel model for the row-count split shape. It adds no behaviour of its own: the rule and its
 * CanExecute check come from the base, and Title, PeriodCallback and SaveSettings repeat the
 * base's values and empty body.
 */
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public class SubSplitRow_CountModel : SubSplitRow_BaseModel<SplitShape_RowCount>
{
    public SubSplitRow_CountModel(IPanelEdit panelEdit,
        SplitShape_RowCount ruleEdit) : base(panelEdit, ruleEdit)
    {
        EnvironmentHelper.InDesignMode();
    }

    protected override void DisposeObject()
    {
        EnvironmentHelper.InDesignMode();
        base.DisposeObject();
    }

    public override string Title
    {
        get => "Split Column";
    }

    public override bool PeriodCallback()
    {
        return false;
    }

    public override void SaveSettings()
    {
    }
}
