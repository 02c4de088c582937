using System;
using System.Net;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Keeps the text of HTML in each cell: scripts, styles and tags are removed, entities
    /// decoded and white space runs collapsed.
    /// </summary>
    public class RuleOperationCell_HTMLExtract : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellHTMLExtract;

        private static readonly Regex ScriptOrStyle = new Regex(@"<(script|style)[^>]*>.*?</\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Tag = new Regex(@"<[^>]*>");
        private static readonly Regex WhiteSpaceRun = new Regex(@"\s+");

        public override String Process(String value, CellContext context)
        {
            String text = ScriptOrStyle.Replace(value, " ");
            text = Tag.Replace(text, " ");
            text = WebUtility.HtmlDecode(text);
            return WhiteSpaceRun.Replace(text, " ").Trim();
        }
    }
}
