using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// An HTML table; the header becomes the table's heading row.
    /// </summary>
    public class ConfigurationHTML : IConfiguration
    {
        public bool HasHeader { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
