// Replacement for the framework's word and character counting extensions (WelmeLio.Core.Text.Extensions); called members only.
namespace WelmeLio.Core.Text.Extensions
{
    public static class WordExtensions
    {
        /// <summary>The number of runs of non-white-space characters; 0 for null or empty text.</summary>
        public static int WordCount(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            int count = 0;
            bool inWord = false;
            foreach (char c in text)
            {
                if (char.IsWhiteSpace(c))
                {
                    inWord = false;
                }
                else if (!inWord)
                {
                    inWord = true;
                    count++;
                }
            }
            return count;
        }

        /// <summary>The number of characters that are not white space; 0 for null or empty text.</summary>
        public static int CharacterCount(this string text)
        {
            int count = 0;
            if (!string.IsNullOrEmpty(text))
            {
                foreach (char c in text)
                {
                    if (!char.IsWhiteSpace(c))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>Equality, by the comparison given, that counts null and empty text as the same value.</summary>
        public static bool NullEquals(this string text, string other, System.StringComparison comparison)
        {
            return string.Equals(text ?? string.Empty, other ?? string.Empty, comparison);
        }

        /// <summary>Equality that counts null and empty text as the same value.</summary>
        public static bool NullEquals(this string text, string other)
        {
            return string.Equals(text ?? string.Empty, other ?? string.Empty, System.StringComparison.Ordinal);
        }
    }
}
