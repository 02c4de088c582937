using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match another comparison value against the length of the column's value.
    /// </summary>
    public class Filter_Value_Length : Filters.Shared.Filter_Value_Base
    {
        /// <summary>
        /// The comparison is applied to the text length, e.g. "abcd" has length 4, so Greater than
        /// 3 matches it.
        /// </summary>
        private ComparisonValue _comparison = ComparisonValue.Equal; // Type of comparison against length of value

        #region Public

        private Filter_Value_Length() { }

        public Filter_Value_Length(Column colFilter) : base(colFilter) { }

        /// <summary>
        /// Only the comparison is added on top of what the base copies.
        /// </summary>
        private Filter_Value_Length(Filter_Value_Length filterCopy) : base(filterCopy)
        {
            _comparison = filterCopy._comparison;
        }

        /// <summary>
        /// Comparison applied to length of column's text value against numeric input value. 
        /// Ignore <see cref="TextValueType"/> as length of value is always numeric.
        /// </summary>
        public ComparisonValue Comparison
        {
            get
            {
                return _comparison;
            }
            set
            {
                SetAndNotifyChanging(ref _comparison, value, nameof(Comparison), NotifyChanging);
            }
        }

        #endregion

        #region Overrides

        public override Filter_Element Clone()
        {
            return new Filter_Value_Length(this);
        }

        /// <summary>
        /// A rule with no column compiles to null and is skipped.
        /// </summary>
        public override IFilterCompiled Compile()
        {
            if (Column == null)
            {
                return null;
            }

            return new Compiled_Value_Length(this);
        }

        /// <summary>
        /// Base handles null and the shared value; only the comparison is added here.
        /// </summary>
        public bool Equals(Filter_Value_Length other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            return (_comparison == other._comparison);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Value_Length);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Value_Length);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode().HashValue(_comparison);
        }

        #endregion
    }
}
