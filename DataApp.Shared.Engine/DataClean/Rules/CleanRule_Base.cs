using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Rules
{
    /// <summary>
    /// What every Cleaner rule shares: its identity, whether it runs, and the columns it works
    /// on (by name; none named means every column of the source).
    /// </summary>
    public abstract class CleanRule_Base
    {
        public Guid? ID { get; set; } = Guid.NewGuid();

        public String Name { get; set; }

        public Boolean Enabled { get; set; } = true;

        public List<String> Columns { get; set; } = new List<String>();

        /// <summary>Only rows this selector picks are changed (none: every row).</summary>
        public Guid? RowSelectorID { get; set; }

        /// <summary>The processor that runs the rule on single values (none for rules that work on whole rows).</summary>
        public virtual Object CreateProcessor()
        {
            return null;
        }

        /// <summary>The rule as a list shows it: its Name, or its type when it has none.</summary>
        public override String ToString()
        {
            return String.IsNullOrEmpty(Name) ? GetType().Name : Name;
        }

        public Boolean AppliesTo(String columnName)
        {
            return Columns == null || Columns.Count == 0 || Columns.Exists(c => String.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
