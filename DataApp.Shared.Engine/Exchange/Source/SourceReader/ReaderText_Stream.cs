using System;
using System.IO;
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    /// <summary>
    /// Reads a text item from a stream: a byte order mark decides the encoding, else the one
    /// required by the profile.
    /// </summary>
    public class ReaderText_Stream : ITextReader
    {
        private readonly StreamReader _reader;

        public ReaderText_Stream(Stream stream, TextFileEncoding.EncodingSupported? requiredEncoding, String encodingSpecific = null)
        {
            _reader = new StreamReader(stream, requiredEncoding == TextFileEncoding.EncodingSupported.Custom ? TextFileEncoding.CreateEncoding(requiredEncoding.Value, encodingSpecific)
                : TextFileEncoding.CreateEncoding(requiredEncoding ?? TextFileEncoding.EncodingSupported.UTF8, false), true);
            // Peek makes the reader look at the byte order mark, so CurrentEncoding is the one found.
            _reader.Peek();
        }

        public TextReader Reader => _reader;

        public Encoding EncodingDocument => _reader.CurrentEncoding;

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
