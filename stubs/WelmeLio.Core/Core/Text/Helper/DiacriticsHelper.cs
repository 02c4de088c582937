// Replacement for the framework's diacritics helper (WelmeLio.Core.Text.Helper); called members only, on Unicode normalisation.
using System.Globalization;
using System.Text;

namespace WelmeLio.Core.Text.Helper
{
    /// <summary>
    /// Takes accents and other combining marks off letters: 'é' gives 'e', "Crème" gives "Creme".
    /// </summary>
    public static class DiacriticsHelper
    {
        /// <summary>
        /// The base letter of a character; a character without a base letter is returned as it is.
        /// </summary>
        public static char ToNonDiacritic(char letter)
        {
            if (letter < 128)
                return letter;
            string decomposed = letter.ToString().Normalize(NormalizationForm.FormD);
            return decomposed.Length > 0 && CharUnicodeInfo.GetUnicodeCategory(decomposed[0]) != UnicodeCategory.NonSpacingMark
                ? decomposed[0]
                : letter;
        }

        public static string RemoveDiacritics(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            StringBuilder result = new StringBuilder(value.Length);
            foreach (char letter in value.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(letter) != UnicodeCategory.NonSpacingMark)
                    result.Append(letter);
            }
            return result.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
