/*
 * Matches a column name against a fixed value by equality, prefix, suffix or substring, after both
 * sides pass through the base normalisation, and inverts the result for DoesNot.
 */
using System;
using DataEdit.Engine.Document.DocumentViewRecord.Constant;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled
{
    /// <summary>
    /// Performs a compiled match by string comparison
    /// </summary>
    public class ColumnFilter_Compare
                        : ColumnFilter_Base
    {
        readonly private ColumnComparision _comparison;
        readonly private StringComparison _stringComparison;

        public ColumnFilter_Compare(string compareValue, ColumnMatch columnMatch, ColumnComparision comparison)
            : base(compareValue, columnMatch== ColumnMatch.DoesNot, null)
        {
            _comparison = comparison;
            // MatchCase is always false from the base constructor, so this is
            // CurrentCultureIgnoreCase; for example, Start_With "na" matches "Name".
            _stringComparison = MatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
        }
        public ColumnComparision Comparison => _comparison;

        public override bool IsMatch(string columnName)
        {
            string columText = GetTextValue(columnName, IgnoreAccents);
            bool bResult = false;
            // An empty column name only matches Equal against an empty compare value; the other
            // comparisons stay false before inversion, so DoesNot turns them true.
            if (string.IsNullOrEmpty(columText))
            {
                switch (_comparison)
                {
                    case ColumnComparision.Equal:
                        bResult = string.IsNullOrEmpty(CompareValue);
                        break;
                    case ColumnComparision.Start_With:
                    case ColumnComparision.End_With:
                    case ColumnComparision.Contain:
                    default:
                        break;
                };
            }
            else
            {
                // A comparison other than these four leaves the result false; the factory sends
                // wildcard and regex comparisons to other classes.
                switch (_comparison)
                {
                    case ColumnComparision.Start_With:
                        // An empty compare value makes StartsWith, EndsWith and IndexOf succeed
                        // for any non-empty name.
                        bResult = columText.StartsWith(CompareValue, _stringComparison);
                        break;
                    case ColumnComparision.End_With:
                        bResult = columText.EndsWith(CompareValue, _stringComparison);
                        break;
                    case ColumnComparision.Contain:
                        bResult = columText.IndexOf(CompareValue, _stringComparison) != -1;
                        break;
                    case ColumnComparision.Equal:
                        bResult = columText.Equals(CompareValue, _stringComparison);
                        break;
                }
            }
            // Inversion is applied after every branch, including the empty-name case.
            return ApplyInvert(bResult);
        }
    }
}
