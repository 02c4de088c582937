// Replacement for the framework's API exceptions (WelmeLio.Core.WEB.Direct.API.Excpetions); called members only.
using System;

namespace WelmeLio.Core.WEB.Direct.API.Excpetions
{
    /// <summary>A web call that failed.</summary>
    public class APIBaseException : Exception
    {
        public APIBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
