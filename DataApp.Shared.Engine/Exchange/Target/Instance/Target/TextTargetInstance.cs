using System;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataApp.Shared.Engine.FormatList;
using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.Text.Extensions;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>What every text output format shares: encoding, line breaks and a final extra line.</summary>
    public class TextTargetInstance : ITargetInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }

        /// <summary>The split output's row selector, if the output is split into groups.</summary>
        public Guid? ShaperID { get; set; }

        public Boolean UseSourceEncoding { get; set; }

        public TextFileEncoding.EncodingSupported Encoding { get; set; } = TextFileEncoding.EncodingSupported.UTF8;

        /// <summary>The .NET name of the encoding when Encoding is Other.</summary>
        public String EncodingSpecific { get; set; }

        public LineBreak.Format LineSeperator { get; set; } = LineBreak.Format.CRLF;

        /// <summary>How a line break inside a cell is written.</summary>
        public LineBreak.Format CellSeperator { get; set; } = LineBreak.Format.CRLF;

        public Boolean AppendExtraLine { get; set; }
    }
}
