using System;

namespace DataApp.Shared.Engine.FormatList
{
    /// <summary>
    /// The line breaks a text file or cell may use.
    /// </summary>
    public static class LineBreak
    {
        public enum Format
        {
            /// <summary>Carriage return and line feed, as CSV files are written.</summary>
            Standard,
            CRLF,
            Windows,
            LineFeed,
            CarriageReturn,
            Custom
        }

        /// <summary>The line break of this system.</summary>
        public static Format EnvironmentFormat => Environment.NewLine == "\n" ? Format.LineFeed : Format.CRLF;

        public static string FormatToString(Format format)
        {
            switch (format)
            {
                case Format.LineFeed:
                    return "\n";
                case Format.CarriageReturn:
                    return "\r";
                default:
                    return "\r\n";
            }
        }
    }
}
