/*
 * Tests whether a column's cell can be read as the filter's data type in the filter region's
 * culture, with the invert flag supplied by the caller. Any non-empty cell counts as Text. Other
 * types need TryParseValue to succeed, and the parsed value itself is discarded.
 */
using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Filters;
using DataEdit.Engine.FilterFrame.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using IRow = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    public class Compiled_Value_Type : Compiled_Column_Base
    {
        private readonly TextType _filterType;

        /// <summary>
        /// The culture comes from the root element's FilterRegion. When there is no root or region,
        /// Compiled_Base falls back to the current culture.
        /// </summary>
        public Compiled_Value_Type(Filter_Value_Type filter, bool invert) : base(filter, invert, filter.GetRootElement()?.FilterRegion)
        {
            _filterType = filter.FilterType;
        }

        public TextType FilterType => _filterType;

        public override bool IsRowMatch(IRow rowSource, int rowIndex)
        {
            string valueSource = rowSource[Column];
            bool bResult = false;

            // Empty cells never match any type, so with invert set they always match.
            if (!string.IsNullOrEmpty(valueSource))
            {
                if (_filterType == TextType.Text)
                {
                    bResult = true;
                }
                else
                {
                    if (_filterType.TryParseValue(Culture, valueSource, out _))
                    {
                        bResult = true;
                    }
                }
            }

            return ApplyInvert(bResult);
        }
    }
}
