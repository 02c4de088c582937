/*
 * Compares the column's value with the input value held by Filter_Value_Base, using a comparison
 * operator. FilterType chooses how the text is read for the comparison and starts at None. Compile
 * produces a Compiled_Value_Compare, or null while no column is set. Clone copies both settings
 * through the private copy constructor, and equality and hashing extend the base with the operator
 * and the type.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Interface;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Architecture;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match another value against column's value.
    /// </summary>
    public class Filter_Value_Compare : Filters.Shared.Filter_Value_Base
    {
        /// <summary>
        /// Starts at Equal.
        /// </summary>
        private ComparisonValue _comparison = ComparisonValue.Equal; // Type of comparison against value
        /// <summary>
        /// Explicitly None, unlike Filter_Column_Compare, which leaves its type at the enum
        /// default.
        /// </summary>
        private TextType _filterType = TextType.None; // Type to perform comparison as

        #region Public

        /// <summary>
        /// Private, so code outside the class must create this filter through the Column overload.
        /// </summary>
        private Filter_Value_Compare() { }

        public Filter_Value_Compare(Column colFilter) : base(colFilter) { }

        /// <summary>
        /// Used only by Clone. The base copies the column and value state, and then the operator
        /// and type are copied.
        /// </summary>
        private Filter_Value_Compare(Filter_Value_Compare filterCopy) : base(filterCopy)
        {
            _comparison = filterCopy._comparison;
            _filterType = filterCopy._filterType;
        }

        /// <summary>
        /// Comparison applied to column value against input value.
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

        #region Override

        public override Filter_Element Clone()
        {
            return new Filter_Value_Compare(this);
        }

        public override IFilterCompiled Compile()
        {
            if (Column == null)
            {
                // A rule with no column compiles to null, and callers must skip it.
                return null;
            }

            return new Compiled_Value_Compare(this);
        }

        /// <summary>
        /// The base check runs first. The operator and the type matter only once it passes.
        /// </summary>
        public bool Equals(Filter_Value_Compare other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            return (_comparison == other._comparison
                && _filterType == other._filterType);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Value_Compare);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Value_Compare);
        }

        public override int GetHashCode()
        {
            // Folds in the operator and the type on top of the base hash, the same two fields
            // Equals adds.
            return base.GetHashCode().HashValue(_comparison).HashValue(_filterType);
        }

        #endregion
    }
}
