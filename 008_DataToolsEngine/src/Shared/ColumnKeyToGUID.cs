using WelmeLio.Core.Encrypt.Hash.Murmmur;
using WelmeLio.Core.Text.Common;
using System;
using System.Globalization;
using System.Text;

namespace DataTools.Engine.Shared
{
    /// <summary>
    /// Builds a text key from a sequence of field values, normalised by the Ignore options, and
    /// hashes it to a Guid. Call Reset before starting each new key.
    /// </summary>
    public class ColumnKeyToGUID
    {
        private string _fieldSeperator = ":";
        private bool _ignoreCase = true;
        private bool _ignoreWhiteSpace = true;
        private bool _ignorePunctuation = false;
        private bool _ignoreDiacritics = false;
        private StringBuilder _keyBuffer = new StringBuilder();
        private TextInfo _textInfo = CultureInfo.CurrentCulture.TextInfo;
        private MurmurHash3 _murmurHash3 = new MurmurHash3(128);
        private int _fieldCount = 0;

        /// <summary>
        /// Should case be ignored
        /// </summary>
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set { _ignoreCase = value; }
        }

        /// <summary>
        /// Should white space be ignored
        /// </summary>
        public bool IgnoreWhiteSpace
        {
            get { return _ignoreWhiteSpace; }
            set { _ignoreWhiteSpace = value; }
        }

        /// <summary>
        /// Should punctuation be ignored
        /// </summary>
        public bool IgnorePunctuation
        {
            get { return _ignorePunctuation; }
            set { _ignorePunctuation = value; }
        }

        /// <summary>
        /// Should diacritics be ignored
        /// </summary>
        public bool IgnoreDiacritics
        {
            get { return _ignoreDiacritics; }
            set { _ignoreDiacritics = value; }
        }


        /// <summary>
        /// Clean the key builder to start a new key
        /// </summary>
        public void Reset()
        {
            _keyBuffer.Length = 0;
            _fieldCount = 0;
        }

        /// <summary>
        /// Append a text value to the key
        /// </summary>
        public void Append(string value)
        {
            // The separator is written before the empty check, so an empty or null field still
            // holds its position. For example, ("a", "", "b") gives "a::b", while ("a", "b") gives
            // "a:b".
            _fieldCount++;
            if (_fieldCount > 1)
                _keyBuffer.Append(_fieldSeperator);
            if (string.IsNullOrEmpty(value))
                return;

            int charIndex, charCount = value.Length;
            char keyChar;

            for (charIndex = 0; charIndex < charCount; charIndex++)
            {
                keyChar = value[charIndex];

                // A dropped character is marked as '\0' so that the later steps skip it. A NUL
                // already in the input is dropped the same way.
                if (_ignorePunctuation && char.IsPunctuation(keyChar))
                    keyChar = '\0';

                if (_ignoreWhiteSpace && char.IsWhiteSpace(keyChar))
                    keyChar = '\0';

                // Lowercasing uses the culture that was current when this object was built, so the
                // same text can give different keys under different cultures.
                if (keyChar != '\0' && _ignoreCase)
                    keyChar = _textInfo.ToLower(keyChar);

                if (keyChar != '\0')
                {
                    if (_ignoreDiacritics)
                        _keyBuffer.Append(DiacriticsHelper.ToNonDiacritic(keyChar));
                    else
                        _keyBuffer.Append(keyChar);
                }
            }

        }

        /// <summary>
        /// Generate a unique ID for the current key text value
        /// </summary>
        public Guid GetKey()
        {
            // Equal normalised text always gives the same Guid. A 128-bit hash supplies the 16
            // bytes that the Guid constructor takes.
            byte[] murBytes = Encoding.UTF8.GetBytes(_keyBuffer.ToString());
            return new Guid(_murmurHash3.ComputeHash(murBytes));
        }

        /// <summary>
        /// Get the current key text value
        /// </summary>
        public string GetKeyText()
        {
            return _keyBuffer.ToString();
        }

    }
}
