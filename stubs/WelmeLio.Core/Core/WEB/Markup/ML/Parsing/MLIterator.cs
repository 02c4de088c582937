// Replacement for the framework's markup reader (WelmeLio.Core.WEB.Markup.ML.Parsing); called members only.
using System;
using System.Collections.Generic;
using System.IO;
using WelmeLio.Core.WEB.Markup.ML.Elements;

namespace WelmeLio.Core.WEB.Markup.ML.Parsing
{
    /// <summary>
    /// Walks markup tag by tag. When a closing tag ends an element, an Object element is given
    /// with its inner markup as Content while TagStack still names the element; an unclosed inner
    /// element is closed with its parent.
    /// </summary>
    public abstract class MLIterator<TElement> where TElement : MLElement, new()
    {
        private readonly List<int> _contentStart = new List<int>();

        public TagStack TagStack { get; } = new TagStack();

        /// <summary>Tags that never have content (HTML void elements).</summary>
        protected abstract bool IsEmptyTag(string name);

        protected abstract bool IgnoreCase { get; }

        public IEnumerable<TElement> ProcessSource(TextReader streamSource)
        {
            string text = streamSource.ReadToEnd();
            TagStack.Clear();
            _contentStart.Clear();
            int position = 0;
            while (position < text.Length)
            {
                int open = text.IndexOf('<', position);
                if (open < 0)
                {
                    yield return new TElement() { Structure = StructureType.Text, Content = text.Substring(position) };
                    yield break;
                }
                if (open > position)
                {
                    yield return new TElement() { Structure = StructureType.Text, Content = text.Substring(position, open - position) };
                }
                if (string.CompareOrdinal(text, open, "<!--", 0, 4) == 0)
                {
                    int end = text.IndexOf("-->", open + 4, StringComparison.Ordinal);
                    position = end < 0 ? text.Length : end + 3;
                    continue;
                }
                if (string.CompareOrdinal(text, open, "<![CDATA[", 0, 9) == 0)
                {
                    int end = text.IndexOf("]]>", open + 9, StringComparison.Ordinal);
                    position = end < 0 ? text.Length : end + 3;
                    continue;
                }
                int close = FindTagEnd(text, open + 1);
                if (close < 0)
                {
                    yield break;
                }
                string tag = text.Substring(open + 1, close - open - 1).Trim();
                position = close + 1;
                if (tag.Length == 0 || tag[0] == '!' || tag[0] == '?')
                {
                    yield return new TElement() { Structure = StructureType.Other, Content = tag };
                    continue;
                }
                if (tag[0] == '/')
                {
                    string name = Normalise(ReadName(tag, 1));
                    int index = TagStack.LastIndexOf(name);
                    if (index >= 0)
                    {
                        // Inner elements left open are closed first, innermost first.
                        for (int inner = TagStack.Count - 1; inner >= index; inner--)
                        {
                            int start = _contentStart[inner];
                            yield return new TElement() { Structure = StructureType.Object, Name = name, Content = text.Substring(start, Math.Max(0, open - start)) };
                            TagStack.PopTo(inner);
                            _contentStart.RemoveRange(inner, _contentStart.Count - inner);
                        }
                    }
                    continue;
                }
                string openName = Normalise(ReadName(tag, 0));
                bool selfClosed = tag.EndsWith("/", StringComparison.Ordinal) || IsEmptyTag(openName);
                TagStack.Push(openName);
                if (selfClosed)
                {
                    yield return new TElement() { Structure = StructureType.Object, Name = openName, Content = string.Empty };
                    TagStack.PopTo(TagStack.Count - 1);
                    continue;
                }
                _contentStart.Add(position);
                yield return new TElement() { Structure = StructureType.Open, Name = openName, Content = tag };
            }
        }

        private string Normalise(string name)
        {
            return IgnoreCase ? name.ToLowerInvariant() : name;
        }

        private static string ReadName(string tag, int start)
        {
            int end = start;
            while (end < tag.Length && !char.IsWhiteSpace(tag[end]) && tag[end] != '/' && tag[end] != '>')
            {
                end++;
            }
            return tag.Substring(start, end - start);
        }

        private static int FindTagEnd(string text, int start)
        {
            char quote = '\0';
            for (int index = start; index < text.Length; index++)
            {
                char c = text[index];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '"' || c == '\'')
                {
                    quote = c;
                }
                else if (c == '>')
                {
                    return index;
                }
            }
            return -1;
        }
    }
}
