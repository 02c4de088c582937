// Replacement for the framework's API exceptions (WelmeLio.Core.WEB.Direct.API.Excpetions); called members only.
using System;

namespace WelmeLio.Core.WEB.Direct.API.Excpetions
{
    /// <summary>The call did not reach the server or no reply came back.</summary>
    public class APITransportException : APIBaseException
    {
        public APITransportException(Exception innerException)
            : base("The request could not be completed: " + innerException?.Message, innerException)
        {
        }
    }
}
