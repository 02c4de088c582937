/*
 * Holds a text comparison on a column, with the shared text settings in Filter_Text_Base, plus the
 * kind of comparison, and picks the compiled matcher by that kind. The four plain kinds (equal,
 * starts with, ends with, contains) share Compiled_Text_Compare. Wildcard and regular-expression
 * matching each get their own compiled type. Compile returns null while no column is set.
 */
using DataEdit.Engine.FilterFrame.Compiled;
using DataEdit.Engine.FilterFrame.Compiled.Interface;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters.Shared;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;

namespace DataEdit.Engine.FilterFrame.Filters
{
    /// <summary>
    /// Provides a filter to match another text value with the column's text.
    /// </summary>
    public class Filter_Text_Compare : Filters.Shared.Filter_Text_Base
    {
        /// <summary>
        /// Starts at Equal, which compiles to Compiled_Text_Compare.
        /// </summary>
        private ComparisonText _comparison = ComparisonText.Equal; // Type of comparison against text

        #region Public

        private Filter_Text_Compare() { }

        /// <summary>
        /// This is the only public constructor, and it takes the column the rule reads.
        /// </summary>
        public Filter_Text_Compare(Column colFilter) : base(colFilter) { }

        private Filter_Text_Compare(Filter_Text_Compare filterCopy) : base(filterCopy)
        {
            // The base copies the shared text state; only the comparison kind is local.
            _comparison = filterCopy._comparison;
        }

        /// <summary>
        /// Comparison applied to text against value.
        /// </summary>
        public ComparisonText Comparison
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
            return new Filter_Text_Compare(this);
        }

        public override IFilterCompiled Compile()
        {
            // With no column there is nothing to match, so the rule compiles to null.
            if (Column == null)
            {
                return null;
            }

            switch (_comparison)
            {
                case ComparisonText.Equal:
                case ComparisonText.Start_With:
                case ComparisonText.End_With:
                case ComparisonText.Contain:
                    return new Compiled_Text_Compare(this);
                case ComparisonText.Match_WildCard:
                    return new Compiled_Text_WildCard(this);
                case ComparisonText.Match_Regular_Expression:
                    return new Compiled_Text_Regex(this);
            }

            // Reached only for a value outside the listed cases, such as an undefined enum value,
            // which is treated as a plain comparison.
            return new Compiled_Text_Compare(this);
        }

        /// <summary>
        /// Base settings are compared first, then the comparison kind.
        /// </summary>
        public bool Equals(Filter_Text_Compare other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            return (_comparison == other._comparison);
        }

        public override bool Equals(Filter_Element other)
        {
            return Equals(other as Filter_Text_Compare);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter_Text_Compare);
        }

        public override int GetHashCode()
        {
            // Extends the base hash with the comparison kind, matching what Equals adds.
            return base.GetHashCode().HashValue(_comparison);
        }

        #endregion
    }
}
