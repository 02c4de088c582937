/*
 * Writes one HTML page that holds a single table. Open emits the document start, the charset, the
 * title and the header row, WriteRow adds one table row per data row, and Close finishes the page
 * only when the run succeeded.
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
using System.Net;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>Writes an HTML page with one table: a header row of the column names, then a row per row (text HTML-encoded).</summary>
    public class TargetHTML : TargetTextBase
    {
        private readonly HTMLTargetInstance _instance;
        private readonly String _title;

        public TargetHTML(TargetDescriptorBase descriptor, HTMLTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
            // Without a profile title, the title is the group item name; for example, an output
            // named "out.html" with group "A" gets the title "out_A.html".
            _title = String.IsNullOrEmpty(instance.Title) ? descriptor.GroupItemName(groupName) : instance.Title;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            Line("<!DOCTYPE html>");
            Line("<html>");
            // The declared charset is taken from the writer's encoding, so it matches the bytes
            // actually written.
            Line("<head><meta charset=\"" + Writer.Encoding.WebName + "\"><title>" + WebUtility.HtmlEncode(_title) + "</title></head>");
            Line("<body>");
            Line("<table>");
            Line("<tr>" + String.Concat(destSchema.Select(c => "<th>" + WebUtility.HtmlEncode(c.Name) + "</th>")) + "</tr>");
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            // Null cells become empty cells. Column names and values are HTML-encoded, so markup
            // in the data is shown as text.
            Line("<tr>" + String.Concat(destSchema.Select(c => "<td>" + WebUtility.HtmlEncode(dataRow[c] ?? String.Empty) + "</td>")) + "</tr>");
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            // Writer is checked because Close can run after an Open that failed. On failure the
            // closing tags are skipped, but CloseWriter still receives the flag.
            if (Writer != null && bSuccessful)
            {
                Line("</table>");
                Line("</body>");
                Line("</html>");
            }
            CloseWriter(bSuccessful);
        }

        /// <summary>
        /// Each piece ends with the profile's line break rather than a fixed one.
        /// </summary>
        private void Line(String text)
        {
            Writer.Write(text);
            Writer.Write(LineBreakText);
        }
    }
}
