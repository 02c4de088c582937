/*
 * Compares a column's cell, parsed to the filter's data type, against the compare value that was
 * parsed once at construction. It uses the chosen comparison and flips the result for "is not".
 * Cells or compare values that are empty or fail to parse give false before inversion.
 */
using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using System;
using IRow = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    public class Compiled_Value_Compare : Compiled_Value_Base
    {
        private readonly ComparisonValue _comparison;

        public Compiled_Value_Compare(Filter_Value_Compare filter) : base(filter, filter.FilterType, filter.Match == ElementMatchValue.IsNot)
        {
            _comparison = filter.Comparison;
        }

        public ComparisonValue Comparison => _comparison;

        public override bool IsRowMatch(IRow rowSource, int rowIndex)
        {
            bool bResult = false;

            IComparable valueSource = GetValue(rowSource, FilterType);
            // An empty or unparseable cell returns false without going through ApplyInvert, so
            // both the plain form and the "is not" form exclude it.
            if (valueSource == null)
            {
                return false;
            }
            if (CompareValue == null)
            {
                return false;
            }

            // Each test is written from CompareValue's side, so the signs look reversed. With
            // compare value 10 and cell 7, 10.CompareTo(7) > 0, so Less_than is true. A comparison
            // not listed here leaves the result false.
            switch (_comparison)
            {
                case ComparisonValue.Equal:
                    bResult = CompareValue.CompareTo(valueSource) == 0;
                    break;
                case ComparisonValue.Less_than:
                    bResult = CompareValue.CompareTo(valueSource) > 0;
                    break;
                case ComparisonValue.Less_than_or_Equal:
                    bResult = CompareValue.CompareTo(valueSource) >= 0;
                    break;
                case ComparisonValue.Greater_than:
                    bResult = CompareValue.CompareTo(valueSource) < 0;
                    break;
                case ComparisonValue.Greater_than_or_Equal:
                    bResult = CompareValue.CompareTo(valueSource) <= 0;
                    break;
            }

            return ApplyInvert(bResult);
        }
    }
}
