// Replacement for the framework's accent remover (WelmeLio.Core.Text.Helper); called members only.
using System.Globalization;
using System.Text;

namespace WelmeLio.Core.Text.Helper
{
    public static class DiacriticsHelper
    {
        /// <summary>The text with accents removed, e.g. "café" gives "cafe".</summary>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string decomposed = text.Normalize(NormalizationForm.FormD);
            StringBuilder result = new StringBuilder(decomposed.Length);
            foreach (char c in decomposed)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    result.Append(c);
                }
            }
            return result.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>The letter without its accent, e.g. 'é' gives 'e'.</summary>
        public static char ToNonDiacritic(char letter)
        {
            string plain = RemoveDiacritics(letter.ToString());
            return plain.Length == 1 ? plain[0] : letter;
        }
    }
}
