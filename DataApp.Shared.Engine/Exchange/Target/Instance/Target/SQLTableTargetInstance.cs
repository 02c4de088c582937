using System;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    /// <summary>How rows are written to a database table: what happens when it is missing, and when it exists.</summary>
    public class SQLTableTargetInstance : ITargetInstanceDescriptor
    {
        public Guid? ProfileID { get; set; }

        /// <summary>A missing table is made (a text column per field), or the output fails.</summary>
        public Boolean CreateMissingTable { get; set; } = true;

        /// <summary>An existing table is emptied before writing (else the rows are added).</summary>
        public Boolean ClearTable { get; set; }

        /// <summary>An existing table is removed and made anew (so its columns are the output's).</summary>
        public Boolean ReplaceTable { get; set; }

        /// <summary>An existing table makes the output fail.</summary>
        public Boolean FailIfExists { get; set; }
    }
}
