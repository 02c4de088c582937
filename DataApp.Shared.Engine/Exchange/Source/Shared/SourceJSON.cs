/*
 * Turns a JSON text into string records for SourceRecordList. Read parses the whole text,
 * FindRecords picks the array that holds the records, and Text turns each value into a cell.
 * Object items are keyed by property name and are laid onto the column list only after every item
 * has been seen, so every row has the same width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// Reads JSON records: each object of the record array is a record, its properties the
    /// fields (strings as they are, other values as JSON text, null as empty); the columns are
    /// every property name in the order first met. An array of arrays gives positional columns.
    /// </summary>
    public class SourceJSON : SourceRecordList
    {
        private readonly JSONSourceInstance _instance;

        public SourceJSON(TextSourceDescriptor descriptor, JSONSourceInstance instance)
            : base(descriptor, instance)
        {
            _instance = instance;
        }

        protected override List<List<String>> Read(TextReader reader, List<String> columns)
        {
            using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd()))
            {
                JsonElement array = FindRecords(document.RootElement);
                List<Dictionary<String, String>> values = new List<Dictionary<String, String>>();
                List<List<String>> positional = new List<List<String>>();
                foreach (JsonElement item in array.EnumerateArray())
                {
                    if (item.ValueKind == JsonValueKind.Object)
                    {
                        Dictionary<String, String> record = new Dictionary<String, String>();
                        foreach (JsonProperty property in item.EnumerateObject())
                        {
                            // A name joins the columns the first time any item has it, so the
                            // column order is the order names are first met across all items.
                            if (!columns.Contains(property.Name))
                            {
                                columns.Add(property.Name);
                            }
                            record[property.Name] = Text(property.Value);
                        }
                        values.Add(record);
                    }
                    else if (item.ValueKind == JsonValueKind.Array)
                    {
                        positional.Add(item.EnumerateArray().Select(Text).ToList());
                    }
                    else
                    {
                        positional.Add(new List<String> { Text(item) });
                    }
                }
                // Without object items, the positional rows are the records, and a profile header
                // takes their first row as the names.
                if (values.Count == 0)
                {
                    return TakeHeader(positional, columns);
                }
                // A record that lacks a column gets an empty cell: [{"a":1},{"b":2}] gives columns
                // a, b and rows "1","" and "","2".
                return values.Select(r => columns.Select(c => r.TryGetValue(c, out String v) ? v : String.Empty).ToList()).ToList();
            }
        }

        private JsonElement FindRecords(JsonElement root)
        {
            JsonElement current = root;
            if (!String.IsNullOrEmpty(_instance.RecordPath))
            {
                // The path is a chain of property names separated by dots, e.g. "data.items";
                // GetProperty throws KeyNotFoundException when a step is missing.
                foreach (String part in _instance.RecordPath.Split('.'))
                {
                    current = current.GetProperty(part);
                }
                return current;
            }
            if (current.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in current.EnumerateObject())
                {
                    if (property.Value.ValueKind == JsonValueKind.Array)
                    {
                        return property.Value;
                    }
                }
                throw new InvalidDataException("The JSON holds no array of records");
            }
            // Without a path, a root object yields its first property whose value is an array, and
            // any other root is used as it stands.
            return current;
        }

        /// <summary>
        /// Strings lose their quotes, while other values keep their JSON text (1.50 stays "1.50",
        /// true gives "true"); null gives an empty cell, the same as a missing property.
        /// </summary>
        private static String Text(JsonElement value)
        {
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return String.Empty;
                default:
                    return value.GetRawText();
            }
        }
    }
}
