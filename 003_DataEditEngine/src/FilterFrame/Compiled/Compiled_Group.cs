using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System.Collections.Generic;
using System.Linq;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    /// <summary>
    /// Defines a compiled filter containing multiple filter objects. This object is immutable
    /// </summary>
    public class Compiled_Group : IFilterCompliedContainer
    {
        #region Fields...

        private readonly GroupMatch _groupMatch;
        private readonly List<IFilterCompiled> _listFilters;

        #endregion //Fields...

        #region Constructors...

        /// <summary>
        /// Constructor that takes a filter group
        /// </summary>
        /// <param name="filter_Group">The filter to be compiled</param>
        internal Compiled_Group(Filter_Group filter_Group)
        {
            _groupMatch = filter_Group.Match;
            // Child filters whose Compile returns null are dropped, so they do not count toward an
            // And match.
            _listFilters = filter_Group
                            .Filters
                            .Select(filter => filter.Compile())
                            .Where(filter => filter is not null)
                            .ToList();
        }

        #endregion //Constructors...

        #region Properties...

        /// <summary>
        /// The match method used to combine the filters
        /// </summary>
        public GroupMatch Match => _groupMatch;

        #endregion //Properties...
            
        #region Functions...

        /// <summary>
        /// Preview match that provides a match based on column if one if provided.
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <param name="column">Column to match against</param>
        /// <returns>True if match otherwise false</returns>
        public bool IsPreviewMatch(Row rowSource, int rowIndex, Column column)
        {
            // Preview is always an Or over the children, whatever the group's match mode. An empty
            // group never matches.
            if (_listFilters.Count == 0)
                return false;

            for (int index = 0; index < _listFilters.Count; index++)
            {
                if (_listFilters[index].IsPreviewMatch(rowSource, rowIndex, column))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  Check to see if the rule match the row
        /// </summary>
        /// <param name="rowSource">Row to check</param>
        /// <param name="rowIndex">Row index check is being taken at.</param>
        /// <returns>True if match otherwise false</returns>
        public bool IsRowMatch(Row rowSource, int rowIndex)
        {
            // An empty group never matches, for either And or Or. And returns only after checking
            // every child.
            if (_listFilters.Count == 0)
                return false;

            int count = 0;
            int matches = 0;
            for (; count < _listFilters.Count; count++)
            {
                if (_listFilters[count].IsRowMatch(rowSource, rowIndex))
                {
                    if (_groupMatch == GroupMatch.Any)
                    {
                        return true;
                    }

                    matches++;
                }
            }
            return matches == _listFilters.Count;
        }
        #endregion //Functions...

    }
}
