/*
 * Holds the settings for a rule that compares one column's value with another column's value in
 * the same row: a comparison operator and the text type to read both values as. Both setters go
 * through SetAndNotifyChanging, which is passed NotifyChanging, so edits are reported through the
 * filter's change path. Compile turns the settings into a Compiled_Column_Compare, or returns null
 * while no column is set. Clone and the Equals/GetHashCode overloads let the filter tree copy and
 * compare rules by value.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Collections.Constant;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match against another column's value.
    /// Only valid if <see cref="Column"/> value does not equal <see cref="Filter_Comp_Base.TargetColumn"/> value.
    /// </summary>
    public class Filter_Column_Compare : Filters.Shared.Filter_Comp_Base
    {
        private ComparisonValue _comparison = ComparisonValue.Equal; // Type of comparison against value
        /// <summary>
        /// Has no initializer, so it starts at default(TextType); Filter_Value_Compare sets None
        /// explicitly instead.
        /// </summary>
        private TextType _filterType; // Type to perform comparison as

        #region Public

        /// <summary>
        /// Private, so code outside the class must create this filter through the Column overload.
        /// </summary>
        private Filter_Column_Compare() { }

        public Filter_Column_Compare(Column colFilter) : base(colFilter) { }

        /// <summary>
        /// Used only by Clone. The base copies the shared column state, and then the two local
        /// settings are copied.
        /// </summary>
        private Filter_Column_Compare(Filter_Column_Compare filterCopy) : base(filterCopy)
        {
            _comparison = filterCopy._comparison;
            _filterType = filterCopy._filterType;
        }

        /// <summary>
        /// Comparison applied to column value against target column.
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

        /// <summary>
        /// Type to perform comparison as.
        /// </summary>
        public TextType FilterType
        {
            get
            {
                return _filterType;
            }
            set
            {
                SetAndNotifyChanging(ref _filterType, value, nameof(FilterType), NotifyChanging);
            }
        }

        #endregion

        #region Overrides

        public override Filter_Element Clone()
        {
            return new Filter_Column_Compare(this);
        }

        /// <summary>
        /// A rule with no column compiles to null, so callers that compile a tree must handle a
        /// null result.
        /// </summary>
        public override IFilterCompiled Compile()
        {
            if (Column == null)
            {
                return null;
            }

            return new Compiled_Column_Compare(this);
        }

        /// <summary>
        /// The base comparison runs first. The operator and the type are compared only if it
        /// passes.
        /// </summary>
        public bool Equals(Filter_Column_Compare other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            return (_comparison == other._comparison
                && _filterType == other._filterType);
        }

        /// <summary>
        /// Any element of another type becomes null through 'as' and is handed to the typed
        /// overload.
        /// </summary>
        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Column_Compare);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Column_Compare);
        }

        public override int GetHashCode()
        {
            // Folds in the same two fields that Equals compares, on top of the base hash.
            return base.GetHashCode().HashValue(_comparison).HashValue(_filterType);
        }

        #endregion
    }
}
