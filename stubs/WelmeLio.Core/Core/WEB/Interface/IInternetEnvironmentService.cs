// Replacement for the framework's internet-settings service contract (WelmeLio.Core.WEB.Interface); called members only.
using WelmeLio.Core.WEB.Model;

namespace WelmeLio.Core.WEB.Interface
{
    public interface IInternetEnvironmentService
    {
        ProxyConfig ProxyConfig { get; }
    }
}
