using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Exchange.Stage
{
    /// <summary>The rows of a staged table, in order.</summary>
    public class StageRowCollection : List<StageRow>
    {
        public Boolean IsIndexInRange(Int32 index)
        {
            return index >= 0 && index < Count;
        }

        /// <summary>The place of the row with the ID, or -1.</summary>
        public Int32 FindIDIndex(UInt64 id)
        {
            return FindIndex(row => (UInt64)row.ID == id);
        }
    }
}
