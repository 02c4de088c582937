/*
 * Generic base for split-row option sub-panels. It holds the split shape being edited and reports
 * itself executable only when that shape is present and the shape's own CanExecute agrees;
 * PeriodCallback returns false and SaveSettings stores nothing.
 */
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.WPFGUI.WindowView.Main.Interface;
using DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;

namespace DataTools.WPFGUI.WindowView.Main.PanelEdit.SubPanels.SplitRow;

public class SubSplitRow_BaseModel<TRule> : SubPanel_BaseModel
    where TRule : SplitShape_Base
{
    /// <summary>
    /// Set once in the constructor; subclasses and bindings read it through Rule.
    /// </summary>
    private readonly TRule _rule;

    public SubSplitRow_BaseModel(
        IPanelEdit panelEdit,
        TRule rule) : base(panelEdit)
    {
        _rule = rule;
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

    public TRule Rule
    {
        get => _rule;
    }

    public override bool CanExecute()
    {
        if (_rule == null)
        {
            return false;
        }

        return _rule.CanExecute();
    }

    public override bool PeriodCallback()
    {
        return false;
    }

    public override void SaveSettings()
    {
    }
}
