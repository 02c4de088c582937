/*
 * A virtual column whose name and ID are fixed at construction, and whose cells come from a
 * caller's delegate given the row index.
 */
using System;

namespace DataTools.Engine.MultiView.Columns
{
    public class ColumnVirtualCalculated : ColumnVirtual
    {
        private readonly string _columnName;
        private readonly uint _columnID;
        private readonly Func<int, string> _funcGetValue;

        public ColumnVirtualCalculated(string name, uint columnId, Func<int, string> funcGetValue)
        {
            _columnName = name;
            _columnID = columnId;
            _funcGetValue = funcGetValue;
        }

        /// <summary>
        /// The copy shares the same delegate, so both columns compute the same values.
        /// </summary>
        internal ColumnVirtualCalculated(ColumnVirtualCalculated columnCopy) 
            : base(columnCopy)
        {
            _columnName = columnCopy._columnName;
            _columnID = columnCopy._columnID;
            _funcGetValue = columnCopy._funcGetValue;
        }

        public override string Name => _columnName;
        public override uint ID => _columnID;

        /// <summary>
        /// No range check is made here, so the delegate must handle any row index it is given,
        /// including out-of-range ones.
        /// </summary>
        public override string GetValue(int rowIndex)
        {
            return _funcGetValue.Invoke(rowIndex);
        }
    }
}
