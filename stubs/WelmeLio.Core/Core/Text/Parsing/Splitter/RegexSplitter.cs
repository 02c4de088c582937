// Replacement for the framework's text splitters (WelmeLio.Core.Text.Parsing.Splitter); called members only.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.Text.Parsing.Splitter.Model;

namespace WelmeLio.Core.Text.Parsing.Splitter
{
    /// <summary>Splits text wherever the regular expression matches; the match is the separator.</summary>
    public class RegexSplitter : ISplitterToken
    {
        private readonly Regex _separator;

        public RegexSplitter(string pattern)
        {
            _separator = new Regex(pattern ?? string.Empty);
        }

        public IEnumerable<SplitItem> SplitToken(string text)
        {
            text = text ?? string.Empty;
            string token = string.Empty;
            int position = 0;
            foreach (Match match in _separator.Matches(text))
            {
                if (match.Length == 0)
                {
                    continue;
                }
                yield return new SplitItem(token, text.Substring(position, match.Index - position));
                token = match.Value;
                position = match.Index + match.Length;
            }
            yield return new SplitItem(token, text.Substring(position));
        }
    }
}
