/*
 * Exports the rows of a report source to Excel in two phases. ExecuteAsync writes each row through
 * a TargetExcel and reports progress to the monitor; Execute afterwards turns the outcome into a
 * completion message. The two phases share only _cellTruncatedCount, which ExecuteAsync fills from
 * the target once the row loop ends. Cancelling through the monitor stops the loop, and the target
 * is then closed with false.
 */
using System.ComponentModel;
using System.Globalization;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataEdit.Engine.Actions.Direct.Exchange
{
    [DisplayName("Export to Excel")]
    public class CmdExportExcelTable : CmdActionAsyncBase
    {
        public WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IReportSource Source { get; set; }

        public CultureInfo Region { get; set; }

        public CmdExportExcelTable()
            : base()
        {
            MemoryClean = true;
        }

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IReportSource source = this.Source;
            
            DataApp.Shared.Engine.ExchangeEdit.Target.TargetExcel target = new DataApp.Shared.Engine.ExchangeEdit.Target.TargetExcel(new NameValueBagObject(), this.Region);

            int i = 0;

            monitor.SetMessageTemplate("Preparing Excel");

            try
            {
                // Start the export
                target.Open(source.Columns);

                monitor.SetMessageTemplate("Exporting Excel row <%TaskPosition%>");
                monitor.Initialise(source.Rows.Count);

                // Progress counts rows written: after the fifth row UpdateProgress receives 5,
                // against the total given to Initialise.
                while (i < source.Rows.Count && monitor.Running)
                {
                    target.WriteRow(source.Columns, source.Rows[i]);
                    ++i;

                    monitor.UpdateProgress(i);
                }

                _cellTruncatedCount = target.CellTruncatedCount;

                monitor.SetMessageTemplate("Tidying up");

                target.Close(source.Columns, monitor.Running);
            }
            catch
            {
                // On any exception the target is closed with false and the exception is rethrown,
                // leaving _cellTruncatedCount unchanged.
                target.Close(source.Columns, false);
                throw;
            }
        }

        int _cellTruncatedCount;
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            string resultMessage = "Export Complete";

            // Any truncated cell turns the result into a warning; for example, 3 truncated cells
            // gives Export Complete followed by a WARNING line naming 3 cells.
            if (_cellTruncatedCount > 0)
            {
                resultMessage += string.Format("\nWARNING: {0} cells truncated", _cellTruncatedCount);
                this.ResultLevel = Constant.Execution.MessageLevel.Warning;
            }
            else
                this.ResultLevel = Constant.Execution.MessageLevel.Success;

            this.ResultMessage = resultMessage;

            return null;
        }

        public void Abandon()
        {
        }
    }
}
