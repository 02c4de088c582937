/*
 * Loads rows from a source descriptor into an in-memory StageTable for preview, running as an
 * async action driven by a Monitor. Execute opens the source and copies its schema into the
 * table's columns. It then fetches rows one by one into new table rows until the source ends, the
 * monitor stops running or the requested row count is reached. The table goes back through
 * monitor.Result, and it stays empty when no source is created.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataStream.Engine.Actions.Preview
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
        public LoadBufferTableAction()
        {
        }

        public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
        }

        public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            StageTable result = new();
            StageRow row;
            var count = 0;
            monitor.SetMessageTemplate(nameof(Strings.Processing));

            // The source is disposed when this block ends, including after the early break below.
            using (var source = monitor.Parameter.Source.CreateSource(null))
            {
                if (source is not null)
                {
                    var targetTable = new TargetBuffer(result);
                    var sourceRow = new SourceData();

                    // Columns come from the source schema before any row is read, so the column
                    // count used in the copy loop is fixed from the start.
                    result.Columns.AddShadowCopy(source.OpenSchema());

                    // FetchRow runs before the Running check, so a stop request leaves one fetched
                    // row that is never stored.
                    while (source.FetchRow(sourceRow) && monitor.Running)
                    {
                        row = result.CreateRow();
                        result.Rows.Add(row);

                        // Copies only as many cells as both the table and the fetched row have;
                        // extra source cells are dropped and missing ones stay unset.
                        for (int i = 0; i < result.Columns.Count && i < sourceRow.Cells.Count; i++)
                        {
                            row[i] = sourceRow.Cells[i];
                        }

                        count++;
                        // A RowCount of zero or less means no limit; with RowCount 10 the loop
                        // stops right after the tenth stored row.
                        if (monitor.Parameter.RowCount > 0 &&
                            count >= monitor.Parameter.RowCount)
                        {
                            break;
                        }
                    }

                    targetTable.Close(null, monitor.Running);
                }
            }

            monitor.Result = new()
            {
                Result = result
            };
            monitor.SetMessageTemplate(nameof(Strings.Processed));
        }

        public void Abandon()
        {
        }
    }
}
