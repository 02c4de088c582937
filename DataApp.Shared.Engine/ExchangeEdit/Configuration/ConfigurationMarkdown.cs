using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// A Markdown pipe table; the header becomes the first row above the divider.
    /// </summary>
    public class ConfigurationMarkdown : IConfiguration
    {
        public bool HasHeader { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
