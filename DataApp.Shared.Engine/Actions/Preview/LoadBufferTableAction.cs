/*
 * Reads a source into an in-memory stage table for preview. The source's schema supplies the
 * columns first, then each fetched row is copied into a new table row, cell by cell. Reading stops
 * when the source runs out, the monitor stops running, or RowCount rows have been read; a RowCount
 * of zero or less reads everything. The table is returned as the monitor's result, also when the
 * run stopped early.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.Actions.Preview
{
    public class LoadBufferTableParams
    {
        public ISourceDescriptor? Source { get; set; }

        public int RowCount { get; set; }
    }

    public class LoadBufferTableResult
    {
        public StageTable? Result { get; set; }
    }

    public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
    {
        public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
        }

        public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            StageTable result = new StageTable();
            int count = 0;
            monitor.SetMessageTemplate("Processing");

            // Source must be set before Execute runs; the source is disposed when reading ends,
            // also after the break.
            using (ISource source = monitor.Parameter.Source!.CreateSource(null))
            {
                // The buffer wraps the same result table and is closed at the end.
                TargetBuffer targetTable = new TargetBuffer(result);
                SourceData sourceRow = new SourceData();

                // The columns come from the source schema before any row is read.
                result.Columns.AddShadowCopy(source.OpenSchema());

                // Running is checked after each fetch, so a stop ends the loop at the next row.
                while (source.FetchRow(sourceRow) && monitor.Running)
                {
                    StageRow row = result.CreateRow();
                    result.Rows.Add(row);

                    // Extra cells are dropped and missing ones stay unset.
                    for (int i = 0; i < result.Columns.Count && i < sourceRow.Cells.Count; i++)
                    {
                        row[i] = sourceRow.Cells[i];
                    }

                    count++;
                    // The count rises after the row is added, so with a RowCount of 3 the loop
                    // breaks right after the third row.
                    if (monitor.Parameter.RowCount > 0 && count >= monitor.Parameter.RowCount)
                    {
                        break;
                    }
                }

                // Close is given monitor.Running, which is false when the run was stopped.
                targetTable.Close(null, monitor.Running);
            }

            monitor.Result = new LoadBufferTableResult()
            {
                Result = result
            };
            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }
    }
}
