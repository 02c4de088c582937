using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    /// <summary>Sets the rows and columns of a rule that is added to a Cleaner.</summary>
    public static class CleanerRuleCreation
    {
        /// <summary>The rule changes every row the Cleaner reads.</summary>
        public static void CheckRowSelectorAll(DataCleanRules dataCleaner, CleanRule_Base rule)
        {
            rule.RowSelectorID = null;
        }

        /// <summary>The rule changes every column.</summary>
        public static void CheckColumnSelectorAll(DataCleanRules dataCleaner, CleanRule_Base rule)
        {
            rule.Columns = new List<string>();
        }

        /// <summary>The rule changes only the named columns.</summary>
        public static void CheckColumnSelectorList(DataCleanRules dataCleaner, CleanRule_Base rule, IEnumerable<string> columnNames)
        {
            rule.Columns = columnNames?.ToList() ?? new List<string>();
        }
    }
}
