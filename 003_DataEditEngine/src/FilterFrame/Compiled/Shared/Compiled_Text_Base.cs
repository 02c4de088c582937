/*
 * Base for text filters: it pulls case and accent settings from the root filter and prepares the
 * compare string once at construction. The compare text gets the same accent removal that
 * GetTextValue applies to cells, so both sides are normalized alike.
 */
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Compiled.Shared
{
    public abstract class Compiled_Text_Base : Compiled_Column_Base
    {
        private readonly bool _bMatchCase;
        private readonly bool _bIgnoreAccents;
        private readonly string _valueCompare;

        public Compiled_Text_Base(Filter_Text_Base filter, bool invert) : base(filter, invert, filter.GetRootElement()?.FilterRegion)
        {
            if (filter.GetRootElement() is Filters.Filter_Root root)
            {
                _bMatchCase = root.MatchCase;
                _bIgnoreAccents = root.IgnoreAccents;
            }
            else
            {
                _bMatchCase = true;
                _bIgnoreAccents = false;
            }

            // This must run after the flags are set, because TextCheck reads _bIgnoreAccents.
            _valueCompare = TextCheck(filter.CompareValue);
        }

        public bool MatchCase => _bMatchCase;
        public bool IgnoreAccents => _bIgnoreAccents;

        public string CompareValue => _valueCompare;

        protected string TextCheck(string sourceValue)
        {
            // Null and empty both become an empty string, so CompareValue is never null.
            if (string.IsNullOrEmpty(sourceValue)) return string.Empty;
            if (_bIgnoreAccents)
            {
                return DiacriticsHelper.RemoveDiacritics(sourceValue);
            }

            return sourceValue;
        }
    }
}
