// Replacement for the framework's API error hook (WelmeLio.Core.WEB.Direct.API.Interface); called members only.
using System.Net;

namespace WelmeLio.Core.WEB.Direct.API.Interface
{
    /// <summary>
    /// Turns an unsuccessful reply into the exception to throw; null keeps the default.
    /// </summary>
    public interface IAPIErrorProcessor
    {
        System.Exception ProcessError(HttpStatusCode statusCode, string response);
    }
}
