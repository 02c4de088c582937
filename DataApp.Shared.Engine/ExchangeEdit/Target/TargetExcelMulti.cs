/*
 * Builds an Excel XML workbook as text in a temp file, then opens it with the program associated
 * with that file type. Callers run Open once, then OpenSheet for each table followed by WriteRow
 * for its rows, then Close. _sheetOpen lets OpenSheet and Close end the current worksheet before
 * starting the next one or closing the workbook. A cell, including each header name, becomes a
 * Number when it parses in the region's culture; otherwise it becomes an escaped String.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    /// <summary>
    /// Hands several tables to Excel as the sheets of one Excel XML workbook in the temp folder,
    /// which is opened with the program the system associates with it once the export succeeds.
    /// Cells longer than Excel holds (32767 characters) are cut and counted.
    /// </summary>
    public class TargetExcelMulti
    {
        private const int MAX_CELL_LENGTH = 32767;

        private readonly CultureInfo _region;
        private StreamWriter _writer;
        private bool _sheetOpen;

        public TargetExcelMulti(CultureInfo region)
        {
            // A null region falls back to the current culture. The region is used only to
            // recognise numbers.
            _region = region ?? CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Only WriteCells raises this count, so it sums over every sheet, header rows included,
        /// and Open does not reset it.
        /// </summary>
        public int CellTruncatedCount { get; private set; }

        public string FileName { get; private set; }

        public void Open()
        {
            // Each export gets a new name: "Export-" plus the first 8 hex digits of a new GUID.
            FileName = Path.Combine(Path.GetTempPath(), "Export-" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".xml");
            // UTF-8 without a byte order mark matches the XML declaration, which names no
            // encoding.
            _writer = new StreamWriter(FileName, false, new UTF8Encoding(false));
            _writer.Write("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n");
            _writer.Write("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
        }

        /// <summary>Starts a sheet of the name given, its first row the column names.</summary>
        public void OpenSheet(string sheetName, IColumnCollection columns)
        {
            // Ends any sheet that is still open, so sheets never nest.
            CloseSheet();
            // SecurityElement.Escape turns markup characters in the sheet name into entities.
            _writer.Write("<Worksheet ss:Name=\"" + SecurityElement.Escape(sheetName) + "\"><Table>\r\n");
            _sheetOpen = true;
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

        public void Close(bool success)
        {
            if (_writer == null)
            {
                // Nothing was opened, so there is nothing to close or show.
                return;
            }
            CloseSheet();
            _writer.Write("</Workbook>\r\n");
            _writer.Dispose();
            _writer = null;
            if (success)
            {
                // UseShellExecute opens the file with its associated program. A failed export
                // leaves the file closed and unopened in the temp folder.
                Process.Start(new ProcessStartInfo(FileName) { UseShellExecute = true });
            }
        }

        private void CloseSheet()
        {
            if (_sheetOpen)
            {
                _writer.Write("</Table></Worksheet>\r\n");
                _sheetOpen = false;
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
                // NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
                // blanks, but no thousands separators. For example, in de-DE the text 1,5 parses
                // as 1.5.
                bool number = double.TryParse(value, NumberStyles.Float, _region, out double parsed);
                line.Append("<Cell><Data ss:Type=\"").Append(number ? "Number" : "String").Append("\">");
                // Numbers are written in invariant form, so that 1,5 is stored as 1.5 whatever the
                // region; strings have their markup characters escaped.
                line.Append(number ? parsed.ToString(CultureInfo.InvariantCulture) : SecurityElement.Escape(value));
                line.Append("</Data></Cell>");
            }
            line.Append("</Row>\r\n");
            _writer.Write(line.ToString());
        }
    }
}
