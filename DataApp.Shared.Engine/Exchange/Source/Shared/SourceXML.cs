/*
 * Turns an XML document into string records. Read selects the record elements, Add gathers each
 * record's named fields and grows the shared column list, and the rows are laid onto that list
 * only after all elements have been read. As a result, every row has the same width, and a field a
 * record lacks is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// Reads XML records: a record's attributes and child elements are its fields (a child with
    /// children of its own gives its inner XML); the columns are every field name in the order
    /// first met.
    /// </summary>
    public class SourceXML : SourceRecordList
    {
        private readonly XMLSourceInstance _instance;

        public SourceXML(TextSourceDescriptor descriptor, XMLSourceInstance instance)
            : base(descriptor, instance)
        {
            _instance = instance;
        }

        protected override List<List<String>> Read(TextReader reader, List<String> columns)
        {
            XDocument document = XDocument.Load(reader);
            // Without a record element name, the root's direct children are the records, and there
            // are none when the document has no root; with a name, the records are every element
            // of that local name, at any depth and in any namespace.
            IEnumerable<XElement> elements = String.IsNullOrEmpty(_instance.RecordElement)
                ? document.Root?.Elements() ?? Enumerable.Empty<XElement>()
                : document.Descendants().Where(e => e.Name.LocalName == _instance.RecordElement);

            List<Dictionary<String, String>> values = new List<Dictionary<String, String>>();
            foreach (XElement element in elements)
            {
                Dictionary<String, String> record = new Dictionary<String, String>();
                foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
                {
                    Add(columns, record, attribute.Name.LocalName, attribute.Value);
                }
                foreach (XElement child in element.Elements())
                {
                    // String.Concat of the nodes gives the child's inner markup, e.g.
                    // <addr><city>X</city></addr> yields "<city>X</city>".
                    Add(columns, record, child.Name.LocalName, child.HasElements ? String.Concat(child.Nodes()) : child.Value);
                }
                // A bare leaf record becomes a field named after itself:
                // <root><name>Ann</name><name>Bob</name></root> gives the column name with the
                // rows Ann and Bob.
                if (!element.HasElements && !element.HasAttributes)
                {
                    Add(columns, record, element.Name.LocalName, element.Value);
                }
                values.Add(record);
            }
            return values.Select(r => columns.Select(c => r.TryGetValue(c, out String v) ? v : String.Empty).ToList()).ToList();
        }

        private static void Add(List<String> columns, Dictionary<String, String> record, String name, String value)
        {
            if (!columns.Contains(name))
            {
                columns.Add(name);
            }
            // A name repeated within one record keeps its last value.
            record[name] = value;
        }
    }
}
