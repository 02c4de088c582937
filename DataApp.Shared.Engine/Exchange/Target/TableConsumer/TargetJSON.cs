/*
 * Builds the JSON with a Utf8JsonWriter into a memory buffer, and after each row decodes the
 * buffer and passes the text to the shared text writer. Open starts the array, WriteRow writes one
 * object per row and Close ends the array on success. Values are written as strings, and nulls are
 * written as "".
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
using System.Text.Encodings.Web;
using System.Text.Json;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>Writes JSON: an array of an object per row, the column names its properties (values as strings).</summary>
    public class TargetJSON : TargetTextBase
    {
        private readonly JSONTargetInstance _instance;
        private Utf8JsonWriter _json;
        private System.IO.MemoryStream _buffer;

        public TargetJSON(TargetDescriptorBase descriptor, JSONTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            _buffer = new System.IO.MemoryStream();
            _json = new Utf8JsonWriter(_buffer, new JsonWriterOptions { Indented = _instance.Indented, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            _json.WriteStartArray();
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            _json.WriteStartObject();
            foreach (DataColumn column in destSchema)
            {
                // Every value is written as a JSON string, and a null name or value becomes ""
                // rather than JSON null.
                _json.WriteString(column.Name ?? String.Empty, dataRow[column] ?? String.Empty);
            }
            _json.WriteEndObject();
            // The rows are passed on to the text writer as they come, so the output keeps its encoding.
            Flush();
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            if (_json != null)
            {
                // On failure the array is left unclosed, but whatever is still buffered is flushed
                // before CloseWriter runs.
                if (bSuccessful)
                {
                    _json.WriteEndArray();
                }
                Flush();
                _json.Dispose();
                _json = null;
                if (bSuccessful)
                {
                    // A line break follows the closing bracket only when the run succeeded.
                    Writer.Write(LineBreakText);
                }
            }
            CloseWriter(bSuccessful);
        }

        private void Flush()
        {
            _json.Flush();
            // GetBuffer returns the whole backing array, so only the first Length bytes are
            // decoded. SetLength(0) then empties the buffer, so each flush writes only the text
            // produced since the last one.
            String text = System.Text.Encoding.UTF8.GetString(_buffer.GetBuffer(), 0, (Int32)_buffer.Length);
            _buffer.SetLength(0);
            // With indenting on, each '\n' is replaced by the profile's line break, so the JSON
            // follows the output's line break setting.
            Writer.Write(_instance.Indented ? text.Replace("\n", LineBreakText) : text);
        }
    }
}
