/*
 * Gives rule processors the state of one cleaning pass: the output table and its columns are read
 * from the stage, the row index moves forward through IncrementRow, and row selectors are looked
 * up through the executor.
 */
using System;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext.Specific
{
    /// <summary>The context of cleaning a stage's rows with an executor: the stage, the row number and the monitor.</summary>
    public class ProcessorContext : IProcessorContext
    {
        public ProcessorContext(DataCleanExecutor executor, DataStage stage)
        {
            Executor = executor;
            Stage = stage;
        }

        public DataCleanExecutor Executor { get; }

        public DataStage Stage { get; }

        /// <summary>
        /// Starts at 0 and only IncrementRow changes it; nothing here resets it.
        /// </summary>
        public Int32 Index { get; private set; }

        public StageTable Output => Stage.Output;

        public DataColumnCollection<DataColumn> OutputColumns => Stage.Output.Columns;

        /// <summary>
        /// LogTarget and Monitor stay null until the caller sets them.
        /// </summary>
        public ILogTarget LogTarget { get; set; }

        public IChangeMonitor Monitor { get; set; }

        /// <summary>Moves on to the next row.</summary>
        public void IncrementRow()
        {
            Index++;
        }

        public IRowSelector ResolveRowSelector(Guid selectorID)
        {
            return Executor.ResolveRowSelector(selectorID);
        }

        public IColumnSelector ResolveColumnSelector(Guid selectorID)
        {
            // Always returns null, so callers get no column selector for any ID.
            return null;
        }
    }
}
