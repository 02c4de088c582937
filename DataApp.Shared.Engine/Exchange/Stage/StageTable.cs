using System;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>
    /// A table held in memory between a source and a target: columns, and rows made by CreateRow
    /// (which does not add them).
    /// </summary>
    public class StageTable
    {
        private readonly StageColumnCollection _columns;
        private readonly StageRowCollection _rows = new StageRowCollection();
        private Int64 _nextRowID = 1;

        public StageTable()
            : this(new StageColumnCollection())
        {
        }

        protected StageTable(StageColumnCollection columns)
        {
            _columns = columns;
        }

        public StageColumnCollection Columns => _columns;

        public StageRowCollection Rows => _rows;

        public StageRow CreateRow()
        {
            return new StageRow(_nextRowID++, _columns.Count);
        }

        /// <summary>Removes the rows; the columns stay.</summary>
        public void Clear()
        {
            _rows.Clear();
        }
    }
}
