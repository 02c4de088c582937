// Replacement for the framework's proxy settings (WelmeLio.Core.WEB.Model); called members only.
namespace WelmeLio.Core.WEB.Model
{
    /// <summary>
    /// The proxy web calls go through; no address means a direct connection.
    /// </summary>
    public class ProxyConfig
    {
        public string Address { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
