// Replacement for the framework's splitter contract (WelmeLio.Core.Text.Parsing.Splitter.Interface); called members only.
using System.Collections.Generic;
using WelmeLio.Core.Text.Parsing.Splitter.Model;

namespace WelmeLio.Core.Text.Parsing.Splitter.Interface
{
    public interface ISplitterToken
    {
        /// <summary>The pieces of the text in order, each with the separator before it.</summary>
        IEnumerable<SplitItem> SplitToken(string text);
    }
}
