using System;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared
{
    /// <summary>
    /// Picks rows: a row is selected when the value of the selector's column matches. Rules that
    /// name the selector change only selected rows; with SetGroupName a split output writes the
    /// selected rows to the group GroupName.
    /// </summary>
    public class RuleSelectionRow_Base : CleanRule_Base, IRowSelector
    {
        /// <summary>The text a selected row's cell holds (an empty value selects empty cells).</summary>
        public String Value { get; set; } = String.Empty;

        public Boolean MatchCase { get; set; }

        /// <summary>Selects a cell that contains Value rather than one that equals it.</summary>
        public Boolean Contains { get; set; }

        public Boolean Invert { get; set; }

        public Boolean SetGroupName { get; set; }

        public String GroupName { get; set; }

        public virtual Boolean IsSelected(Func<String, String> cellOfColumn, System.Collections.Generic.IEnumerable<String> columnNames)
        {
            StringComparison comparison = MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Boolean selected = false;
            foreach (String column in columnNames)
            {
                if (!AppliesTo(column))
                {
                    continue;
                }
                String cell = cellOfColumn(column) ?? String.Empty;
                if (Contains ? cell.IndexOf(Value ?? String.Empty, comparison) >= 0 : String.Equals(cell, Value ?? String.Empty, comparison))
                {
                    selected = true;
                    break;
                }
            }
            return selected != Invert;
        }
    }
}
