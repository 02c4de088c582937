using System;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>The settings new rules start with (the program's options).</summary>
    public class JobDefaultValues
    {
        public TextFileEncoding.EncodingSupported Encoding { get; set; } = TextFileEncoding.Default;

        public LineBreak.Format CellSeparator { get; set; } = LineBreak.Format.LineFeed;

        public LineBreak.Format LineSeparator { get; set; } = LineBreak.Format.CRLF;

        public Boolean AppendExtraLine { get; set; }

        /// <summary>The largest cell a source reads, in kilobytes.</summary>
        public Int32 MaxCellSize { get; set; } = 1024;
    }
}
