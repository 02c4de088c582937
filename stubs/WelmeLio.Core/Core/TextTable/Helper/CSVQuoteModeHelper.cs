// Replacement for the framework's CSV quoting helper (WelmeLio.Core.TextTable.Helper); called members only.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using WelmeLio.Core.Text.SerialObject.SerialJSON;
using WelmeLio.Core.TextTable.Shared;

namespace WelmeLio.Core.TextTable.Helper
{
    /// <summary>
    /// The quoting choice was once stored as a yes/no flag ("always surround"). FromStored reads
    /// either form, and Register lets saved JSON definitions with the old flag load.
    /// </summary>
    public static class CSVQuoteModeHelper
    {
        private static bool _registered;

        /// <summary>
        /// Appends a processed cell, between the quote strings when it needs them (isSurround, as
        /// CellFormater.ProcessString tells) or when every cell is quoted.
        /// </summary>
        public static void AppendQuoted(System.Text.StringBuilder builder, string open, string close, string value, bool isSurround, bool alwaysSurround)
        {
            bool quote = (isSurround || alwaysSurround) && (open.Length > 0 || close.Length > 0);
            if (quote)
                builder.Append(open);
            builder.Append(value);
            if (quote)
                builder.Append(close);
        }

        public static void Register()
        {
            if (_registered)
                return;
            _registered = true;
            JSON.AddConverter(new CSVQuoteModeConverter());
        }

        /// <summary>
        /// "true" gives AlwaysSurroundFields, "false" SurroundFieldsAsNeeded; a mode's name or
        /// number gives that mode; anything else Automatic.
        /// </summary>
        public static CSVQuoteMode FromStored(string stored)
        {
            if (bool.TryParse(stored, out bool always))
                return always ? CSVQuoteMode.AlwaysSurroundFields : CSVQuoteMode.SurroundFieldsAsNeeded;
            if (Enum.TryParse(stored, true, out CSVQuoteMode mode) && Enum.IsDefined(mode))
                return mode;
            return CSVQuoteMode.Automatic;
        }

        private class CSVQuoteModeConverter : JsonConverter<CSVQuoteMode>
        {
            public override CSVQuoteMode Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return reader.TokenType switch
                {
                    JsonTokenType.True => CSVQuoteMode.AlwaysSurroundFields,
                    JsonTokenType.False => CSVQuoteMode.SurroundFieldsAsNeeded,
                    JsonTokenType.Number => (CSVQuoteMode)reader.GetInt32(),
                    _ => FromStored(reader.GetString()),
                };
            }

            public override void Write(Utf8JsonWriter writer, CSVQuoteMode value, JsonSerializerOptions options)
            {
                writer.WriteNumberValue((int)value);
            }
        }
    }
}
