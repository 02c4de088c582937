using System;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How delimited text is written.</summary>
    public class CSVTargetInstanceDescriptor : TextTargetInstance
    {
        /// <summary>Writes the lines the source skipped ahead of the header.</summary>
        public Boolean KeepSkippedLines { get; set; }

        /// <summary>Encloses every cell, not only those that need it.</summary>
        public Boolean AlwaysSurround { get; set; }

        public DelimeterSet Tokens { get; set; } = DelimeterSet.CreateCSV();
    }
}
