/*
 * Writes token-separated records to the text item opened by the base class. Open writes a header
 * record of column names unless the value bag's "Include-Header" setting is false, and it passes
 * true as the default. Each row becomes one record, with its cells in schema order. Line breaks
 * inside a cell are replaced by the profile's cell separator, and each record ends with either the
 * row line break or the configured record separator.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>Writes token separated text: the header (when the source had one), then a record per row.</summary>
    public class TargetToken : TargetTextBase
    {
        private readonly TokenTargetInstance _instance;

        public TargetToken(TargetDescriptorBase descriptor, TokenTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            if (ValueBag.GetValue("Include-Header", true))
            {
                WriteRecord(destSchema.Select(c => c.Name));
            }
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            // The record is built lazily from the row's values in schema order; the header uses
            // the same order.
            WriteRecord(destSchema.Select(c => dataRow[c]));
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            CloseWriter(bSuccessful);
        }

        private void WriteRecord(System.Collections.Generic.IEnumerable<String> cells)
        {
            // Example: with separator "," the cells "a" and "b\nc" are written as "a", a comma,
            // then "b", the cell-separator text and "c". A null separator joins the cells with
            // nothing between them.
            Writer.Write(String.Join(_instance.FieldSeparator ?? String.Empty, cells.Select(CleanCell)));
            // The terminator follows every record, including the last one.
            Writer.Write(_instance.RecordSeparateNewLine ? LineBreakText : _instance.RecordSeparator);
        }
    }
}
