/*
 * Base for the column-name filters. The constructor stores the invert flag and culture, turns case
 * matching off and accent removal on, and normalises the compare value once, so each IsMatch call
 * only normalises the column name. Subclasses implement IsMatch, pass the text through
 * GetTextValue and finish with ApplyInvert.
 */
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;
using WelmeLio.Core.Text.Helper;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled
{
    /// <summary>
    /// Base class for performing a compiled match
    /// </summary>
    public abstract class ColumnFilter_Base : IColumnFilter
    {
        // Invert the Match
        readonly private bool _bInvert;
        // Culture to compare for match
        readonly private CultureInfo _cultureInfo;
        // Optional parameters
        readonly private bool _bMatchCase;
        readonly private bool _bIgnoreAccents;
        // Text to match
        readonly private string _valueCompare;

        protected ColumnFilter_Base(string compareValue, bool invert, CultureInfo? cultureInfo)
        {
            _bInvert = invert;
            // A null culture falls back to the current culture; each subclass shown passes null.
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
            _bMatchCase = false;
            _bIgnoreAccents = true;
            // This must run after _bIgnoreAccents is set, because it reads that flag; a null or
            // empty value becomes string.Empty.
            _valueCompare = GetTextValue(compareValue, _bIgnoreAccents);
        }
        public bool Invert => _bInvert;
        public CultureInfo Culture => _cultureInfo;
        public bool MatchCase => _bMatchCase;
        public bool IgnoreAccents => _bIgnoreAccents;
        public string CompareValue => _valueCompare;

        public abstract bool IsMatch(string columnName);

        protected bool ApplyInvert(bool result)
        {
            if (_bInvert)
            {
                return !result;
            }
            return result;
        }

        /// <summary>
        /// Null and empty both map to string.Empty, so subclasses only need to test one empty case.
        /// </summary>
        protected string GetTextValue(string columnName, bool ignoreAccents)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return string.Empty;
            }
            if (ignoreAccents)
            {
                return DiacriticsHelper.RemoveDiacritics(columnName);
            }
            return columnName;
        }
    }
}
