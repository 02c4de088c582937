/*
 * Extension methods that replace the contents of a column map collection or a column reference
 * collection with the items of a sequence.
 */
using DataTools.Engine.Operation.Definition.Shared;
using System.Collections.Generic;

namespace DataTools.Engine.Helper
{
    public static class ColumnHelper
    {
        /// <summary>
        /// Clears first, so a null sequence leaves the collection empty rather than unchanged;
        /// items are added in enumeration order, and duplicates are kept.
        /// </summary>
        public static void LoadFrom(this ColumnMapCollection columnMaps, IEnumerable<ColumnMap> enumColumns)
        {
            columnMaps.Clear();
            if (enumColumns != null)
            {
                foreach (ColumnMap columnMap in enumColumns)
                {
                    columnMaps.Add(columnMap);
                }
            }
        }
        public static void LoadFrom(this ColumnRefCollection columnRefs, IEnumerable<ColumnRef> enumColumns)
        {
            columnRefs.Clear();
            if (enumColumns != null)
            {
                foreach (ColumnRef columnRef in enumColumns)
                {
                    columnRefs.Add(columnRef);
                }
            }
        }
    }
}
