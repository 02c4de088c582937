// Replacement for the framework's URL helper (WelmeLio.Core.WEB.Common); called members only.
using System;

namespace WelmeLio.Core.WEB.Common
{
    public static class URLHelper
    {
        /// <summary>Percent-encodes text for use inside a URL.</summary>
        public static string UrlEncode(string text)
        {
            return text == null ? null : Uri.EscapeDataString(text);
        }
    }
}
