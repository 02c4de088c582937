/*
 * Supplies the row test for the progressive load base class by passing each row and its index to a
 * compiled filter taken from the monitor's parameters.
 */
using DataEdit.Engine.Actions.AsyncView.Shared;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Windows;
using System.Windows.Threading;

namespace DataEdit.Engine.Actions.AsyncView;

/// <summary>
/// Progressively (and asynchronously) filter the supplied source of row into the CandidateList of a monitor action.
/// </summary>
public class ProgressiveFilterAction : ProgressiveLoadAction<ProgressiveFilterParams,ProgressiveLoadResult>
{
    private IFilterCompiled _filterCompiled;

    public override void Initialise(Monitor<ProgressiveFilterParams, ProgressiveLoadResult> monitor)
    {
        base.Initialise(monitor);

        // The filter is cached once here, so Initialise must run before any IsRowMatch call,
        // otherwise this field is still null.
        _filterCompiled = monitor.Parameter.FilterCompiled;
    }

    protected override bool IsRowMatch(Row rowFilter, int rowIndex)
    {
        return _filterCompiled.IsRowMatch(rowFilter, rowIndex);
    }

    protected override ProgressiveLoadResult CreateResult()
    {
        return new ProgressiveLoadResult();
    }
}
