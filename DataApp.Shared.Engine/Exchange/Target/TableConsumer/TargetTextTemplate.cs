/*
 * Writes a text item from three templates: the header when opened, the row template once per row,
 * and the footer on a successful close. Each row increments _rowCount before the row is filled, so
 * the first row is number 1 and the footer's <%RowCount%> receives the total. Placeholders are
 * matched ignoring case, and a null template counts as empty.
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
    /// <summary>Writes text from templates (see TextTemplateTargetInstance); a column name in "&lt;%Name%&gt;" ignores case.</summary>
    public class TargetTextTemplate : TargetTextBase
    {
        private readonly TextTemplateTargetInstance _instance;
        /// <summary>
        /// Rows written so far; it is 0 until the first WriteRow.
        /// </summary>
        private Int32 _rowCount;

        public TargetTextTemplate(TargetDescriptorBase descriptor, TextTemplateTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            // The header is written as it stands, with no placeholders replaced.
            Writer.Write(_instance.Header ?? String.Empty);
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            _rowCount++;
            // Example: the template "<%rownumber%>;<%Name%>" for the third row starts as
            // "3;<%Name%>".
            String text = (_instance.Row ?? String.Empty).Replace("<%RowNumber%>", _rowCount.ToString(), StringComparison.OrdinalIgnoreCase);
            // Columns are applied longest name first, and a null name counts as length 0.
            foreach (DataColumn column in destSchema.OrderByDescending(c => (c.Name ?? String.Empty).Length))
            {
                // A null cell value is inserted as an empty string.
                text = text.Replace("<%" + column.Name + "%>", dataRow[column] ?? String.Empty, StringComparison.OrdinalIgnoreCase);
            }
            Writer.Write(text);
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            // On failure no footer is written, because the item is about to be removed.
            if (Writer != null && bSuccessful)
            {
                Writer.Write((_instance.Footer ?? String.Empty).Replace("<%RowCount%>", _rowCount.ToString(), StringComparison.OrdinalIgnoreCase));
            }
            CloseWriter(bSuccessful);
        }
    }
}
