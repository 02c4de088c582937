/*
 * Normalizes a single name with the same per-character rules as the composite key builder,
 * returning the result as a string instead of a hash. Null or empty input gives an empty string.
 * With every option off, the input is returned unchanged without copying. One buffer is reused for
 * each call and cleared before returning.
 */
using WelmeLio.Core.Text.Helper;
using System;
using System.Linq;
using System.Text;

namespace DataTools.Engine.Index
{
    public class ColumnNameCleaner
    {
        private bool _ignoreCase = true;
        private bool _ignoreWhiteSpace = true;
        private bool _ignorePunctuation = false;
        private bool _ignoreDiacritics = false;

        private readonly StringBuilder _keyBuffer = new StringBuilder();
        private readonly System.Globalization.TextInfo _textInfo = System.Globalization.CultureInfo.CurrentCulture.TextInfo;

        public bool IgnoreCase { get => _ignoreCase; set => _ignoreCase = value; }
        public bool IgnoreWhiteSpace { get => _ignoreWhiteSpace; set => _ignoreWhiteSpace = value; }
        public bool IgnorePunctuation { get => _ignorePunctuation; set => _ignorePunctuation = value; }
        public bool IgnoreDiacritics { get => _ignoreDiacritics; set => _ignoreDiacritics = value; }

        /// <summary>
        /// With all four options off, no character would change, so CleanName can skip the loop.
        /// </summary>
        private bool _AllFalse => !_ignoreCase && !_ignoreWhiteSpace && !_ignorePunctuation && !_ignoreDiacritics;

        public string CleanName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            if (_AllFalse)
            {
                return value;
            }

            int count = value.Length;

            for (int i = 0; i < count; i++)
            {
                char letter = value[i];

                // Dropped characters become '\0' and are left out below, so any '\0' already in
                // the name is removed as well.
                if (_ignorePunctuation && char.IsPunctuation(letter))
                {
                    letter = '\0';
                }

                if (_ignoreWhiteSpace && char.IsWhiteSpace(letter))
                {
                    letter = '\0';
                }

                if (letter != '\0')
                {
                    if (_ignoreCase)
                    {
                        // Uses the culture current when the instance was created. For example,
                        // "Customer Name" with the defaults becomes "customername".
                        letter = _textInfo.ToLower(letter);
                    }

                    if (_ignoreDiacritics)
                    {
                        _keyBuffer.Append(DiacriticsHelper.ToNonDiacritic(letter));
                    }
                    else
                    {
                        _keyBuffer.Append(letter);
                    }
                }
            }

            string cleanName = _keyBuffer.ToString();

            // Clears the shared buffer so the next call starts empty. The result string was
            // already copied out above.
            _keyBuffer.Length = 0;

            return cleanName;
        }
    }
}
