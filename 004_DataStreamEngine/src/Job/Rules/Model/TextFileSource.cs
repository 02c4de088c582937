using System;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>How a text item is read: encoding (null: from its byte order mark, else UTF-8), leading lines to skip, header row.</summary>
    public class TextFileSource : FileSource
    {
        private TextFileEncoding.EncodingSupported? _encoding;
        private Int32 _linesToSkip;
        private Boolean _hasHeader = true;
        private Int32 _maxCellSize = 1024 * 1024;

        public TextFileEncoding.EncodingSupported? Encoding
        {
            get => _encoding;
            set => SetProperty(ref _encoding, value);
        }

        public Int32 LinesToSkip
        {
            get => _linesToSkip;
            set => SetProperty(ref _linesToSkip, value);
        }

        public Boolean HasHeader
        {
            get => _hasHeader;
            set => SetProperty(ref _hasHeader, value);
        }

        /// <summary>The largest cell in characters.</summary>
        public Int32 MaxCellSize
        {
            get => _maxCellSize;
            set => SetProperty(ref _maxCellSize, value);
        }
    }
}
