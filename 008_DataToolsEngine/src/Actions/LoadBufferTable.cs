/*
 * Reads a delimited text file into an in-memory StageTable as a background action. Execute opens a
 * CSVReader on the file with the given delimiter source and copies its schema into the table's
 * columns. It then fetches rows one at a time and copies each cell by column index into a new row.
 * Reading stops at the end of the file, when the monitor stops running, or at the row limit. The
 * filled table is returned in the result together with the file name.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using DataTools.Engine.Exchange;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;

namespace DataTools.Engine.Actions
{
    public class LoadBufferTableParams
    {
        public string? FileName { get; set; }

        public DelimetersSource? Source { get; set; }

        /// <summary>
        /// Zero or less places no limit on the rows read; for example, 100 stops the loop right
        /// after the hundredth row is added.
        /// </summary>
        public int RowCount { get; set; }
    }

    public class LoadBufferTableResult
    {
        public string? FileName { get; set; }

        public StageTable? Result { get; set; }
    }

    public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
    {
        #region Public Methods

        public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
        }

        public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            var stageTable = new StageTable();
            StageRow dataRow;

            int rowCount = 0;

            monitor.SetMessageTemplate("Processing");

            using var dataTableReader = new CSVReader(monitor.Parameter.FileName!, monitor.Parameter.Source!);

            var targetBuffer = new TargetBuffer(stageTable);
            var targetInput = new SourceData();

            // Add the columns before we start the import
            stageTable.Columns.AddShadowCopy(dataTableReader.OpenSchema());

            // Cells are copied by index up to the schema's column count, so each fetched row must
            // hold at least that many cells.
            while (dataTableReader.FetchRow(targetInput) && monitor.Running)
            {
                dataRow = stageTable.CreateRow();

                stageTable.Rows.Add(dataRow);

                for (int iCol = 0; iCol < stageTable.Columns.Count; iCol++)
                {
                    dataRow[iCol] = targetInput!.Cells[iCol];
                }

                rowCount++;

                if (monitor.Parameter.RowCount > 0 && rowCount >= monitor.Parameter.RowCount)
                    break;
            }

            targetBuffer.Close(null, monitor.Running);

            // The result is set even when the monitor stopped early, and then holds only the rows
            // read so far.
            monitor.Result = new LoadBufferTableResult
            {
                FileName = monitor.Parameter.FileName,
                Result = stageTable
            };

            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }

        #endregion Public Methods
    }
}
