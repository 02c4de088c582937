/*
 * Switches each cell between plain text and HTML-escaped text, in the direction Decode sets.
 */
using System;
using System.Net;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>HTML-encodes each cell ("&lt;" for "<"), or decodes it when Decode is set.</summary>
    public class RuleOperationCell_HTMLEncode : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellHTMLEncode;

        public Boolean Decode { get; set; }

        public override String Process(String value, CellContext context)
        {
            // Encoding also escapes ampersands and quotes, so "a & b" becomes "a &amp; b".
            return Decode ? WebUtility.HtmlDecode(value) : WebUtility.HtmlEncode(value);
        }
    }
}
