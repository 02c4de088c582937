// Replacement for the framework's line splitter (WelmeLio.Core.Text); called members only.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Text.Splitter
{
    /// <summary>Splits text into its lines at CR, LF or CRLF; null text gives one empty line.</summary>
    public class NewLineSplitter
    {
        public IEnumerable<String> Split(String text)
        {
            return (text ?? String.Empty).Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        }
    }
}
