/*
 * Turns a column view record's selection settings into a filter object; ResolveColumns and
 * ResolveViewColumns call IsMatch on it for each column name.
 */
using DataEdit.Engine.Document.DocumentViewRecord.Constant;
using DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Helper
{
    /// <summary>
    /// Class to Apply interact with TextStoreEditable.ColumnView records
    /// </summary>
    public static class ColumnFilterHelper
    {
        public static IColumnFilter? CreateFilter(this IColumnViewRecord viewRecord)
        {
            switch (viewRecord.SelectComparision)
            {
                case ColumnComparision.Match_WildCard:
                    return new ColumnFilter_WildCard(viewRecord.SelectExpression, viewRecord.SelectMatch);
                case ColumnComparision.Match_Regular_Expression:
                    return new ColumnFilter_Regex(viewRecord.SelectExpression, viewRecord.SelectMatch);
                // Equal, Start_With, End_With, Contain and any other value go to the compare
                // filter, which keeps the comparison, so every path returns a non-null filter.
                default:
                    return new ColumnFilter_Compare(viewRecord.SelectExpression, viewRecord.SelectMatch, viewRecord.SelectComparision);
            }
        }
    }
}
