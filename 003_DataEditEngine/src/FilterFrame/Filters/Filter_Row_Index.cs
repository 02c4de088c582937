/*
 * A rule with no column that selects rows by their index, described by an offset, a step and a
 * count. Match chooses whether matching rows are kept or excluded. The setters store any int
 * without range checks, and the constructor defaults are offset 0, step 1 and count 1. Compile
 * hands the settings and a negate flag to Compiled_Row_Index, which turns them into a row test,
 * and it never returns null.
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
    /// Provides a filter to match a row index against an index or index filter.
    /// </summary>
    public class Filter_Row_Index : Shared.Filter_Element
    {
        /// <summary>
        /// These three settings have no range checks here, so zero or negative values are stored as
        /// given.
        /// </summary>
        private int _rowOffset;
        private int _rowStep;
        private int _rowCount;
        private ElementMatchValue _elementMatch;

        #region Public

        public Filter_Row_Index() : base()
        {
            // Defaults: start at offset 0, with step 1 and count 1. Match is Is, so the rule is
            // not negated.
            _rowOffset = 0;
            _rowStep = 1;
            _rowCount = 1;
            _elementMatch = ElementMatchValue.Is;
        }

        protected Filter_Row_Index(Filter_Row_Index filterCopy) : base(filterCopy)
        {
            // Copies all four settings, so the clone behaves like the original when compiled.
            _rowOffset = filterCopy._rowOffset;
            _rowStep = filterCopy._rowStep;
            _rowCount = filterCopy._rowCount;
            _elementMatch = filterCopy._elementMatch;
        }
        
        public int RowOffset
        {
            get
            {
                return _rowOffset;
            }
            set
            {
                SetAndNotifyChanging(ref _rowOffset, value, nameof(RowOffset), NotifyChanging);
            }
        }

        public int RowStep
        {
            get
            {
                return _rowStep;
            }
            set
            {
                SetAndNotifyChanging(ref _rowStep, value, nameof(RowStep), NotifyChanging);
            }
        }

        public int RowCount
        {
            get
            {
                return _rowCount;
            }
            set
            {
                SetAndNotifyChanging(ref _rowCount, value, nameof(RowCount), NotifyChanging);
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
            return new Filter_Row_Index(this);
        }

        public override IFilterCompiled Compile()
        {
            // The negate flag is true only for IsNot.
            return new Compiled_Row_Index(this, (Match == ElementMatchValue.IsNot));
        }

        public override bool HasColumn(Column column)
        {
            // Rows are selected by position alone, so no column is involved.
            return false;
        }

        public override bool ResolveColumn(IColumnCollection columns)
        {
            return false;
        }

       /// <summary>
       /// Equal when offset, step, count and match mode are all the same.
       /// </summary>
       public bool Equals(Filter_Row_Index other)
        {
            if ((object)other == null)
            {
                return false;
            }

            return (_rowOffset == other._rowOffset
                && _rowStep == other._rowStep
                && _rowCount == other._rowCount
                && _elementMatch == other._elementMatch);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Row_Index);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Row_Index);
        }

        public override int GetHashCode()
        {
            // The hash comes from the base alone.
            return base.GetHashCode();
        }

        #endregion
    }
}
