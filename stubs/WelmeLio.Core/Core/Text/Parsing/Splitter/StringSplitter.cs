// Replacement for the framework's text splitters (WelmeLio.Core.Text.Parsing.Splitter); called members only.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WelmeLio.Core.Text.Parsing.Splitter.Interface;
using WelmeLio.Core.Text.Parsing.Splitter.Model;

namespace WelmeLio.Core.Text.Parsing.Splitter
{
    /// <summary>Splits text at every occurrence of a fixed separator.</summary>
    public class StringSplitter : RegexSplitter
    {
        public StringSplitter(string separator)
            : base(Regex.Escape(separator ?? string.Empty))
        {
        }
    }

    /// <summary>Splits text into its lines at CR, LF or CRLF.</summary>
    public class NewLineSplitter : RegexSplitter
    {
        public NewLineSplitter()
            : base("\r\n|\r|\n")
        {
        }
    }
}
