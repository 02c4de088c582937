using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>
    /// Reads a table of an HTML page: each row (tr) is a record, its th/td cells the fields as
    /// text (tags removed, entities decoded, white space collapsed). A first row of th cells is
    /// the header even when the profile has none.
    /// </summary>
    public class SourceHTMLTable : SourceRecordList
    {
        private static readonly Regex Table = new Regex(@"<table\b[^>]*>(.*?)</table\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Row = new Regex(@"<tr\b[^>]*>(.*?)(?=<tr\b|</tbody|</thead|</tfoot|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Cell = new Regex(@"<(td|th)\b[^>]*>(.*?)(?=<td\b|<th\b|</tr|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex(@"<[^>]*>");
        private static readonly Regex WhiteSpaceRun = new Regex(@"\s+");

        private readonly HTMLTableSourceInstance _instance;

        public SourceHTMLTable(TextSourceDescriptor descriptor, HTMLTableSourceInstance instance)
            : base(descriptor, instance)
        {
            _instance = instance;
        }

        protected override List<List<String>> Read(TextReader reader, List<String> columns)
        {
            MatchCollection tables = Table.Matches(reader.ReadToEnd());
            if (_instance.TableIndex < 0 || _instance.TableIndex >= tables.Count)
            {
                throw new InvalidDataException(String.Format("The page has no table {0} (it has {1})", _instance.TableIndex, tables.Count));
            }
            List<List<String>> records = new List<List<String>>();
            Boolean headerRow = false;
            foreach (Match row in Row.Matches(tables[_instance.TableIndex].Groups[1].Value))
            {
                MatchCollection cells = Cell.Matches(row.Groups[1].Value);
                if (cells.Count == 0)
                {
                    continue;
                }
                if (records.Count == 0)
                {
                    headerRow = cells.Cast<Match>().All(c => c.Groups[1].Value.Equals("th", StringComparison.OrdinalIgnoreCase));
                }
                records.Add(cells.Cast<Match>().Select(c => WhiteSpaceRun.Replace(WebUtility.HtmlDecode(Tag.Replace(c.Groups[2].Value, " ")), " ").Trim()).ToList());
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
