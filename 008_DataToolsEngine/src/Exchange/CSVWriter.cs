/*
 * Writes a table to a file as delimited text. Open creates the output stream, resolves the field
 * delimiters, and writes any kept skipped lines and an optional header. The caller then calls
 * WriteRow for each row and finally Close, which deletes the file when the write was not
 * successful. Quoting is decided per cell by a CellFormater built from the target descriptor,
 * unless the descriptor asks for every field to be surrounded. Header, encoding and skipped-line
 * settings come from ValueBag, which must be filled before Open.
 */
using DataTools.Engine.Helper;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using System;
using System.IO;
using System.Text;

namespace DataTools.Engine.Exchange
{
    /// <summary>
    /// Write a table in CSV
    /// </summary>
    public class CSVWriter : IDisposable
    {
        private bool _disposedValue;
        readonly string _fileName;
        readonly DelimetersOutput _targetDescriptor;
        /// <summary>
        /// Line break for the current environment, written before each data row and after each kept
        /// skipped line.
        /// </summary>
        readonly string _strLineBreak;
        readonly string _strCellBreak;
        /// <summary>
        /// These are only set in Output_Initialise during Open, so no cell can be written correctly
        /// before Open.
        /// </summary>
        char _fieldOpen, _fieldClose, _fieldSeparate;
        StreamWriter? _writerOut;
        /// <summary>
        /// Counts the header and data lines written; any value above zero means the next row needs
        /// a leading line break.
        /// </summary>
        private int _rowCount;

        public CSVWriter(string fileName, DelimetersOutput targetDescriptor)
        {
            _fileName = fileName;
            _targetDescriptor = targetDescriptor;

            // LineFormat not currently used, but adding for future cross-platform use
            _strLineBreak = LineBreak.FormatToString(LineBreak.EnvironmentFormat);

            _strCellBreak = LineBreak.FormatToString(LineBreak.EnvironmentFormat);
            _bAlwaysSurround = _targetDescriptor.AlwaysSurroundField == WelmeLio.Core.TextTable.Shared.CSVQuoteMode.AlwaysSurroundFields;
        }

        private NameValueBagObject? _valueBag;
        WelmeLio.Core.TextTable.TabularFormat.CellFormater? _fieldProcessor;
        readonly bool _bAlwaysSurround;
        readonly bool _bAppendExtraLine = false;

        /// <summary>
        /// Only the Dispose path closes the writer, and it does so as a successful close that keeps
        /// the file; the finalizer path touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Close(true);
                }

                _disposedValue = true;
            }
        }

        ~CSVWriter()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If true then each cell will always be surrounded. False then it will depend on the content.
        /// </summary>
        public bool AlwaysSurround => _bAlwaysSurround;

        /// <summary>
        /// Append an extra line at the end. This might be needed for CSVs when a data values are surrounded,
        /// but the enclosure doesn't appear to end the values at the end of the file.
        /// If false then there will be no breaking after the final line.
        /// If true then there will be a break, but not necessarily an empty line.
        /// In practice this flag if left false because this works in most cases.
        /// </summary>
        public bool AppendExtraLine => _bAppendExtraLine;

        #region Properties

        public NameValueBagObject? ValueBag => _valueBag ??= new NameValueBagObject();

        #endregion

        public void Open(WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumnCollection sourceSchema)
        {
            // The header is on by default when the bag has no Include-Header entry.
            bool bInsertHeader = ValueBag.GetValue("Include-Header", true);

            _rowCount = 0;

            // The stream must exist and the delimiters and formatter must be set before anything
            // is written, so these calls come first.
            Sink_Open();

            // output other details
            Output_Initialise();

            Output_SkippedLines();

            if (bInsertHeader)
            {
                // Add column headers
                for (int iCol = 0; iCol < sourceSchema.Count; iCol++)
                {
                    WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumn column = sourceSchema[iCol];

                    if (iCol > 0)
                    {
                        _writerOut!.Write(_fieldSeparate);
                    }

                    Output_Cell(column.Name);
                }

                // Counting the header makes the first WriteRow begin with a line break.
                _rowCount++;
            }
        }

        public void WriteRow(WelmeLio.Core.TextTable.Storage.Shared.Interface.IDataColumnCollection sourceSchema,
            WelmeLio.Core.TextTable.Storage.Shared.Interface.ITextRow dataRow)
        {
            int iCol = 0;

            // Breaks go before each row rather than after it. With a header and two rows the
            // output is header, break, row1, break, row2, with no trailing break unless
            // AppendExtraLine is set.
            if (_rowCount >0)
            { _writerOut!.Write(_strLineBreak); }

            for (; iCol < sourceSchema.Count; iCol++)
            {
                var column = sourceSchema[iCol];

                if (iCol > 0)
                    _writerOut!.Write(_fieldSeparate);

                // Each value is turned into text through its column before quoting, and values are
                // written in schema order.
                string strLine = DatumFormat.ValueAsString(column, dataRow[column]);

                Output_Cell(strLine);
            }

            _rowCount++;
        }

        public void Close(bool bSuccessful)
        {
            // Does nothing if Open was never called or the writer is already closed.
            if (_writerOut == null)
                return;

            if (_bAppendExtraLine)
            {
                _writerOut.Write(_strLineBreak);
            }

            Sink_Close(bSuccessful);
        }

        void Output_Initialise()
        {
            _fieldOpen = _targetDescriptor.FieldOpen;
            _fieldClose = _targetDescriptor.FieldClose;
            _fieldSeparate = _targetDescriptor.FieldSeparate;
            // A single given enclosure is used for both ends; for example, an open of a double
            // quote with no close set gives a double quote on both sides.
            if (_fieldOpen != '\0' && _fieldClose == '\0')
            {
                _fieldClose = _fieldOpen;
            }
            if (_fieldOpen == '\0' && _fieldClose != '\0')
            {
                _fieldOpen = _fieldClose;
            }

            _fieldProcessor = new WelmeLio.Core.TextTable.TabularFormat.CellFormater(_targetDescriptor.ToTokenSet());
        }

        public void Output_SkippedLines()
        {
            if (_targetDescriptor.KeepSkippedLines)
            {
                // Skipped lines come from the bag under Lines-Skipped and are written first, each
                // followed by a break, so the header starts on its own line.
                var skippedLines = ValueBag.GetValue("Lines-Skipped", (string[])null!);
                if (skippedLines != null)
                {
                    for (int iLine = 0; iLine < skippedLines.Length; iLine++)
                    {
                        _writerOut!.Write(skippedLines[iLine]);
                        _writerOut.Write(_strLineBreak);
                    }
                }
            }
        }

        void Output_Cell(string strContent)
        {
            string? strResult;
            bool bIsSurround;

            // The formatter returns the processed text and whether it needs enclosing;
            // AlwaysSurround overrides that to true.
            strResult = _fieldProcessor!.ProcessString(strContent, out bIsSurround);

            if (_bAlwaysSurround)
                bIsSurround = true;

            if (bIsSurround)
            {
                _writerOut!.Write(_fieldOpen);
            }

            if (!string.IsNullOrEmpty(strResult))
            {
                _writerOut!.Write(strResult);
            }

            if (bIsSurround)
            {
                _writerOut!.Write(_fieldClose);
            }
        }

        void Sink_Open()
        {
            if (_writerOut != null)
                return;

            // UTF-8 is the default when the bag has no encoding, and the descriptor then builds
            // the encoding actually used.
            Encoding encodingSpec = ValueBag.GetValue("Text-Encoding", Encoding.UTF8);
            Encoding encoding = _targetDescriptor.CreateEncoding(encodingSpec);

            // An existing file of the same name is overwritten, not appended to.
            _writerOut = new StreamWriter(_fileName, false, encoding);
        }

        void Sink_Close(bool bSuccessful)
        {
            if (_writerOut == null)
                return;

            _writerOut.Dispose();
            _writerOut = null;

            // Any exception from deleting the partial file is caught and ignored.
            if (!bSuccessful)
            {
                // data unsucccessful, then delete this partial/bad file
                try
                {
                    File.Delete(_fileName);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
