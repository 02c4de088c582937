using System;
using System.IO;
using System.Linq;
using System.Threading;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataTools.Engine.Operation.Definition.RowSplit;
using DataTools.WPFGUI.WindowView.Main.Control;
using WelmeLio.Core.Architecture.AsyncWorker;
using Xunit;

namespace DataTools.Tests
{
    /// <summary>
    /// A job queued as the main window queues it (its process popup) reads in its handle
    /// under the states the tracker sets.
    /// </summary>
    public class OperationHandleTests
    {
        [Fact]
        public void QueuedJob_ReadsProcessingWhileItRunsThenCompleteOrErrored()
        {
            using var runner = new OperationRunner();
            // Enough rows for the job to be seen while it runs.
            string source = runner.Write("rows.csv", new[] { "n" }.Concat(Enumerable.Range(1, 100000).Select(i => i.ToString())).ToArray());
            string gone = runner.Write("gone.csv", "n", "1");
            using var jobExecuteManager = new JobExecuteManager();
            var popup = new Popup_CurrentProcessModel(jobExecuteManager);

            var tracker = popup.ProcessOperation(OperationJobTests.SplitDefinition(runner, source, new SplitShape_RowCount()).CreateOperation(runner.CreateContext()), "rows.csv");
            var handle = popup.Handles[0];
            Assert.True(popup.IsOpen);
            // The popup counts the job running (its handle reads Processing) in one check, which the asserts then read.
            Assert.True(SpinWait.SpinUntil(() => { popup.CheckStatus(); return popup.RunningCount == 1; }, TimeSpan.FromSeconds(30)));
            Assert.True(popup.CommandProcessStop.CanExecute(null));
            Assert.True(SpinWait.SpinUntil(() => tracker.IsCompleted(), TimeSpan.FromSeconds(30)));

            var operationGone = OperationJobTests.SplitDefinition(runner, gone, new SplitShape_RowCount()).CreateOperation(runner.CreateContext());
            File.Delete(gone);
            var failed = popup.ProcessOperation(operationGone, "gone.csv");
            Assert.True(SpinWait.SpinUntil(() => failed.IsCompleted(), TimeSpan.FromSeconds(30)));
            popup.CheckStatus();

            Assert.Equal(ActionState.Status.Complete, handle.Status);
            Assert.Equal("Complete at 100000", handle.Message);
            Assert.Equal(ActionState.Status.Errored, popup.Handles.Single(h => h != handle).Status);
            Assert.Equal(new[] { 1, 1 }, new[] { popup.CompleteCount, popup.ErroredCount });
            Assert.Null(popup.ActiveCount);
        }
    }
}
