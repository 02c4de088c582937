/*
 * Matches rows by the character length of a column's cell. The compare value is parsed as
 * Text_Length, the chosen comparison is applied, and the result is flipped for "is not". Unlike
 * the value comparison, an empty cell is not excluded but counts as length zero.
 */
using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using IRow = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    public class Compiled_Value_Length : Compiled_Value_Base
    {
        private readonly ComparisonValue _comparison;

        /// <summary>
        /// Text_Length is fixed here, so the base constructor parses the compare string with that
        /// type's rules and the filter region's culture.
        /// </summary>
        public Compiled_Value_Length(Filter_Value_Length filter) : base(filter, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType.Text_Length, filter.Match == ElementMatchValue.IsNot)
        {
            _comparison = filter.Comparison;
        }

        public ComparisonValue Comparison => _comparison;

        public override bool IsRowMatch(IRow rowSource, int rowIndex)
        {
            string valueSource = rowSource[Column];
            bool bResult = false;

            // With no usable compare value the result stays false but still passes through
            // ApplyInvert, so an "is not" filter then matches every row.
            if (CompareValue != null)
            {

                // Null and empty cells both count as length 0.
                long length = string.IsNullOrEmpty(valueSource) ? 0 : valueSource.Length;

                // The tests read from CompareValue's side. With compare value 5 and cell "abc",
                // 5.CompareTo(3) > 0, so Less_than is true because 3 < 5.
                switch (_comparison)
                {
                    case ComparisonValue.Equal:
                        bResult = CompareValue.CompareTo(length) == 0;
                        break;
                    case ComparisonValue.Less_than:
                        bResult = CompareValue.CompareTo(length) > 0;
                        break;
                    case ComparisonValue.Less_than_or_Equal:
                        bResult = CompareValue.CompareTo(length) >= 0;
                        break;
                    case ComparisonValue.Greater_than:
                        bResult = CompareValue.CompareTo(length) < 0;
                        break;
                    case ComparisonValue.Greater_than_or_Equal:
                        bResult = CompareValue.CompareTo(length) <= 0;
                        break;
                }
            }

            return ApplyInvert(bResult);
        }
    }
}
