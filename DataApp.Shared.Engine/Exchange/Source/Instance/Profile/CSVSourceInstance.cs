using System;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile
{
    /// <summary>How a delimited text item is read: its delimiters and header.</summary>
    public class CSVSourceInstance : TextSourceInstance
    {
        public Boolean AutoDetectEnabled { get; set; }

        public Boolean AutoDetectUseProfileOpenClose { get; set; }

        public Boolean AutoDetectUseProfileEscape { get; set; }

        public DelimeterSet Tokens { get; set; } = DelimeterSet.CreateCSV();
    }
}
