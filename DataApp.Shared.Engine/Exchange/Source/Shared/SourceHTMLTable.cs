using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using HtmlAgilityPack;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// Reads a table of an HTML page (through HtmlAgilityPack; TableIndex counts the page's tables
    /// in document order, nested ones included): each row (tr) of that table, not of a table
    /// nested in it, is a record, its th/td cells the fields as text (tags removed, entities
    /// decoded, white space collapsed). A first row of th cells is the header even when the
    /// profile has none.
    /// </summary>
    public class SourceHTMLTable : SourceRecordList
    {
        private static readonly Regex WhiteSpaceRun = new Regex(@"\s+");

        private readonly HTMLTableSourceInstance _instance;

        public SourceHTMLTable(TextSourceDescriptor descriptor, HTMLTableSourceInstance instance)
            : base(descriptor, instance)
        {
            _instance = instance;
        }

        protected override List<List<String>> Read(TextReader reader, List<String> columns)
        {
            HtmlDocument document = new HtmlDocument();
            document.Load(reader);
            List<HtmlNode> tables = document.DocumentNode.Descendants("table").ToList();
            if (_instance.TableIndex < 0 || _instance.TableIndex >= tables.Count)
            {
                throw new InvalidDataException(String.Format("The page has no table {0} (it has {1})", _instance.TableIndex, tables.Count));
            }
            HtmlNode table = tables[_instance.TableIndex];
            List<List<String>> records = new List<List<String>>();
            Boolean headerRow = false;
            foreach (HtmlNode row in table.Descendants("tr").Where(tr => tr.Ancestors("table").First() == table))
            {
                List<HtmlNode> cells = row.ChildNodes.Where(c => c.Name == "td" || c.Name == "th").ToList();
                if (cells.Count == 0)
                {
                    continue;
                }
                if (records.Count == 0)
                {
                    headerRow = cells.All(c => c.Name == "th");
                }
                records.Add(cells.Select(c => WhiteSpaceRun.Replace(WebUtility.HtmlDecode(String.Join(" ", c.Descendants().OfType<HtmlTextNode>().Select(t => t.Text))), " ").Trim()).ToList());
            }
            if (headerRow && !Instance.HasHeader && records.Count > 0)
            {
                columns.AddRange(records[0]);
                records.RemoveAt(0);
                return records;
            }
            return TakeHeader(records, columns);
        }
    }
}
