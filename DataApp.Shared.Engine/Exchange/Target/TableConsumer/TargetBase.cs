/*
 * Base for the row writers, holding the group name, the source's value bag and an optional log.
 * Subclasses implement the ITarget sequence of Open, then WriteRow for each row, then Close.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>What every target writer shares: its group name, the source's value bag and its log.</summary>
    public abstract class TargetBase : ITarget
    {
        protected TargetBase(String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            // A null group becomes "", so subclasses can test its length, as TargetSQLTable does
            // to decide whether to add a "_group" suffix. A null bag becomes an empty one, so
            // lookups such as those in TargetCSV fall back to their defaults.
            GroupName = groupName ?? String.Empty;
            ValueBag = valueBag ?? new NameValueBagObject();
            LogTarget = logTarget;
        }

        public String GroupName { get; }

        public NameValueBagObject ValueBag { get; }

        public ILogTarget LogTarget { get; }

        public abstract void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema);

        public abstract void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow);

        public abstract void Close(ITaskMonitor monitor, Boolean bSuccessful);

        protected void Log(String message)
        {
            // When there is no log target, messages are dropped.
            LogTarget?.WriteLine(message);
        }
    }
}
