/*
 * Mutable tally of job counts by state (active, running, pending, complete, errored) that can be
 * reset and summed from other reports.
 */
using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;

using DataApp.Shared.Engine.AsyncOperations.JobExecution;

namespace DataTools.WPFGUI.Model
{
  public class StatusReport
  {
    private int? _activeCount = null; // used to determine null status, skip += updates
    private int _runningCount;
    private int _pendingCount;
    private int _completeCount;
    private int _erroredCount;

    public int? ActiveCount { get => _activeCount; set => _activeCount = value; }
    public int RunningCount { get => _runningCount; set => _runningCount = value; }
    public int PendingCount { get => _pendingCount; set => _pendingCount = value; }
    public int CompleteCount { get => _completeCount; set => _completeCount = value; }
    public int ErroredCount { get => _erroredCount; set => _erroredCount = value; }

    /// <summary>
    /// Returns to the initial state, including a null ActiveCount.
    /// </summary>
    public void Reset()
    {
      _activeCount = null;
      _runningCount = 0;
      _pendingCount = 0;
      _completeCount = 0;
      _erroredCount = 0;
    }

    public void Add(StatusReport statusReport)
    {
      // Lifted nullable addition: if either side is null the result is null, e.g. null + 3 stays
      // null, so after Reset only a direct ActiveCount set makes it non-null again.
      _activeCount = _activeCount + statusReport.ActiveCount;
      _runningCount = _runningCount + statusReport.RunningCount;
      _pendingCount = _pendingCount + statusReport.PendingCount;
      _completeCount = _completeCount + statusReport.CompleteCount;
      _erroredCount = _erroredCount + statusReport.ErroredCount;
    }
  }
}
