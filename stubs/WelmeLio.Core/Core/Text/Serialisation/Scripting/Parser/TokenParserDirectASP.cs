// Replacement for the framework's "<%Token%>" template parser (WelmeLio.Core.Text.Serialisation.Scripting); called members only.
using System;
using System.Collections.Generic;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;

namespace WelmeLio.Core.Text.Serialisation.Scripting.Parser
{
    /// <summary>
    /// Reads templates whose tokens are written "&lt;%Name%&gt;"; an unclosed "&lt;%" is text. With
    /// CleanWhiteSpace, token names are trimmed and text of white space only is dropped.
    /// </summary>
    public class TokenParserDirectASP : ITokenParser
    {
        private const String TokenOpen = "<%";
        private const String TokenClose = "%>";

        public Boolean CleanWhiteSpace { get; set; } = true;

        public IEnumerable<ParsedPart> GetStringParts(String text)
        {
            text ??= String.Empty;
            Int32 position = 0;
            while (position < text.Length)
            {
                Int32 open = text.IndexOf(TokenOpen, position, StringComparison.Ordinal);
                Int32 close = open < 0 ? -1 : text.IndexOf(TokenClose, open + TokenOpen.Length, StringComparison.Ordinal);
                if (open < 0 || close < 0)
                {
                    ParsedPart last = Text(text.Substring(position));
                    if (last != null)
                    {
                        yield return last;
                    }
                    yield break;
                }
                if (open > position)
                {
                    ParsedPart before = Text(text.Substring(position, open - position));
                    if (before != null)
                    {
                        yield return before;
                    }
                }
                String name = text.Substring(open + TokenOpen.Length, close - open - TokenOpen.Length);
                yield return new ParsedPart(ParsedPart.Type.Source, CleanWhiteSpace ? name.Trim() : name);
                position = close + TokenClose.Length;
            }
        }

        private ParsedPart Text(String content)
        {
            if (CleanWhiteSpace && String.IsNullOrWhiteSpace(content))
            {
                return null;
            }
            return new ParsedPart(ParsedPart.Type.Text, content);
        }
    }
}
