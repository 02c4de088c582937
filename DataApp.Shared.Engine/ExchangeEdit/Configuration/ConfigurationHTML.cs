using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// An HTML table; the header becomes the table's heading row.
    /// </summary>
    public class ConfigurationHTML : IConfiguration
    {
        public bool HasHeader { get; set; } = true;

        /// <summary>The font family of the table (none when empty).</summary>
        public string FontName { get; set; } = string.Empty;

        /// <summary>The font size of the table in points (none when 0).</summary>
        public double FontSize { get; set; }

        /// <summary>Whether cell text wraps.</summary>
        public bool WrapText { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
