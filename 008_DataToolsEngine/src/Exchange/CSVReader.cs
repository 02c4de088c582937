/*
 * Reads a delimited text file one row at a time. OpenSchema builds a cell parser from the source
 * descriptor's delimiters and writes its reading settings into a shared name/value bag. It then
 * opens the file reader with that bag, wraps the file reader in a tabular reader, and returns the
 * header names as stage columns. FetchRow is then called repeatedly until it returns false, and
 * each call fills the caller's row with the next row's cells. OpenSchema must run before FetchRow,
 * because the tabular reader only exists after it, and Close or Dispose releases both readers.
 */
using DataApp.Shared.Engine.Exchange.Source;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using System;

namespace DataTools.Engine.Exchange
{
    public class CSVReader : IDisposable
    {
        /// <summary>
        /// Guards Dispose so that Close runs at most once, however many times Dispose is called.
        /// </summary>
        private bool disposedValue;
        private readonly string _fileName;
        private readonly DelimetersSource _sourceDescriptor;
        private ITextReader _dataReader;
        private TextDataReader _csvReader;
        /// <summary>
        /// Settings bag shared with the file reader, created on first use through ValueBag.
        /// </summary>
        private WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject _valueBag;

        public CSVReader(string fileName, DelimetersSource sourceDescriptor)
        {
            _fileName = fileName;
            _sourceDescriptor = sourceDescriptor;
        }

        /// <summary>
        /// The finalizer passes false, so the readers are only closed by an explicit Dispose call
        /// and never from the finalizer thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Close();
                }
                disposedValue = true;
            }
        }
        ~CSVReader()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject ValueBag
        {
            get
            {
                // Creates the bag lazily on first read and returns that same instance afterwards,
                // so values set before and after opening end up in one place.
                return _valueBag ?? (_valueBag = new WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject());
            }
        }

        public StageColumns OpenSchema()
        {
            ICellParser cellParser = CellParserFactory.FromTokenSet(_sourceDescriptor.ToTokenSet(), _sourceDescriptor.MaxCellSize);
            // These keys are set before the file reader is constructed, because the same bag is
            // passed into its constructor.
            ValueBag["Include-Header"] = _sourceDescriptor.FirstRowIsHeader;
            ValueBag["Required-Encoding"] = _sourceDescriptor.Encoding;

            _dataReader = new ReaderText_File(_fileName, ValueBag);
            // Written after opening, so that it records the encoding the file reader reports for
            // the document.
            ValueBag["Text-Encoding"] = _dataReader.EncodingDocument;

            // Uses the reader's underlying text stream, which is why the file reader must stay
            // open for as long as this tabular reader is used.
            _csvReader = new TextDataReader(_dataReader.Reader, cellParser, _sourceDescriptor.FirstRowIsHeader, _sourceDescriptor.LinesToSkip);
            var destSchema = FetchHeader();
            // Read only after the headers are fetched, so that the count reflects the lines the
            // tabular reader actually skipped.
            ValueBag["Lines-Skipped"] = _csvReader.SkippedLines;
            return destSchema;
        }

        /// <summary>
        /// Returns false when no rows remain; the row's Source is cleared and Cells is replaced on
        /// each successful read.
        /// </summary>
        public bool FetchRow(DataApp.Shared.Engine.Exchange.Model.SourceData rowData)
        {
            if (_csvReader.Read())
            {
                rowData.Source = null;
                rowData.Cells = _csvReader.GetValues();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Safe to call repeatedly because each field is nulled after disposal. The tabular reader
        /// is disposed before the file reader it reads from.
        /// </summary>
        public void Close()
        {
            if (_csvReader != null)
            {
                _csvReader.Dispose();
                _csvReader = null;
            }
            if (_dataReader != null)
            {
                _dataReader.Dispose();
                _dataReader = null;
            }
        }

        /// <summary>
        /// Adds one column per header, in header order, each with a null second argument. With no
        /// headers, the result is an empty column set.
        /// </summary>
        private StageColumns FetchHeader()
        {
            StageColumns output = new StageColumns();
            for (int colIndex = 0; colIndex < _csvReader.Headers.Count; colIndex++)
            {
                output.Add(_csvReader.Headers[colIndex].Name, null);
            }
            return output;
        }
    }
}
