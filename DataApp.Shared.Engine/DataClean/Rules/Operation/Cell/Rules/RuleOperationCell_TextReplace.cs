/*
 * Replaces Find in each cell as literal text or as a regular expression, either everywhere in the
 * value or only when it is the whole cell; CreateMatchExpression builds that same match as a
 * Regex.
 */
using System;
using System.Text.RegularExpressions;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    /// <summary>
    /// Replaces Find with Replace in each cell: every occurrence, or the whole cell only when
    /// WholeCell is set; Find is a regular expression when UseRegularExpression is set.
    /// </summary>
    public class RuleOperationCell_TextReplace : RuleOperationCell_Base
    {
        public override RuleTypeOperatorCell RuleType => RuleTypeOperatorCell.OperatorCellTextReplace;

        public String Find { get; set; } = String.Empty;

        public String Replace { get; set; } = String.Empty;

        public Boolean MatchCase { get; set; }

        public Boolean WholeCell { get; set; }

        public Boolean UseRegularExpression { get; set; }

        public override String Process(String value, CellContext context)
        {
            if (String.IsNullOrEmpty(Find))
            {
                return value;
            }
            if (UseRegularExpression)
            {
                // Uses the anchored pattern, so WholeCell holds in regex mode too; Replace may use
                // substitutions such as $1, and a new Regex is built for every cell.
                return CreateMatchExpression().Replace(value, Replace ?? String.Empty);
            }
            StringComparison comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (WholeCell)
            {
                // With Find "n/a" and MatchCase off, "N/A" becomes Replace while "n/a x" stays as
                // it is.
                return String.Equals(value, Find, comparison) ? Replace ?? String.Empty : value;
            }
            return value.Replace(Find, Replace ?? String.Empty, comparison);
        }

        public override Regex CreateMatchExpression()
        {
            if (String.IsNullOrEmpty(Find))
            {
                return null;
            }
            String pattern = UseRegularExpression ? Find : Regex.Escape(Find);
            // The group keeps alternation inside the anchors: "a|b" becomes ^(?:a|b)$ rather than
            // ^a|b$, which would match any cell starting with a.
            return new Regex(WholeCell ? "^(?:" + pattern + ")$" : pattern, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }
    }
}
