/*
 * Pairs a cleaning rule with the cleaner reference that supplied it, for the changes panel.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataStream.Engine.Job.CleanerManagement;

namespace DataStream.WPFGUI.WindowViewModel.Preview.Model;

public class CellChange
{
    public CleanerReference Reference { get; set; }
    public CleanRule_Base Rule { get; set; }
}
