/*
 * Matches column names with a regular expression built once in the constructor from the normalised
 * compare value, and inverts the result for DoesNot.
 */
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using System.Text.RegularExpressions;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled
{
    /// <summary>
    /// Performs a compiled match by regular expression
    /// </summary>
    public class ColumnFilter_Regex
                        : ColumnFilter_Base
    {
        readonly private Regex? _reExpand;
        public ColumnFilter_Regex(string compareValue, ColumnMatch columnMatch)
            : base(compareValue, columnMatch == ColumnMatch.DoesNot, null)
        {
            _reExpand = RegexCheck();
        }

        public override bool IsMatch(string columnName)
        {
            // An invalid pattern leaves _reExpand null, so every name fails, even with DoesNot,
            // because ApplyInvert is skipped.
            if (_reExpand == null)
            {
                return false;
            }

            string columText = GetTextValue(columnName, IgnoreAccents);
            bool bResult;
            // An empty name is not run through the expression; it matches only an empty pattern.
            if (string.IsNullOrEmpty(columText))
            {
                bResult = string.IsNullOrEmpty(CompareValue);
            }
            else
            {
                bResult = _reExpand.IsMatch(columText);
            }
            return ApplyInvert(bResult);
        }
        private Regex? RegexCheck()
        {
            try
            {
                // Singleline lets . cross line breaks and Multiline makes ^ and $ match at each
                // line; IgnoreCase is added because MatchCase is always false.
                RegexOptions rxOptions = RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline;
                if (!MatchCase)
                {
                    rxOptions |= RegexOptions.IgnoreCase;
                }
                return new Regex(CompareValue, rxOptions);
            }
            catch
            { }
            return null;
        }
    }
}
