using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Text.RegularExpressions;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled compare text expression based on regex.
    /// </summary>
    public class Compiled_Text_Regex : Compiled_Text_Base
    {
        private readonly Regex _reExpand;

        /// <summary>
        /// Constructor that takes a text compare filter.
        /// </summary>
        /// <param name="filter">The filter to be compiled</param>
        public Compiled_Text_Regex(Filter_Text_Compare filter)
            : base(filter, filter.Match == Constant.ElementMatchText.DoesNot)
        {
            _reExpand = RegexCheck();
        }

        /// <summary>
        /// Check to see if the rule match the row
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            // An invalid pattern means the filter never matches, even when inverted.
            if (_reExpand is null)
            {
                return false;
            }

            string value = GetTextValue(rowSource, IgnoreAccents);

            bool hasMatch;
            if (string.IsNullOrEmpty(value))
            {
                // An empty cell is not run through the regex; it matches only an empty pattern.
                hasMatch = string.IsNullOrEmpty(CompareValue);
            }
            else
            {
                hasMatch = _reExpand.IsMatch(value);
            }

            return ApplyInvert(hasMatch);
        }

        private Regex RegexCheck()
        {
            try
            {
                // Singleline makes '.' match newlines, and Multiline makes ^ and $ match at each
                // line.
                RegexOptions options = RegexOptions.Multiline
                                           | RegexOptions.Compiled
                                           | RegexOptions.Singleline;

                if (!MatchCase)
                {
                    options |= RegexOptions.IgnoreCase;
                }

                // Construction errors from a bad or null pattern are swallowed and yield null.
                return new Regex(CompareValue, options);
            }
            catch { }

            return null;
        }
    }
}
