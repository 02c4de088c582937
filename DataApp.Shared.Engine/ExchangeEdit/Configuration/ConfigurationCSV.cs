using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Extensions;

using WelmeLio.Core.Text.Helper.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// Delimited text: quote and separator characters, line and cell breaks, encoding, gzip, and
    /// whether the first line holds the column names.
    /// </summary>
    public class ConfigurationCSV : IConfiguration
    {
        public ConfigurationCSV()
        {
            Delimeters = DelimeterSet.CreateCSV();
            DelimetersProfile = new DelimeterSet(Delimeters);
            HasHeader = true;
            CellSeperator = LineBreak.Format.Standard;
            LineSeperator = LineBreak.Format.Standard;
            Encoding = TextFileEncoding.EncodingSupported.UTF8_NoBOM;
            EncodingSpecific = System.Text.Encoding.UTF8.EncodingName;
            AutoDetectFallbackEncoding = TextFileEncoding.EncodingSupported.UTF8_NoBOM;
            AutoDetectFallbackEncodingSpecific = System.Text.Encoding.UTF8.EncodingName;
        }

        /// <summary>The live quote, separator and escape characters.</summary>
        public DelimeterSet Delimeters { get; set; }

        /// <summary>The delimiters as the data profile gave them.</summary>
        public DelimeterSet DelimetersProfile { get; set; }

        public bool HasHeader { get; set; }

        /// <summary>Quote every field, not only those that need it.</summary>
        public bool AlwaysSurround { get; set; }

        /// <summary>The line break written inside a cell.</summary>
        public LineBreak.Format CellSeperator { get; set; }

        /// <summary>The line break written between rows.</summary>
        public LineBreak.Format LineSeperator { get; set; }

        /// <summary>End the file with a line break after the last row.</summary>
        public bool AppendExtraLine { get; set; }

        /// <summary>The file is gzip compressed.</summary>
        public bool Compressed { get; set; }

        public TextFileEncoding.EncodingSupported Encoding { get; set; }

        public string EncodingSpecific { get; set; }

        public TextFileEncoding.EncodingSupported AutoDetectFallbackEncoding { get; set; }

        public string AutoDetectFallbackEncodingSpecific { get; set; }

        /// <summary>
        /// The text encoding to read and write with.
        /// </summary>
        public Encoding CreateEncoding()
        {
            return TextFileEncoding.CreateEncoding(Encoding, EncodingSpecific);
        }

        public object Clone()
        {
            ConfigurationCSV clone = (ConfigurationCSV)MemberwiseClone();
            clone.Delimeters = new DelimeterSet(Delimeters);
            clone.DelimetersProfile = DelimetersProfile == null ? null : new DelimeterSet(DelimetersProfile);
            return clone;
        }
    }
}
