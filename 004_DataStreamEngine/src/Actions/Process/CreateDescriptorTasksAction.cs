/*
 * Turns the job executor's resolved source and target files into a list of processing tasks, one
 * for each source-target pair. Both resolve calls share one ProcessorContext, and each target for
 * a source becomes a FileCleanTask. The list and a count of all pairs are returned through
 * monitor.Result.
 */
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Model;
using DataStream.Engine.Job;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataStream.Engine.Actions.Process
{
    public class CreateDescriptorTasksParams
    {
        public JobExecutor? ProcessorExecutor { get; set; }
        public int? MaximumTasks { get; set; }
    }

    public class CreateDescriptorTasksResult
    {
        public List<FileCleanTask> TaskList { get; set; }
        public int TotalTasks { get; set; } = 0;
    }

    public class CreateDescriptorTasksAction : IAsynAction<CreateDescriptorTasksParams, CreateDescriptorTasksResult>
    {
        public CreateDescriptorTasksAction()
        {
        }

        public void Initialise(Monitor<CreateDescriptorTasksParams, CreateDescriptorTasksResult> monitor)
        {
        }

        public void Execute(Monitor<CreateDescriptorTasksParams, CreateDescriptorTasksResult> monitor)
        {
            var taskList = new List<FileCleanTask>();
            var processorExecutor = monitor.Parameter.ProcessorExecutor;
            var context = new Job.ProcessorContext(processorExecutor);
            var totalTasks = 0;
            monitor.SetMessageTemplate(nameof(Strings.Processing));

            // Unlike the preview list, a source with no targets yields no task here.
            foreach (var sourceFile in processorExecutor.ResolveSources(context, false))
            {
                foreach (var outputFile in processorExecutor.ResolveTargets(context, sourceFile))
                {
                    // MaximumTasks caps only the list, while TotalTasks still counts every pair.
                    // With MaximumTasks 2 and five pairs, TaskList holds the first two and
                    // TotalTasks is 5. Null means no cap, and zero keeps the list empty.
                    if (monitor.Parameter.MaximumTasks is null ||
                        taskList.Count < monitor.Parameter.MaximumTasks)
                    {
                        taskList.Add(new FileCleanTask(sourceFile, outputFile));
                    }
                    totalTasks++;
                }
            }

            monitor.Result = new CreateDescriptorTasksResult()
            {
                TaskList = taskList,
                TotalTasks = totalTasks
            };
            monitor.SetMessageTemplate(nameof(Strings.Processed));
        }

        public void Abandon()
        {
        }
    }
}
