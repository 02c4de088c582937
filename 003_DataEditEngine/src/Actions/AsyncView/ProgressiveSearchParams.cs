using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataEdit.Engine.Actions.AsyncView.Shared;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Parameters for the ProgressiveSearch action
/// </summary>
public class ProgressiveSearchParams : ProgressiveLoadParams
{
    /// <summary>
    /// Cell rule tested against each cell within the source bounds.
    /// </summary>
    public ProcessorOperationCell_Base CellProcessor { get; set; }
}
