/*
 * Collects rows into an in-memory StageTable instead of writing an output. It has no group, value
 * bag or log.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>Writes rows into a table in memory (its columns are copied from the schema on Open).</summary>
    public class TargetBuffer : TargetBase
    {
        private readonly StageTable _table;

        public TargetBuffer(StageTable table)
            : base(String.Empty, null, null)
        {
            _table = table;
        }

        public StageTable Table => _table;

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            // Columns are copied from the schema only when the table has none. A table that is
            // reused across opens, or prepared with its own columns, keeps the columns it has.
            if (_table.Columns.Count == 0)
            {
                _table.Columns.AddShadowCopy(destSchema);
            }
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            StageRow row = _table.CreateRow();
            foreach (DataColumn column in destSchema)
            {
                // Values are matched by column ID, not by position. A schema column that is absent
                // from the table is skipped, and a table column absent from the schema stays unset
                // in the new row.
                DataColumn tableColumn = _table.Columns.FindID(column.ID);
                if (tableColumn != null)
                {
                    row[tableColumn] = dataRow[column];
                }
            }
            _table.Rows.Add(row);
        }

        /// <summary>
        /// There is nothing to release here, and a failed run keeps the rows already added.
        /// </summary>
        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
        }
    }
}
