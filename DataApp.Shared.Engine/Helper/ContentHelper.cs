using System;
using System.IO;

namespace DataApp.Shared.Engine.Helper
{
    /// <summary>
    /// Reads what a cell's text points at.
    /// </summary>
    public static class ContentHelper
    {
        /// <summary>
        /// The link a text is: a web, mail or ftp address ("www." taken as a web address), or the
        /// path of a file or folder that exists; null when the text is no link.
        /// </summary>
        public static string CheckForLink(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            string value = text.Trim();
            if (value.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                return null;
            }

            if (value.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
            {
                value = "http://" + value;
            }
            if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
            {
                if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto)
                {
                    return value;
                }
                if (uri.IsFile && (File.Exists(uri.LocalPath) || Directory.Exists(uri.LocalPath)))
                {
                    return uri.LocalPath;
                }
            }
            return null;
        }
    }
}
