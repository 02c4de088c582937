// Replacement for the framework's delimiter set (WelmeLio.Core.TextTable.Shared); called members only.
using System;

namespace WelmeLio.Core.TextTable.Shared
{
    /// <summary>
    /// The quote, separator and escape characters of delimited text; '\0' means none.
    /// </summary>
    public class DelimeterSet
    {
        public DelimeterSet()
        {
        }

        public DelimeterSet(DelimeterSet copy)
        {
            if (copy != null)
            {
                FieldOpen = copy.FieldOpen;
                FieldClose = copy.FieldClose;
                FieldSeparate = copy.FieldSeparate;
                EscapeCharacter = copy.EscapeCharacter;
            }
        }

        public char FieldOpen { get; set; }
        public char FieldClose { get; set; }
        public char FieldSeparate { get; set; }
        public char EscapeCharacter { get; set; }

        public string FieldOpenString { get => EncodeString(FieldOpen); set => FieldOpen = DecodeChar(value); }
        public string FieldCloseString { get => EncodeString(FieldClose); set => FieldClose = DecodeChar(value); }
        public string FieldSeparateString { get => EncodeString(FieldSeparate); set => FieldSeparate = DecodeChar(value); }
        public string EscapeCharacterString { get => EncodeString(EscapeCharacter); set => EscapeCharacter = DecodeChar(value); }

        /// <summary>The quote and separator characters that are set, e.g. to find cells that hold one.</summary>
        public char[] Delimeters
        {
            get
            {
                System.Collections.Generic.List<char> chars = new System.Collections.Generic.List<char>();
                foreach (char c in new[] { FieldOpen, FieldClose, FieldSeparate })
                {
                    if (c != '\0' && !chars.Contains(c))
                    {
                        chars.Add(c);
                    }
                }
                return chars.ToArray();
            }
        }

        /// <summary>Double quotes around fields, comma between them, no escape character.</summary>
        public static DelimeterSet CreateCSV()
        {
            return new DelimeterSet() { FieldOpen = '"', FieldClose = '"', FieldSeparate = ',', EscapeCharacter = '\0' };
        }

        /// <summary>
        /// A character from its stored text: empty is none, "\t" or "Tab" a tab, "\uXXXX" a code,
        /// anything else its first character.
        /// </summary>
        public static char DecodeChar(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return '\0';
            }
            if (text == "\\t" || string.Equals(text, "tab", StringComparison.OrdinalIgnoreCase))
            {
                return '\t';
            }
            if (text.Length == 6 && text.StartsWith("\\u", StringComparison.Ordinal))
            {
                return (char)Convert.ToInt32(text.Substring(2), 16);
            }
            return text[0];
        }

        /// <summary>The stored text of a character, the reverse of DecodeChar.</summary>
        public static string EncodeChar(char value)
        {
            if (value == '\0')
            {
                return string.Empty;
            }
            if (value == '\t')
            {
                return "\\t";
            }
            if (char.IsControl(value))
            {
                return "\\u" + ((int)value).ToString("X4");
            }
            return value.ToString();
        }

        private static string EncodeString(char value)
        {
            return value == '\0' ? string.Empty : value.ToString();
        }
    }
}
