/*
 * Turns an ordered set of field values into one normalized text key and hashes that key to a Guid.
 * Call Reset, then Append once per field in order, then GetKey or GetKeyText. The fields share one
 * buffer joined by ":". Each character may be dropped (punctuation, whitespace), lowercased, or
 * stripped of diacritics. GetKey UTF-8 encodes the buffer and hashes it with 128-bit MurmurHash3.
 * The buffer keeps growing across Append calls until Reset, so the same instance can build many
 * keys only if Reset is called between them.
 */
using DataTools.Engine.Helper;
using WelmeLio.Core.Encrypt.Hash.Murmmur;
using WelmeLio.Core.Text.Helper;
using System;
using System.Linq;
using System.Text;

namespace DataTools.Engine.Index
{
    public class ColumnKeyToGUID
    {
        private readonly string _fieldSeperator = ":";
        private bool _ignoreCase = true;
        private bool _ignoreWhiteSpace = true;
        private bool _ignorePunctuation = false;
        private bool _ignoreDiacritics = false;

        private readonly StringBuilder _keyBuffer = new StringBuilder();
        private readonly System.Globalization.TextInfo _textInfo = System.Globalization.CultureInfo.CurrentCulture.TextInfo;

        private readonly MurmurHash3 _murmurHash3 = new MurmurHash3(128);
        
        /// <summary>
        /// Counts Append calls since the last Reset, so a separator goes before every field except
        /// the first.
        /// </summary>
        private int _fieldCount = 0;

        public bool IgnoreCase { get => _ignoreCase; set => _ignoreCase = value; }
        public bool IgnoreWhiteSpace { get => _ignoreWhiteSpace; set => _ignoreWhiteSpace = value; }
        public bool IgnorePunctuation { get => _ignorePunctuation; set => _ignorePunctuation = value; }
        public bool IgnoreDiacritics { get => _ignoreDiacritics; set => _ignoreDiacritics = value; }

        public void Reset()
        {
            _keyBuffer.Length = 0;
            _fieldCount = 0;
        }

        public void Append(string value)
        {
            _fieldCount++;

            // The separator is written even for null or empty values, so positions stay distinct.
            // With IgnoreCase, Append("A"), Append(null), Append("b") gives "a::b". Likewise
            // ("a","") gives "a:" while ("","a") gives ":a".
            if (_fieldCount > 1)
            {
                _keyBuffer.Append(_fieldSeperator);
            }

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            int count = value.Length;

            for (int i = 0; i < count; i++)
            {
                char letter = value[i];

                // Dropped characters are marked as '\0' and skipped below, so a real '\0' in the
                // input is also dropped. With IgnoreWhiteSpace, "New York" becomes "newyork".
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
                        // Lowercasing uses the TextInfo of the culture that was current when this
                        // instance was created, so the same input can give different keys under
                        // different cultures.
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
        }

        public Guid GetKey()
        {
            // The buffer is not cleared here, so GetKey and GetKeyText can be called repeatedly
            // for the same key.
            byte[] byteArray = Encoding.UTF8.GetBytes(_keyBuffer.ToString());

            return new Guid(_murmurHash3.ComputeHash(byteArray));
        }

        public string GetKeyText()
        {
            return _keyBuffer.ToString();
        }
    }
}
