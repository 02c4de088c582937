// Replacement for the framework's wildcard string extensions (WelmeLio.Core.Text.Extensions); called members only.
using System;

namespace WelmeLio.Core.Text.Extensions
{
    public static class WildcardExtensions
    {
        /// <summary>
        /// True when the whole text matches the pattern, where '*' stands for any run of characters
        /// and '?' for any one character.
        /// </summary>
        public static bool IsWildcardMatch(this string text, string pattern, bool caseInsensitive = true)
        {
            if (text == null || pattern == null)
            {
                return false;
            }
            int textIndex = 0, patternIndex = 0, starIndex = -1, starText = 0;
            while (textIndex < text.Length)
            {
                if (patternIndex < pattern.Length && pattern[patternIndex] != '*'
                    && (pattern[patternIndex] == '?' || CharEquals(pattern[patternIndex], text[textIndex], caseInsensitive)))
                {
                    textIndex++;
                    patternIndex++;
                }
                else if (patternIndex < pattern.Length && pattern[patternIndex] == '*')
                {
                    starIndex = patternIndex++;
                    starText = textIndex;
                }
                else if (starIndex >= 0)
                {
                    patternIndex = starIndex + 1;
                    textIndex = ++starText;
                }
                else
                {
                    return false;
                }
            }
            while (patternIndex < pattern.Length && pattern[patternIndex] == '*')
            {
                patternIndex++;
            }
            return patternIndex == pattern.Length;
        }

        /// <summary>A pattern that finds the text anywhere: "*text*".</summary>
        public static string MakeOpenWildcard(this string text)
        {
            return "*" + text + "*";
        }

        private static bool CharEquals(char a, char b, bool ignoreCase)
        {
            return ignoreCase ? char.ToUpperInvariant(a) == char.ToUpperInvariant(b) : a == b;
        }
    }
}
