using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled row index. This object is immutable
    /// </summary>
    public class Compiled_Row_Index : Compiled_Base
    {
        private readonly int _rowOffset;
        private readonly int _rowStep;
        private readonly int _rowCount;

        /// <summary>
        /// Constructor that takes a index row filter
        /// </summary>
        /// <param name="filter">The filter to be compiled</param>
        internal Compiled_Row_Index(Filter_Row_Index filter, bool invert)
            : base(invert, filter.GetRootElement()?.FilterRegion)
        {
            _rowOffset = filter.RowOffset;
            _rowStep = filter.RowStep;
            _rowCount = filter.RowCount;
        }

        public int RowOffset => _rowOffset;

        public int RowStep => _rowStep;

        public int RowCount => _rowCount;

        /// <summary>
        /// Check to see if the rule match the row
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            // Uses 1-based row numbers shifted by the offset. For example, offset 0, step 3 and
            // count 1 matches rows where (index+1)%3 is 0, which is rowIndex 2, 5, 8 and so on. A
            // step of 0 throws.
            int intModulus = (rowIndex + 1 + _rowOffset) % _rowStep;

            return ApplyInvert(intModulus < _rowCount);
        }
    }
}
