// Replacement for the framework's API exceptions (WelmeLio.Core.WEB.Direct.API.Excpetions); called members only.
using System.Net;

namespace WelmeLio.Core.WEB.Direct.API.Excpetions
{
    /// <summary>The server answered with an unsuccessful status.</summary>
    public class APIResponseException : APIBaseException
    {
        public APIResponseException(HttpStatusCode statusCode, string response)
            : base("The server replied " + (int)statusCode + " " + statusCode, null)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public HttpStatusCode StatusCode { get; }

        public string Response { get; }
    }
}
