using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Interface;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    /// <summary>
    /// Hands a table to Excel: the rows are written to an Excel XML workbook in the temp folder,
    /// which is opened with the program the system associates with it once the export succeeds.
    /// Cells longer than Excel holds (32767 characters) are cut and counted.
    /// </summary>
    public class TargetExcel : ITarget
    {
        private const int MAX_CELL_LENGTH = 32767;

        private readonly NameValueBagObject _settings;
        private readonly CultureInfo _region;
        private StreamWriter _writer;

        public TargetExcel(NameValueBagObject settings, CultureInfo region)
        {
            _settings = settings;
            _region = region ?? CultureInfo.CurrentCulture;
        }

        public int CellTruncatedCount { get; private set; }

        public string FileName { get; private set; }

        public void Open(IColumnCollection columns)
        {
            FileName = Path.Combine(Path.GetTempPath(), "Export-" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".xml");
            _writer = new StreamWriter(FileName, false, new UTF8Encoding(false));
            _writer.Write("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n");
            _writer.Write("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
            _writer.Write("<Worksheet ss:Name=\"Sheet1\"><Table>\r\n");
            string[] names = new string[columns.Count];
            for (int index = 0; index < columns.Count; index++)
            {
                names[index] = columns[index].Name;
            }
            WriteCells(names);
        }

        public void WriteRow(IColumnCollection columns, Row row)
        {
            string[] values = new string[columns.Count];
            for (int index = 0; index < columns.Count; index++)
            {
                values[index] = row[columns[index]];
            }
            WriteCells(values);
        }

        public void Close(IColumnCollection columns, bool success)
        {
            if (_writer == null)
            {
                return;
            }
            _writer.Write("</Table></Worksheet>\r\n</Workbook>\r\n");
            _writer.Dispose();
            _writer = null;
            if (success)
            {
                Process.Start(new ProcessStartInfo(FileName) { UseShellExecute = true });
            }
        }

        private void WriteCells(string[] values)
        {
            StringBuilder line = new StringBuilder("<Row>");
            foreach (string raw in values)
            {
                string value = raw ?? string.Empty;
                if (value.Length > MAX_CELL_LENGTH)
                {
                    value = value.Substring(0, MAX_CELL_LENGTH);
                    CellTruncatedCount++;
                }
                bool number = double.TryParse(value, NumberStyles.Float, _region, out double parsed);
                line.Append("<Cell><Data ss:Type=\"").Append(number ? "Number" : "String").Append("\">");
                line.Append(number ? parsed.ToString(CultureInfo.InvariantCulture) : SecurityElement.Escape(value));
                line.Append("</Data></Cell>");
            }
            line.Append("</Row>\r\n");
            _writer.Write(line.ToString());
        }
    }
}
