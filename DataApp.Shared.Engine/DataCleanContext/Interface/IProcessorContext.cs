using System;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext.Interface
{
    /// <summary>What a rule processor works in: the row number, the output, the change monitor and log, and the Cleaner's selectors.</summary>
    public interface IProcessorContext
    {
        /// <summary>The current row (from 0).</summary>
        Int32 Index { get; }

        StageTable Output { get; }

        DataColumnCollection<DataColumn> OutputColumns { get; }

        ILogTarget LogTarget { get; }

        IChangeMonitor Monitor { get; }

        IRowSelector ResolveRowSelector(Guid selectorID);

        IColumnSelector ResolveColumnSelector(Guid selectorID);
    }
}
