/*
 * Layers an XmlWriter over the base class's TextWriter. Open computes the field element names and
 * starts the document and its root element. WriteRow writes one record element with a child for
 * each column, in schema order. Close ends the root and the document only on success, then flushes
 * and disposes the XmlWriter before the base class closes or deletes the item. CloseOutput is
 * false, so disposing the XmlWriter leaves the TextWriter open for CloseWriter.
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
using System.Collections.Generic;
using System.Xml;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>Writes XML: the root element, a record element per row, a child element per field (names made valid XML names).</summary>
    public class TargetXML : TargetTextBase
    {
        private readonly XMLTargetInstance _instance;
        private XmlWriter _xml;
        /// <summary>
        /// Computed once in Open and read by position in WriteRow, so rows must arrive with the
        /// same schema and column order.
        /// </summary>
        private List<String> _names;

        public TargetXML(TargetDescriptorBase descriptor, XMLTargetInstance instance, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(descriptor, instance, groupName, valueBag, logTarget)
        {
            _instance = instance;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            OpenWriter();
            // An empty or null name becomes "Field". EncodeLocalName escapes characters that are
            // not allowed, so "Order Id" becomes "Order_x0020_Id".
            _names = destSchema.Select(c => XmlConvert.EncodeLocalName(String.IsNullOrEmpty(c.Name) ? "Field" : c.Name)).ToList();
            // Indented output uses the profile's line break.
            _xml = XmlWriter.Create(Writer, new XmlWriterSettings { Indent = true, NewLineChars = LineBreakText, CloseOutput = false });
            _xml.WriteStartDocument();
            // The root element defaults to "Records" when none is configured.
            _xml.WriteStartElement(String.IsNullOrEmpty(_instance.RootElement) ? "Records" : XmlConvert.EncodeLocalName(_instance.RootElement));
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            // The record element defaults to "Record" and is written once per row.
            _xml.WriteStartElement(String.IsNullOrEmpty(_instance.RecordElement) ? "Record" : XmlConvert.EncodeLocalName(_instance.RecordElement));
            Int32 index = 0;
            foreach (DataColumn column in destSchema)
            {
                // A null value still writes its element, with empty content.
                _xml.WriteElementString(_names[index++], dataRow[column] ?? String.Empty);
            }
            _xml.WriteEndElement();
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            if (_xml != null)
            {
                if (bSuccessful)
                {
                    // After a failure the document is left unclosed, since CloseWriter will delete
                    // the item.
                    _xml.WriteEndElement();
                    _xml.WriteEndDocument();
                }
                // The flush pushes buffered XML into the TextWriter before it is closed.
                _xml.Flush();
                _xml.Dispose();
                _xml = null;
            }
            CloseWriter(bSuccessful);
        }
    }
}
