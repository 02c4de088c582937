// Replacement for the framework's text-file encoding helper (WelmeLio.Core.Text.Helper.TextFile); called members only.
using System.Text;

namespace WelmeLio.Core.Text.Helper.TextFile
{
    public static class TextFileEncoding
    {
        public enum EncodingSupported
        {
            Default,
            System,
            UTF8,
            UTF8_NoBOM,
            UTF16LE,
            UTF16BE,
            ASCII,
            Other
        }

        /// <summary>
        /// The encoding for a choice; Other looks up the specific name (web name or display name).
        /// </summary>
        public static Encoding CreateEncoding(EncodingSupported encoding, string encodingSpecific)
        {
            switch (encoding)
            {
                case EncodingSupported.UTF8:
                    return new UTF8Encoding(true);
                case EncodingSupported.UTF16LE:
                    return new UnicodeEncoding(false, true);
                case EncodingSupported.UTF16BE:
                    return new UnicodeEncoding(true, true);
                case EncodingSupported.ASCII:
                    return Encoding.ASCII;
                case EncodingSupported.Other:
                    foreach (EncodingInfo info in Encoding.GetEncodings())
                    {
                        if (info.Name == encodingSpecific || info.DisplayName == encodingSpecific)
                        {
                            return info.GetEncoding();
                        }
                    }
                    return new UTF8Encoding(false);
                default:
                    return new UTF8Encoding(false);
            }
        }
    }
}
