/*
 * Runs one source-to-target clean as a queued task: it reads the source schema, has a
 * DataCleanExecutor build the output schema, then fetches rows one at a time, cleans each and
 * writes it to its group's target, opening that target the first time the group appears. Status,
 * row count and cancellation live in a DataCleanTracker that the status properties read.
 * CheckChanged compares the tracker's change stamp with the one seen last and raises
 * PropertyChanged when they differ. Every opened target and the log are closed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Architecture.Threading;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>
    /// Reads one source, cleans every row with the Job's Cleaners and writes the target (one
    /// output per group when the Cleaners split rows into groups). Its watchers (the run's file
    /// list) hear of a change in its state when it is checked.
    /// </summary>
    public class FileCleanTask : IDataCleanTask, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds status, row count and cancellation; Execute drives it through its ITaskMonitor
        /// view.
        /// </summary>
        private readonly DataCleanTracker _tracker = new DataCleanTracker();
        /// <summary>
        /// The tracker stamp seen at the previous CheckChanged call.
        /// </summary>
        private DateTime _lastSeenChange;

        public FileCleanTask(ISourceDescriptor source, ITargetDescriptor target)
        {
            Source = source;
            Target = target;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ISourceDescriptor Source { get; }

        public ITargetDescriptor Target { get; }

        /// <summary>The Cleaners the rows go through, handed over by JobExecuteManager.StartProcessing.</summary>
        public DataCleanRules[] Cleaners { get; set; } = new DataCleanRules[0];

        public String Name => "Clean";

        public String SourceName => Source?.Name;

        public String SourceLocation => Source?.Location;

        public String TargetName => Target?.Name;

        public String TargetLocation => Target?.Location;

        public DataCleanTracker Tracker => _tracker;

        public ActionState.Status Status => _tracker.Status;

        public String Message => _tracker.GetStatusMessage();

        public Boolean IsExecuting()
        {
            // Any status other than Running returns false.
            return _tracker.Status == ActionState.Status.Running;
        }

        /// <summary>Waits with the manager until it starts processing.</summary>
        public void QueueTask(JobExecuteManager jobExecuteManager)
        {
            jobExecuteManager.QueueTask(this);
        }

        /// <summary>True when the task changed since the last call (or always with forceUpdate).</summary>
        public Boolean CheckChanged(Boolean forceUpdate = false)
        {
            DateTime lastChange = _tracker.LastChange;
            // Several changes between two calls are reported once, as one event.
            Boolean changed = forceUpdate || lastChange != _lastSeenChange;
            _lastSeenChange = lastChange;
            if (changed)
            {
                // An empty property name tells watchers that every property may have changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(String.Empty));
            }
            return changed;
        }

        public void Cancel()
        {
            _tracker.Cancel();
        }

        void ITask.Abandon()
        {
            _tracker.Cancel();
        }

        void ITask.Execute(ITaskManager tmManager, ITaskExecutor teExecutor)
        {
            ITaskMonitor monitor = _tracker;
            // A task already aborted is not initialised or run, so its state stays as it is.
            if (_tracker.Status == ActionState.Status.Aborted)
            {
                return;
            }
            monitor.Initialise();
            try
            {
                Execute(monitor);
                // Also reached when the run stopped early, since Execute then returns normally.
                monitor.Complete(new ResultDataClean());
            }
            catch (Exception ex)
            {
                // Errors end the task with an error result instead of leaving Execute.
                monitor.Complete(new ResultError(ex));
            }
        }

        private void Execute(ITaskMonitor monitor)
        {
            // With no Logger nothing is logged; the log is named after the target.
            ILogTarget logTarget = Target.Logger?.CreateLogTarget(TargetName);
            // Group names ignore case, so groups "A" and "a" share one output.
            Dictionary<String, ITarget> targets = new Dictionary<String, ITarget>(StringComparer.OrdinalIgnoreCase);
            StageColumnCollection schema = null;
            Boolean successful = false;
            try
            {
                logTarget?.WriteLine(String.Format("Reading '{0}'", Source.ID));
                using (ISource source = Source.CreateSource(logTarget))
                {
                    StageColumns sourceSchema = source.OpenSchema();
                    DataCleanExecutor executor = new DataCleanExecutor(Cleaners);
                    schema = executor.Initialise(sourceSchema);
                    StageTableHeadless buffer = new StageTableHeadless(schema);
                    SourceData sourceData = new SourceData();
                    // Only TargetDescriptorBase targets carry a group selector; others give null.
                    Guid? groupSelectorID = (Target as TargetDescriptorBase)?.GroupSelectorID;

                    // The output without groups exists even when the source has no rows.
                    OpenTarget(targets, String.Empty, schema, source, logTarget, monitor);
                    // Stops at the end of the source or once the monitor stops running.
                    while (monitor.Running && source.FetchRow(sourceData))
                    {
                        StageRow row = buffer.CreateRow();
                        // Copies cells by position up to the shorter of the source schema and the
                        // fetched row; extra cells are dropped.
                        for (Int32 i = 0; i < sourceSchema.Count && i < sourceData.Cells.Count; i++)
                        {
                            row[i] = sourceData.Cells[i];
                        }
                        executor.ProcessRow(row);

                        // Targets without group support put every row in the ungrouped output.
                        String group = Target.SupportGroups ? executor.GroupName(row, groupSelectorID) : String.Empty;
                        OpenTarget(targets, group, schema, source, logTarget, monitor).WriteRow(monitor, schema, row);
                        monitor.IncRowCount();
                    }
                }
                // A run stopped before the end counts as unsuccessful when the targets are closed.
                successful = monitor.Running;
                logTarget?.WriteLine(String.Format("Wrote {0} rows to '{1}'", monitor.RowCount, Target.ID));
            }
            catch (Exception ex)
            {
                // Logged, then rethrown; the finally block still closes every opened target as
                // unsuccessful.
                logTarget?.WriteLine(String.Format("Error: {0}", ex.Message));
                throw;
            }
            finally
            {
                foreach (ITarget target in targets.Values)
                {
                    target.Close(monitor, successful);
                }
                (logTarget as IDisposable)?.Dispose();
            }
        }

        private ITarget OpenTarget(Dictionary<String, ITarget> targets, String group, StageColumnCollection schema, ISource source, ILogTarget logTarget, ITaskMonitor monitor)
        {
            if (!targets.TryGetValue(group, out ITarget target))
            {
                target = Target.CreateTarget(group, source.ValueBag, logTarget);
                targets.Add(group, target);
                // The target is added before Open, so a target whose Open throws is still closed
                // by Execute's finally block.
                target.Open(monitor, schema);
            }
            return target;
        }
    }
}
