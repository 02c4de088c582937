// Replacement for the framework's text-file encoding helper (WelmeLio.Core.Text.Helper.TextFile); called members only.
using System;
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
            UTF8BOM,
            UTF8_NoBOM,
            UTF16LE,
            UTF16BE,
            ASCII,
            Other,
            // The drop-down's name for a specific code page: one choice, one value.
            Custom = Other
        }

        public const EncodingSupported DefaultEncoding = EncodingSupported.UTF8;

        public const EncodingSupported Default = EncodingSupported.UTF8;

        /// <summary>
        /// The encoding for a choice; Other looks up the specific name (web name or display name).
        /// </summary>
        public static Encoding CreateEncoding(EncodingSupported encoding, string encodingSpecific)
        {
            switch (encoding)
            {
                case EncodingSupported.UTF8:
                    return new UTF8Encoding(true);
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
                    return CreateEncoding(encoding, true);
            }
        }

        /// <summary>
        /// The encoding for a choice; emitBom decides whether UTF-8 and UTF-16 write a byte order
        /// mark (UTF8BOM always does, UTF8_NoBOM never). Default, System, Other and Custom give UTF-8.
        /// </summary>
        public static Encoding CreateEncoding(EncodingSupported encoding, Boolean emitBom)
        {
            switch (encoding)
            {
                case EncodingSupported.UTF8BOM:
                    return new UTF8Encoding(true);
                case EncodingSupported.UTF8_NoBOM:
                    return new UTF8Encoding(false);
                case EncodingSupported.UTF16LE:
                    return new UnicodeEncoding(false, emitBom);
                case EncodingSupported.UTF16BE:
                    return new UnicodeEncoding(true, emitBom);
                case EncodingSupported.ASCII:
                    return Encoding.ASCII;
                default:
                    return new UTF8Encoding(emitBom);
            }
        }

        /// <summary>Reads a name such as "utf8" or "UTF8_NoBOM" into a supported encoding.</summary>
        public static Boolean ParseEncodingHeader(String text, out EncodingSupported encoding)
        {
            return Enum.TryParse(text?.Replace("-", "_"), true, out encoding);
        }
    }
}
