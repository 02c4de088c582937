/*
 * A container rule that holds child filters in a FilterCollection and combines them as Match says,
 * which is All by default. Work that concerns columns is handed to the children: ResolveColumn
 * goes to the collection, while UpdateIndices and ResetDepth update the children before the
 * group's own base step. Compile always builds a Compiled_Group from the group, even when the
 * group is empty. Cloning builds a new collection owned by the copy from the original's filters.
 */
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    public class Filter_Group : Shared.Filter_Element, IFilterContainer
    {
        /// <summary>
        /// Created in each constructor with this group passed as owner, and never replaced
        /// afterwards.
        /// </summary>
        private readonly FilterCollection _filters;
        /// <summary>
        /// Groups start at All; Filter_Root switches its own default to Any.
        /// </summary>
        private GroupMatch _groupMatch = GroupMatch.All;

        #region Public

        public Filter_Group() : base()
        {
            _filters = new FilterCollection(this);
        }

        protected Filter_Group(Filter_Group filterCopy) : base(filterCopy)
        {
            _groupMatch = filterCopy._groupMatch;
            // The new collection is given the copy as owner, not filterCopy, so the clone's
            // children belong to the clone.
            _filters = new FilterCollection(this, filterCopy._filters);
        }

        /// <summary>
        /// Type of match performed on Input Filters.
        /// </summary>
        public GroupMatch Match
        {
            get
            {
                return _groupMatch;
            }
            set
            {
                SetAndNotifyChanging(ref _groupMatch, value, nameof(Match), NotifyChanging);
            }
        }

        /// <summary>
        /// Collection of filters in logical order.
        /// </summary>
        public FilterCollection Filters
        {
            get
            {
                return _filters;
            }
        }

        /// <summary>
        /// Forwards to the collection; the returned count is whatever FilterCollection.RemoveAll
        /// reports.
        /// </summary>
        public int RemoveAll(Func<Filter_Element, bool> funcRemove)
        {
            return _filters.RemoveAll(funcRemove);
        }

        #endregion

        #region Override

        /// <summary>
        /// The group itself names no column, so this is false; its children are not asked.
        /// </summary>
        public override bool HasColumn(Column column)
        {
            return false;
        }

        /// <summary>
        /// The result is the collection's combined answer for resolving its children against the
        /// given columns.
        /// </summary>
        public override bool ResolveColumn(IColumnCollection columns)
        {
            return _filters.ResolveColumns(columns);
        }

        public override void UpdateIndices()
        {
            // Children update their indices before the group's own base step runs.
            _filters.UpdateIndices();
            base.UpdateIndices();
        }

        public override Filter_Element Clone()
        {
            return new Filter_Group(this);
        }

        public override IFilterCompiled Compile()
        {   
            // Unlike the column rules, a group never compiles to null.
            return new DataEdit.Engine.FilterFrame.Compiled.Compiled_Group(this);
        }

        /// <summary>
        /// A reference-equal pair returns early. Otherwise the groups are equal when their child
        /// collections compare equal and their match modes agree.
        /// </summary>
        public bool Equals(Filter_Group other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return (_filters.Equals(other._filters) && _groupMatch == other._groupMatch);
        }
                
        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Group);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Group);
        }

        public override int GetHashCode()
        {
            // Combines the base hash, the child collection and the match mode.
            return base.GetHashCode().HashObject(_filters).HashValue(_groupMatch);
        }

        #endregion

        #region Internal

        internal override void ResetDepth()
        {
            // Depth is reset for the children first, then for the group itself.
            _filters.ResetDepth();

            base.ResetDepth();
        }

        #endregion
    }
}
