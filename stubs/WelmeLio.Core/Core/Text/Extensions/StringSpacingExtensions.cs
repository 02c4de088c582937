// Replacement for the framework's title spacing helper (WelmeLio.Core.Text.Extensions); called members only.
using System.Text;

namespace WelmeLio.Core.Text.Extensions
{
    public static class StringSpacingExtensions
    {
        /// <summary>
        /// Spaces out a joined name for display: a space before each capital that follows a small
        /// letter or digit, and before a capital that starts a word after a run of capitals
        /// ("OperationDefinition_MergeRow" becomes "Operation Definition Merge Row"); underscores
        /// become spaces.
        /// </summary>
        public static string AddSpace(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            StringBuilder builder = new StringBuilder(text.Length + 8);
            for (int index = 0; index < text.Length; index++)
            {
                char current = text[index];
                if (current == '_')
                {
                    if (builder.Length > 0 && builder[builder.Length - 1] != ' ')
                        builder.Append(' ');
                    continue;
                }
                if (index > 0 && char.IsUpper(current) && builder.Length > 0 && builder[builder.Length - 1] != ' ')
                {
                    char previous = text[index - 1];
                    bool nextIsLower = index + 1 < text.Length && char.IsLower(text[index + 1]);
                    if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower))
                        builder.Append(' ');
                }
                builder.Append(current);
            }
            return builder.ToString();
        }
    }
}
