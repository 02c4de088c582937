using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Linq;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled row empty. This object is immutable
    /// </summary>
    public class Compiled_Row_Empty : Compiled_Base
    {
        /// <summary>
        /// Constructor that takes a empty row filter
        /// </summary>
        /// <param name="filter">The filter to be compiled</param>
        internal Compiled_Row_Empty(Filter_Row_Empty filter, bool invert)
            :base(invert, filter.GetRootElement()?.FilterRegion)
        {
        }

        /// <summary>
        /// Check to see if the rule match the row
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            // A row whose cells are all null or whitespace counts as empty. A row with no cells
            // counts as empty, because All is true for an empty sequence.
            return ApplyInvert(rowSource.EnumerateValues().All(string.IsNullOrWhiteSpace));
        }
    }
}
