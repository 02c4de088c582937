// Replacement for the framework's split result item (WelmeLio.Core.Text.Parsing.Splitter.Model); called members only.
namespace WelmeLio.Core.Text.Parsing.Splitter.Model
{
    /// <summary>
    /// One piece of split text with the separator found before it (empty for the first piece).
    /// </summary>
    public class SplitItem
    {
        public SplitItem(string token, string value)
        {
            Token = token ?? string.Empty;
            Value = value ?? string.Empty;
        }

        public string Token { get; }

        public string Value { get; }

        /// <summary>The separator followed by the value, as the text held them.</summary>
        public string TokenValue => Token + Value;
    }
}
