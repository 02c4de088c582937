/*
 * Tests each row by running a cell processor from the parameters over the row's cells within the
 * source bounds' column range. Initialise wraps Source in a rule context that holds the processor
 * and caches the bounds, so it must run before IsRowMatch. A row matches as soon as one cell
 * satisfies the processor. It fails only when none in the range do.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataEdit.Engine.DataCleanRule;
using DataEdit.Engine.Actions.AsyncView.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Progressively (and asynchronously) filter the supplied source of row into the CandidateList of a monitor action.
/// </summary>
public class ProgressiveSearchAction : ProgressiveLoadAction<ProgressiveSearchParams,ProgressiveLoadResult>
{
    private ProcessorContextRule _processorContext;
    private CellRect _sourceBounds;

    public ProgressiveSearchAction()
    {
    }

    public override void Initialise(Monitor<ProgressiveSearchParams, ProgressiveLoadResult> monitor)
    {
        base.Initialise(monitor);

        _processorContext = new ProcessorContextRule(Source);
        _processorContext.CellProcessor = monitor.Parameter.CellProcessor;
        // The bounds are captured once, so every row is tested over the same column range.
        _sourceBounds = SourceBounds;
    }

    protected override bool IsRowMatch(Row rowFilter, int rowIndex)
    {
        string strCellData;
        IColumnEx column;

        // Both ends are inclusive, so LeftColumn 2 and RightColumn 4 test columns 2, 3 and 4.
        for (int c = _sourceBounds.LeftColumn; c <= _sourceBounds.RightColumn; c++)
        {
            column = Source.Columns[c];
            strCellData = Source[rowFilter, column];

            if (_processorContext.IsMatch(c, RowIndex, strCellData))
            {
                return true;
            }
        }

        return false;
    }

    protected override ProgressiveLoadResult CreateResult()
    {
        return new ProgressiveLoadResult();
    }
}
