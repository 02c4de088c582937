using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.FilterFrame.Compiled.Interface;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Parameters for the ProgressiveFilter action
/// </summary>
public class ProgressiveFilterParams : ProgressiveLoadParams
{
    /// <summary>
    /// Compiled filter used to test each row; it is read once when the action initialises.
    /// </summary>
    public IFilterCompiled FilterCompiled { get; set; }
}
