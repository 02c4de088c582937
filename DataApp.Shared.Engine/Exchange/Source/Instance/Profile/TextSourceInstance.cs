using System;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Text.Helper.TextFile;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>What every text profile shares: its encoding, lines to skip and header row.</summary>
    public class TextSourceInstance : ISourceInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }

        /// <summary>The encoding to read with when the item has no byte order mark.</summary>
        public TextFileEncoding.EncodingSupported? Encoding { get; set; } = TextFileEncoding.EncodingSupported.UTF8;

        /// <summary>The name of the specific code page when Encoding is Custom.</summary>
        public String EncodingSpecific { get; set; }

        public Int32 LinesToSkip { get; set; }

        public Boolean HasHeader { get; set; } = true;

        /// <summary>The largest cell, in characters; a longer cell is an error.</summary>
        public Int32 MaxCellSize { get; set; } = 1024 * 1024;
    }
}
