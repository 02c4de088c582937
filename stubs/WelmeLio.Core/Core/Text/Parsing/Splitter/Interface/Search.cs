// Replacement for the framework's split helper (WelmeLio.Core.Text.Parsing.Splitter.Interface); called members only.
using System.Collections.Generic;
using WelmeLio.Core.Text.Parsing.Splitter.Model;

namespace WelmeLio.Core.Text.Parsing.Splitter.Interface
{
    public static class Search
    {
        /// <summary>
        /// Splits the text and, when it holds at least two non-empty pieces, fills the list with
        /// them (each with its separator when keepToken) and returns true; otherwise the list is
        /// left as it was and false is returned.
        /// </summary>
        public static bool CleanSplit(string text, ISplitterToken splitter, bool keepToken, List<string> result)
        {
            List<string> parts = new List<string>();
            foreach (SplitItem item in splitter.SplitToken(text ?? string.Empty))
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    parts.Add(keepToken ? item.TokenValue : item.Value);
                }
            }
            if (parts.Count < 2)
            {
                return false;
            }
            result.Clear();
            result.AddRange(parts);
            return true;
        }
    }
}
