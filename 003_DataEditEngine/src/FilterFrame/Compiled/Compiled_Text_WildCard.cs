/*
 * Tests one column's text against a wildcard pattern for each row. Case sensitivity comes from the
 * root filter, and accents are stripped from both sides when the root filter asks for it. The
 * result is flipped for "does not" matches.
 */
using DataEdit.Engine.FilterFrame.Compiled.Shared;
using DataEdit.Engine.FilterFrame.Constant;
using DataEdit.Engine.FilterFrame.Filters;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.FilterFrame.Compiled
{
    public class Compiled_Text_WildCard : Compiled_Text_Base
    {
        public Compiled_Text_WildCard(Filter_Text_Compare filter) : base(filter, filter.Match == ElementMatchText.DoesNot)
        {
        }

        public override bool IsRowMatch(Row rowSource, int rowIndex)
        {
            string valueSource = GetTextValue(rowSource, IgnoreAccents);

            bool bResult;
            // An empty cell matches only an empty pattern, so the wildcard routine never sees an
            // empty source.
            if (string.IsNullOrEmpty(valueSource))
            {
                bResult = string.IsNullOrEmpty(CompareValue);
            }
            else
            {
                bResult = valueSource.IsWildcardMatch(CompareValue, !MatchCase);
            }

            return ApplyInvert(bResult);
        }
    }
}
