using System;
using System.IO;
using System.Linq;
using System.Threading;
using DataApp.Shared.Engine.Actions.Preview;
using DataApp.Shared.Engine.AsyncOperations.JobExecution;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition.Shared;
using DataTools.Engine.Operation.Executor.Shared;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;

namespace DataTools.Tests
{
    /// <summary>
    /// A temporary folder for one test's files, and the run of an operation as the main window
    /// starts it: definition, CreateOperation(context), JobExecuteManager.QueueCleanTask.
    /// </summary>
    internal sealed class OperationRunner : IDisposable
    {
        private readonly DataProfileCollection _dataProfiles = new DataProfileCollection();
        private readonly ManualResetEventSlim _completed = new ManualResetEventSlim();

        public OperationRunner()
        {
            Folder = Path.Combine(Path.GetTempPath(), "DataToolsTests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            DataProfileHelper.ResetDefaults(_dataProfiles);
        }

        public string Folder { get; }

        public string Write(string name, params string[] lines)
        {
            string fileName = Path.Combine(Folder, name);
            File.WriteAllText(fileName, string.Join("\r\n", lines) + "\r\n");
            return fileName;
        }

        public string[] Read(string name)
        {
            return File.ReadAllLines(Path.Combine(Folder, name)).Where(line => line.Length > 0).ToArray();
        }

        public OperationContext CreateContext()
        {
            string workingDirectory = Path.Combine(Folder, "Working");
            Directory.CreateDirectory(workingDirectory);
            return new OperationContext
            {
                FuncResolveProfile = extension => DataProfileHelper.FindFromExtension(_dataProfiles, extension),
                WorkingDirectory = workingDirectory,
            };
        }

        /// <summary>
        /// Checks the definition as the main window does, runs it to its end and returns the task's tracker.
        /// </summary>
        public DataCleanTracker Run(OperationDefinition_Base definition)
        {
            Xunit.Assert.True(definition.CanExecute());
            return Execute(definition);
        }

        /// <summary>
        /// Runs the definition to its end without checking it first.
        /// </summary>
        public DataCleanTracker Execute(OperationDefinition_Base definition)
        {
            var executor = definition.CreateOperation(CreateContext());
            DataCleanTracker tracker;
            using (var jobExecuteManager = new JobExecuteManager())
            {
                tracker = jobExecuteManager.QueueCleanTask(executor);
            }
            return tracker;
        }

        /// <summary>
        /// The first rows of a file as the edit panels load them for their column lists.
        /// </summary>
        public StageTable LoadTable(DelimitersRuleSource delimiters, string fileName)
        {
            var parameters = new LoadBufferTableParams
            {
                Source = DelimeterHelper.CreateSourceDescriptor(delimiters, fileName, CreateContext().FuncResolveProfile),
                RowCount = 100,
            };
            return Complete(Messenger.Start<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(parameters, Completed)).Result;
        }

        /// <summary>
        /// Waits for a task started through Messenger.Start with Completed as its callback.
        /// </summary>
        public TResult Complete<TResult>(ITracker<TResult> tracker)
        {
            Xunit.Assert.True(_completed.Wait(TimeSpan.FromSeconds(30)));
            _completed.Reset();
            Xunit.Assert.Null(tracker.Error);
            return tracker.Result;
        }

        public void Completed<TResult>(ITracker<TResult> tracker)
        {
            _completed.Set();
        }

        public static ColumnRef Column(StageTable table, string name)
        {
            return new ColumnRef(table.Columns.First(column => column.Name == name));
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
