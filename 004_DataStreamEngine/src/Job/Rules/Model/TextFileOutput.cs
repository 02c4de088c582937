/*
 * Holds the settings for writing a text output, each stored through SetProperty so editors hear of
 * every change. New instances start with UseSourceEncoding on, Encoding at UTF-8, CRLF between
 * lines, a line feed for breaks inside a cell and no extra final line.
 */
using System;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>How a text output is written: encoding, line breaks and a final extra line.</summary>
    public class TextFileOutput : RuleModel_Base
    {
        private Boolean _useSourceEncoding = true;
        private TextFileEncoding.EncodingSupported _encoding = TextFileEncoding.EncodingSupported.UTF8;
        private String _encodingSpecific;
        /// <summary>
        /// Starts at CRLF, the same as JobDefaultValues.LineSeparator.
        /// </summary>
        private LineBreak.Format _lineSeperator = LineBreak.Format.CRLF;
        /// <summary>
        /// Starts as a line feed, the same as JobDefaultValues.CellSeparator.
        /// </summary>
        private LineBreak.Format _cellSeperator = LineBreak.Format.LineFeed;
        private Boolean _appendExtraLine;

        public Boolean UseSourceEncoding
        {
            get => _useSourceEncoding;
            set => SetProperty(ref _useSourceEncoding, value);
        }

        public TextFileEncoding.EncodingSupported Encoding
        {
            get => _encoding;
            set => SetProperty(ref _encoding, value);
        }

        /// <summary>The .NET name of the encoding when Encoding is Other.</summary>
        public String EncodingSpecific
        {
            get => _encodingSpecific;
            set => SetProperty(ref _encodingSpecific, value);
        }

        public LineBreak.Format LineSeperator
        {
            get => _lineSeperator;
            set => SetProperty(ref _lineSeperator, value);
        }

        /// <summary>How a line break inside a cell is written.</summary>
        public LineBreak.Format CellSeperator
        {
            get => _cellSeperator;
            set => SetProperty(ref _cellSeperator, value);
        }

        /// <summary>
        /// Off by default, matching JobDefaultValues.AppendExtraLine.
        /// </summary>
        public Boolean AppendExtraLine
        {
            get => _appendExtraLine;
            set => SetProperty(ref _appendExtraLine, value);
        }
    }
}
