// Replacement for the framework's line-break helper (WelmeLio.Core.Text.Extensions); called members only.
using System;

namespace WelmeLio.Core.Text.Extensions
{
    /// <summary>The line breaks a text file or a multi-line cell can use.</summary>
    public static class LineBreak
    {
        public enum Format
        {
            /// <summary>The running system's line break.</summary>
            Standard,
            CRLF,
            LF,
            CR,
            /// <summary>Kept as it was read.</summary>
            Custom,
            Windows = CRLF,
            CarriageReturn = CR,
            LineFeed = LF,
            CRNL = CRLF,
            NL = LF,
        }

        /// <summary>The format of the running system's line break.</summary>
        public static Format EnvironmentFormat => Environment.NewLine == "\r\n" ? Format.CRLF : Format.LF;

        public static string FormatToString(Format format)
        {
            switch (format)
            {
                case Format.CRLF:
                    return "\r\n";
                case Format.LF:
                    return "\n";
                case Format.CR:
                    return "\r";
                default:
                    return Environment.NewLine;
            }
        }
    }
}
