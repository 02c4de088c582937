/*
 * Tests whether a column's value is of a given text type, with Match choosing a plain or negated
 * test. Unlike the compare filters, it derives from Filter_Column_Base and holds no comparison
 * value. Compile returns null while no column is set; otherwise it builds a Compiled_Value_Type
 * with a negate flag that is true only for IsNot.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match the type of the column's value.
    /// </summary>
    public class Filter_Value_Type : Shared.Filter_Column_Base
    {
        /// <summary>
        /// Has no initializer, so it starts at default(ElementMatchValue).
        /// </summary>
        private ElementMatchValue _elementMatch;
        /// <summary>
        /// Starts at None until a type is chosen.
        /// </summary>
        private TextType _filterType = TextType.None; // Type to perform comparison as

        #region Public

        /// <summary>
        /// Private, so code outside the class must create this filter through the Column overload.
        /// </summary>
        private Filter_Value_Type() { }

        public Filter_Value_Type(Column colFilter) : base(colFilter) { }

        /// <summary>
        /// Used only by Clone. The base copies the column state, and then the type and match mode
        /// are copied.
        /// </summary>
        private Filter_Value_Type(Filter_Value_Type filterCopy) : base(filterCopy)
        {
            _filterType = filterCopy._filterType;
            _elementMatch = filterCopy._elementMatch;
        }

        /// <summary>
        /// Type column must be to match input value. ([TextType][, numeric type][, ...])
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

        public ElementMatchValue Match
        {
            get
            {
                return _elementMatch;
            }
            set
            {
                SetAndNotifyChanging(ref _elementMatch, value, nameof(Match), NotifyChanging);
            }
        }

        #endregion
        #region Override

        public override Filter_Element Clone()
        {
            return new Filter_Value_Type(this);
        }

        public override IFilterCompiled Compile()
        {
            if (Column == null)
            {
                // A rule with no column compiles to null.
                return null;
            }

            // Any Match value other than IsNot compiles as a plain type test.
            return new Compiled_Value_Type(this, (Match == ElementMatchValue.IsNot));
        }

        /// <summary>
        /// Equal when the base fields, the type and the match mode all agree.
        /// </summary>
        public bool Equals(Filter_Value_Type other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            return (_filterType == other._filterType && _elementMatch == other._elementMatch);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Value_Type);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Value_Type);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode().HashValue(_filterType).HashValue(_filterType);
        }

        #endregion
    }
}
