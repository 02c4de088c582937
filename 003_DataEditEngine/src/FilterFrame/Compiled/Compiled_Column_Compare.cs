using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using System.Collections;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled column comparer. This object is immutable
    /// </summary>
    public class Compiled_Column_Compare : Compiled_Comp_Base
    {
        private readonly ComparisonValue _comparison;
        private readonly IComparer _comparer;

        /// <summary>
        /// Constructor that takes a column compare filter
        /// </summary>
        /// <param name="filter">The filter to be compiled</param>
        public Compiled_Column_Compare(Filter_Column_Compare filter)
            : base(filter, filter.FilterType, filter.Match == ElementMatchValue.IsNot)
        {
            _comparison = filter.Comparison;
            // The comparer is built once per compiled filter, from the filter type and case
            // setting.
            _comparer = CreateComparer(filter.FilterType, MatchCase, false);
        }

        public ComparisonValue Comparison => _comparison;

        /// <summary>
        /// Comparers the row to be true or false
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            bool blnMatch = false;

            // Find the cell value from the row itself...
            IComparable cellRowValue = GetValue(rowSource, FilterType, IgnoreAccents);

            // Find the cell the value itself...
            IComparable cellSelectValue = GetValue(rowSource, ColumnValue, FilterType, IgnoreAccents);

            // A missing cell on either side never matches, and the result is not inverted, so
            // IsNot also returns false.
            if (cellRowValue is null)
                return false; // No value for row

            if (cellSelectValue is null)
                return false; // Unable to find cell for this row.

            switch (_comparison)
            {
                case ComparisonValue.Equal:
                    // The operands are reversed: the selected column's value is on the left. So
                    // Less_than means row < select, which is why a result > 0 is tested.
                    blnMatch = _comparer.Compare(cellSelectValue, cellRowValue) == 0;
                    break;
                case ComparisonValue.Less_than:
                    blnMatch = _comparer.Compare(cellSelectValue, cellRowValue) > 0;
                    break;
                case ComparisonValue.Less_than_or_Equal:
                    blnMatch = _comparer.Compare(cellSelectValue, cellRowValue) >= 0;
                    break;
                case ComparisonValue.Greater_than:
                    blnMatch = _comparer.Compare(cellSelectValue, cellRowValue) < 0;
                    break;
                case ComparisonValue.Greater_than_or_Equal:
                    blnMatch = _comparer.Compare(cellSelectValue, cellRowValue) <= 0;
                    break;
            }

            return ApplyInvert(blnMatch);
        }
    }
}
