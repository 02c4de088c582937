using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Model;
using DataStream.Engine.Actions.Process;
using DataStream.Engine.Job;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using Xunit;

namespace DataStream.Tests
{
    /// <summary>What the GUI's run window rests on: the list of files it runs shows each file's state as it changes, a running file as Processing (its image converter's name).</summary>
    public class ExecuteTests
    {
        [Fact]
        public void ARunFileTellsItsListWhenItsStateChanges()
        {
            using TestFolder folder = new TestFolder();
            // Enough rows for the file to be seen while it runs.
            folder.Write("in/a.csv", "N\n" + String.Join("\n", Enumerable.Range(1, 100000)) + "\n");
            JobRules jobRules = JobRules.FromJson(folder.DirectoryJob(folder.Combine("in"), folder.Combine("out")));
            CreateDescriptorTasksResult found = Messenger.Run<CreateDescriptorTasksAction, CreateDescriptorTasksParams, CreateDescriptorTasksResult>(new CreateDescriptorTasksParams { ProcessorExecutor = jobRules.CreateExecutor() });
            FileCleanTask task = new FileCleanConflictCheck().ProcessTasks(found.TaskList).Single();
            List<String> heard = new List<String>();
            task.PropertyChanged += (sender, args) => heard.Add(args.PropertyName);

            using (JobExecuteManager manager = new JobExecuteManager(true))
            {
                task.QueueTask(manager);
                manager.StartProcessing(new DataCleanRules[0]);
                Assert.True(SpinWait.SpinUntil(() => task.Status == ActionState.Status.Processing, TimeSpan.FromSeconds(30)));
                while (manager.IsActive())
                {
                    Thread.Sleep(20);
                }
            }

            Assert.Equal(ActionState.Status.Succeeded, task.Status);
            Assert.True(task.CheckChanged());
            Assert.Equal(new[] { String.Empty }, heard);
        }
    }
}
