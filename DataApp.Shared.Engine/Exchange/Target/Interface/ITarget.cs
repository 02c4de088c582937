using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    /// <summary>
    /// An open writer: Open with the schema, WriteRow per row, Close (false when the run
    /// failed, which drops the output). The monitor may be null.
    /// </summary>
    public interface ITarget
    {
        void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema);

        void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow);

        void Close(ITaskMonitor monitor, Boolean bSuccessful);

        void Open(DataColumnCollection<DataColumn> destSchema) => Open(null, destSchema);

        void WriteRow(DataColumnCollection<DataColumn> destSchema, StageRow dataRow) => WriteRow(null, destSchema, dataRow);

        void Close(DataColumnCollection<DataColumn> destSchema, Boolean bSuccessful) => Close((ITaskMonitor)null, bSuccessful);
    }
}
