/*
 * Base for typed value filters: it parses the filter's compare string once with the given data
 * type and the filter region's culture. The result stays null when the string is empty or does not
 * parse.
 */
using DataEdit.Engine.FilterFrame.Filters.Shared;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using System;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataEdit.Engine.FilterFrame.Compiled.Shared
{
    public abstract class Compiled_Value_Base : Compiled_Column_Base
    {
        private readonly TextType _filterType;
        private readonly IComparable _valueCompare;

        public Compiled_Value_Base(Filter_Value_Base filter, TextType filterType, bool invert) : base(filter, invert, filter.GetRootElement()?.FilterRegion)
        {
            _filterType = filterType;
            // This relies on Culture, which the base constructors set before this body runs.
            _valueCompare = GetValue(filter.CompareValue, _filterType);
        }

        public TextType FilterType => _filterType;
        public IComparable CompareValue => _valueCompare;
    }
}
