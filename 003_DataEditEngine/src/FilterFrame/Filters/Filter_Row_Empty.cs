/*
 * A rule with no column that matches rows by whether they are empty. Match chooses between a plain
 * test (Is) and a negated one (IsNot). Compile passes that choice as a boolean to
 * Compiled_Row_Empty and never returns null. HasColumn and ResolveColumn both return false,
 * because nothing here refers to a column.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match rows that are empty.
    /// </summary>
    public class Filter_Row_Empty : Shared.Filter_Element
    {
        /// <summary>
        /// Has no initializer, so it starts at default(ElementMatchValue). Filter_Row_Index sets Is
        /// explicitly instead.
        /// </summary>
        private ElementMatchValue _elementMatch;

        #region Public

        public Filter_Row_Empty() : base() { }

        protected Filter_Row_Empty(Filter_Row_Empty filterCopy) : base(filterCopy)
        {
            _elementMatch = filterCopy._elementMatch;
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
            return new Filter_Row_Empty(this);
        }

        public override IFilterCompiled Compile()
        {
            // Only IsNot yields true for the negate flag; any other Match value compiles as a
            // plain test.
            return new Compiled_Row_Empty(this, (Match == ElementMatchValue.IsNot));
        }

        public override bool HasColumn(Column column)
        {
            return false;
        }

        public override bool ResolveColumn(IColumnCollection columns)
        {
            // Nothing to resolve, so this reports false no matter what columns are passed.
            return false;
        }

        /// <summary>
        /// Equality looks at Match alone, so two instances with the same Match compare equal.
        /// </summary>
        public bool Equals(Filter_Row_Empty other)
        {
            if ((object)other == null)
            {
                return false;
            }

            return (_elementMatch == other._elementMatch);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Row_Empty);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Row_Empty);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
