/*
 * Base for filters that compare one column against a second column in the same row. It reads case
 * and accent settings from the root filter and records the second column and the data type. A
 * preview matches when either column is the one being previewed.
 */
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataEdit.Engine.FilterFrame.Compiled.Shared
{
    public abstract class Compiled_Comp_Base : Compiled_Column_Base
    {
        private readonly bool _bMatchCase;
        private readonly bool _bIgnoreAccents;
        private readonly TextType _filterType;
        private readonly Column _colValue;

        public Compiled_Comp_Base(Filter_Comp_Base filter, TextType filterType, bool invert) : base(filter, invert, filter.GetRootElement()?.FilterRegion)
        {
            // Without a Filter_Root, matching defaults to case-sensitive and accent-sensitive.
            if (filter.GetRootElement() is Filters.Filter_Root root)
            {
                _bMatchCase = root.MatchCase;
                _bIgnoreAccents = root.IgnoreAccents;
            }
            else
            {
                _bMatchCase = true;
                _bIgnoreAccents = false;
            }

            // The second column is only stored here; subclasses read it through ColumnValue.
            _colValue = filter.ColumnValue;
            _filterType = filterType;
        }

        public bool MatchCase => _bMatchCase;
        public bool IgnoreAccents => _bIgnoreAccents;

        public TextType FilterType => _filterType;
        public Column ColumnValue => _colValue;

        public override bool IsPreviewMatch(Row rowSource, int rowIndex, Column column)
        {
            return (Equals(column, Column) || Equals(column, _colValue)) && IsRowMatch(rowSource, rowIndex);
        }
    }
}
