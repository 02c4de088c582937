/*
 * Carries the quick-filter settings: space-separated filter text, whether all terms must match,
 * and whether to invert the outcome.
 */
using DataEdit.Engine.Actions.AsyncView.Shared;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Parameters for the ProgressiveQuickFilter action
/// </summary>
public class ProgressiveQuickFilterParams : ProgressiveLoadParams
{
    public string           Filter      { get; set; }
    public bool             MatchAll    { get; set; }
    public bool             Invert      { get; set; }
}
