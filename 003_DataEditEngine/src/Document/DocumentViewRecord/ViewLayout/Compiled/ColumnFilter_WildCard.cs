/*
 * Matches column names with the IsWildcardMatch extension against the normalised compare value,
 * and inverts the result for DoesNot.
 */
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using WelmeLio.Core.Text.Extensions;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled
{
    /// <summary>
    /// Performs a compiled match by wildcard
    /// </summary>
    public class ColumnFilter_WildCard
                        : ColumnFilter_Base
    {
        public ColumnFilter_WildCard(string compareValue, ColumnMatch columnMatch)
            : base(compareValue, columnMatch == ColumnMatch.DoesNot, null)
        {
        }
        public override bool IsMatch(string columnName)
        {
            string columText = GetTextValue(columnName, IgnoreAccents);
            bool bResult;
            // An empty name matches only an empty pattern, before inversion.
            if (string.IsNullOrEmpty(columText))
            {
                bResult = string.IsNullOrEmpty(CompareValue);
            }
            else
            {
                // Passes !MatchCase, which is always true because the base sets MatchCase to
                // false.
                bResult = columText.IsWildcardMatch(CompareValue, !MatchCase);
            }
            return ApplyInvert(bResult);
        }
    }
}
